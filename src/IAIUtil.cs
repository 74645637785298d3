using System.Collections.Generic;

/// <summary>
/// AI系统工具类
/// </summary>
public interface IAIUtil
{
    /// <summary>
    /// 现任是否有牌大起来
    /// </summary>
    /// <param name="me"></param>
    /// <param name="myCards"></param>
    /// <param name="lastPlayer"></param>
    /// <param name="playCards"></param>
    /// <returns>Yes|No</returns>
    bool HasCardsSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards);

    /// <summary>
    /// Get all the suit I can play.
    /// </summary>
    /// <param name="me"></param>
    /// <param name="myCards"></param>
    /// <param name="lastPlayer"></param>
    /// <param name="playCards"></param>
    /// <returns></returns>
    List<CardListVo> GetAllCardSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards);

    /// <summary>
    /// find which suit I can to play with all my cards.
    /// </summary>
    /// <param name="me"></param>
    /// <param name="myCards"></param>
    /// <param name="lastPlayer"></param>
    /// <param name="playCards"></param>
    /// <param name="bStrategicGiveUp"></param>
    /// <param name="isNextOnlyOne"></param>
    /// <returns></returns>
    CardListVo GetBestCardSuit(Player me, List<CardVo> myCards, Player lastPlayer, CardListVo playCards,
        bool bStrategicGiveUp, bool isNextOnlyOne);
}
