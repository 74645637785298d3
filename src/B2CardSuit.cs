/*
 * Describes a classified hand: its Rule, the cards in it, a tie-break card and a summed value.
 * Compare ranks two suits by Rule first and by Summation only when the rules match, and returns
 * enEqual when both tie.
 */
using UnityEngine;
using System.Collections.Generic;

public class B2CardSuit
{
    /// <summary> 卡牌组合 </summary>
    public enB2Rule Rule { get; set; }

    /// <summary>
    /// 卡牌组合比较.
    /// </summary>
    /// <param name="rhm"></param>
    /// <returns></returns>
    public enCardCompare Compare(B2CardSuit rhm)
    {
        // Compares enB2Rule values numerically, so the enum's numeric order decides which type is
        // stronger.
        if (Rule > rhm.Rule)
        {
            return enCardCompare.enGreater;
        }
        else if (Rule < rhm.Rule)
        {
            return enCardCompare.enLess;
        }
        if (Summation > rhm.Summation)
        {
            return enCardCompare.enGreater;
        }
        else if (Summation < rhm.Summation)
        {
            return enCardCompare.enLess;
        }
        return enCardCompare.enEqual;
    }

    /// <summary> 用于比较双方排序的牌 </summary>
    public CardVo CompareCard { get; set; }

    /// <summary> 牌型中的牌 </summary>
    public List<CardVo> CardList { get; set; }

    /// <summary> 卡牌总和，比较牌型是同花顺&顺子时候使用 </summary>
    public long Summation { get; set; }
}
