using System.Collections.Generic;

/// <summary>
/// AI入口: the AI that TableMgr installs with InitAI (B2AIUtil).
/// </summary>
public static class AIUtil
{
    /// <summary>
    /// Null until InitAI runs; every method below calls through it, so InitAI must come first.
    /// </summary>
    private static IAIUtil m_ai;

    /// <summary>
    /// A later call replaces the AI for all callers at once.
    /// </summary>
    public static void InitAI(IAIUtil ai)
    {
        m_ai = ai;
    }

    public static bool HasCardsSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards)
    {
        return m_ai.HasCardsSuit(me, myCards, lastPlayer, playCards);
    }

    public static List<CardListVo> GetAllCardSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards)
    {
        return m_ai.GetAllCardSuit(me, myCards, lastPlayer, playCards);
    }

    public static CardListVo GetBestCardSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards,
        bool bStrategicGiveUp, bool isNextOnlyOne)
    {
        return m_ai.GetBestCardSuit(me, myCards, lastPlayer, playCards, bStrategicGiveUp, isNextOnlyOne);
    }
}
