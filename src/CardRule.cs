using System.Collections.Generic;

/// <summary>
/// 牌型规则入口: the rule set that CommonTableProxy installs with InitRule (B2Rule).
/// </summary>
public static class CardRule
{
    private static ICardRule m_rule;

    public static void InitRule(ICardRule rule)
    {
        m_rule = rule;
    }

    public static enCardCompare CompareCardNum(enCardNum lhm, enCardNum rhm)
    {
        return m_rule.CompareCardNum(lhm, rhm);
    }

    public static enCardCompare CompareCard(CardVo lhm, CardVo rhm)
    {
        return m_rule.CompareCard(lhm, rhm);
    }

    /// <summary> 从小到大 </summary>
    public static int SortOrder(CardVo lhm, CardVo rhm)
    {
        return (int)m_rule.CompareCard(lhm, rhm);
    }

    /// <summary> 从大到小 </summary>
    public static int SortInvertedOrder(CardVo lhm, CardVo rhm)
    {
        return (int)m_rule.CompareCard(rhm, lhm);
    }

    /// <summary>
    /// No play yet in this hand means the opening play; the last play being my own means a free
    /// lead; otherwise the cards must beat frontCards.
    /// </summary>
    public static CardRuleResult IsValidCards(Player me, List<CardVo> cards, Player frontPlayer, CardListVo frontCards)
    {
        if (frontPlayer == null)
        {
            return m_rule.FirstHandValid(cards);
        }
        if (frontPlayer == me)
        {
            return m_rule.NewHandValid(cards, frontCards);
        }
        return m_rule.FollowHandValid(cards, frontCards);
    }
}
