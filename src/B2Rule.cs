/*
 * Implements ICardRule for this game. It maps each card to an integer weight from its value and
 * suit, compares single cards and whole hands, and checks whether a selected set of cards may be
 * played. Hand comparison and validation classify cards through B2RuleUtil.GetCardSuit, which
 * returns null for sets that form no hand, and each validity check turns that null into an invalid
 * result. FirstHandValid reads table state from CommonTableProxy to decide whether the diamond-3
 * opening rule applies, and otherwise falls back to NewHandValid. FollowHandValid accepts only a
 * hand that strictly beats the last one.
 */
using System.Collections.Generic;

/// <summary> 老人717扑克牌规则类 </summary>
public class B2Rule : ICardRule
{
    /// <summary>
    /// Hand types listed from weakest to strongest; Single, Pass and StraightWith13 are not in this
    /// array.
    /// </summary>
    public static enB2Rule[] cardGroupArray = { //牌型 从小到大
                                               enB2Rule.Pair,
                                               enB2Rule.Three,
                                               enB2Rule.Straight,
                                               enB2Rule.Flush,
                                               enB2Rule.Gourd,
                                               enB2Rule.FourWithSingle,
                                               enB2Rule.StraightFlush
                                             };
    #region implement officeRule

    /// <summary>
    /// 是否是无用牌
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public bool IsUnnecessaryCard(CardVo card)
    {
        // Jokers count as unusable cards in this game; every other value returns false.
        if (card.Num == enCardNum.enBlackJoker ||
            card.Num == enCardNum.enRedJoker)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns a card value into its ordering weight: A and 2 get 13 added to their enum value, which
    /// moves them above values they would otherwise sort below.
    /// </summary>
    private static int GetNumCompareValue(enCardNum num)
    {
        int value = (int)num;
        if (num == enCardNum.enA || num == enCardNum.en2)
        {
            value += 13;
        }
        return value;
    }

    /// <summary>
    /// Suit weight used for tie-breaks: Spades 4 &gt; Hearts 3 &gt; Clubs 2 &gt; Diamonds 1, and
    /// any other color 0.
    /// </summary>
    private static int GetColorCompareValue(enCardColor color)
    {
        switch (color)
        {
            case enCardColor.Spades:
                return 4;
            case enCardColor.Hearts:
                return 3;
            case enCardColor.Clubs:
                return 2;
            case enCardColor.Diamonds:
                return 1;
            default:
                return 0;
        }
    }

    /// <summary>
    /// The value weight is multiplied by 10 and the suit weight added, so suit only decides between
    /// cards of equal value. For example, a value weight of 5 gives 54 for Spades and 51 for
    /// Diamonds.
    /// </summary>
    public static int GetCardCompareValue(CardVo card)
    {
        return GetNumCompareValue(card.Num) * 10 + GetColorCompareValue(card.Color);
    }

    /// <summary>
    /// Maps the sign of a weight difference to the comparison enum: positive is greater, zero is
    /// equal, negative is less.
    /// </summary>
    private enCardCompare GetCardCompare(int value)
    {
        if (value > 0)
        {
            return enCardCompare.enGreater;
        }
        else if (value == 0)
        {
            return enCardCompare.enEqual;
        }
        return enCardCompare.enLess;
    }

    /// <summary>
    /// 点数排序 从小到大排序 牌间比较
    /// </summary>
    /// <paca name="lhm"></paca>
    /// <paramref name="rhm" type="CardVo"></paramref>
    /// <returns></returns>
    public enCardCompare CompareCardNum(enCardNum lhm, enCardNum rhm)
    {
        int compareValue = GetNumCompareValue(lhm) - GetNumCompareValue(rhm);
        return GetCardCompare(compareValue);
    }

    /// <summary>
    /// 花色点数从小到大排序 牌间比较
    /// </summary>
    /// <paca name="lhm"></paca>
    /// <paramref name="rhm" type="CardVo"></paramref>
    /// <returns></returns>
    public enCardCompare CompareCardColor(enCardColor lhm, enCardColor rhm)
    {
        int compareValue = GetColorCompareValue(lhm) - GetColorCompareValue(rhm);
        return GetCardCompare(compareValue);
    }

    /// <summary>
    /// Orders two single cards by value weight first, and by suit only when the values tie.
    /// </summary>
    public enCardCompare CompareCard(CardVo lhm, CardVo rhm)
    {
        enCardCompare compareResult = CompareCardNum(lhm.Num, rhm.Num);

        if (compareResult == enCardCompare.enEqual)
        {
            return CompareCardColor(lhm.Color, rhm.Color);
        }
        return compareResult;
    }
    /// <summary>
    /// 判断2手牌的强弱
    /// </summary>
    /// <returns>
    /// enCardCompare.enGreater 左边比右边大
    /// enCardCompare.enEqual 两边一样大
    /// enCardCompare.enLess 左边比右边小
    /// </returns>
    /// <param name="lhm">比较方</param>
    /// <param name="rhm">被比较方</param>
    public enCardCompare CompareCard(CardListVo lhm, CardListVo rhm)
    {
        B2CardSuit lSuit = B2RuleUtil.GetCardSuit(lhm);

        // A left side that forms no hand loses outright, and so does any left side played against
        // a right side that cannot be classified.
        if (lSuit == null)
        {
            return enCardCompare.enLess;
        }

        B2CardSuit rSuit = B2RuleUtil.GetCardSuit(rhm);
        if (rSuit == null)
        {
            return enCardCompare.enLess;
        }

        // Five-card hands may be compared across types, so a higher rule wins. For any other size,
        // the two types must match.
        if (rhm.GetCards().Count == 5)
        {
            if (lSuit.Rule > rSuit.Rule)
            {
                return enCardCompare.enGreater;
            }
            else if (lSuit.Rule < rSuit.Rule)
            {
                return enCardCompare.enLess;
            }
            else if (lSuit.Rule == enB2Rule.Straight || lSuit.Rule == enB2Rule.StraightFlush)
            {
                // Straights and straight flushes of the same rule are decided by Summation. Equal
                // sums return enLess, so a tie never beats the previous hand.
                return lSuit.Summation > rSuit.Summation ? enCardCompare.enGreater : enCardCompare.enLess;
            }
            else if (lSuit.Rule == enB2Rule.Flush)
            {
                // Flushes are also decided by Summation, with the same tie result of enLess.
                return lSuit.Summation > rSuit.Summation ? enCardCompare.enGreater : enCardCompare.enLess;
            }
            else
            {
                // Gourd and four-with-single are decided by their CompareCard, which is a card of
                // the larger value group; any result other than greater counts as less.
                if (CompareCard(lSuit.CompareCard, rSuit.CompareCard) == enCardCompare.enGreater)
                    return enCardCompare.enGreater;
                else
                    return enCardCompare.enLess;
            }
        }
        else
        {
            // Below five cards, a different type never beats the last hand; for example, a pair
            // played against a single returns enLess.
            if (rSuit.Rule == lSuit.Rule)
            {
                if (CompareCard(lSuit.CompareCard, rSuit.CompareCard) == enCardCompare.enGreater)
                    return enCardCompare.enGreater;
                else
                    return enCardCompare.enLess;
            }
            else
            {
                return enCardCompare.enLess;
            }
        }
    }

    /// <summary>
    /// 首出牌情况下判断 选牌有效性
    /// </summary>
    /// <returns></returns>
    public CardRuleResult FirstHandValid(List<CardVo> selectCards)
    {
        // Reads the shared table state. When it marks the first play and the rank-3 restriction is
        // off, the ordinary free-play check replaces the diamond-3 requirement.
        CommonTableProxy proxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        StateDataVo stateData = proxy.stateData;
        if (stateData != null)
        {
            if (stateData.isFirst && !stateData.IsRestrictRank3())
            {
                /// <summary> 首出牌时候不需要判断 </summary>
                CardRuleResult result = NewHandValid(selectCards, null);
                return result;
            }
        }

        // Reached when stateData is null or the early return above was not taken. The cards must
        // form a hand and must include the card held in B2RuleUtil.FirstCard.
        CardRuleResult ret = new CardRuleResult();
        CardListVo vo = new CardListVo(selectCards);
        B2CardSuit suit = B2RuleUtil.GetCardSuit(vo);
        if (suit == null)
        {
            ret.Valid = false;
            ret.ErrorCode = "無法組成任何卡組";
            return ret;
        }

        var card = B2RuleUtil.FirstCard;
        foreach (CardVo item in selectCards)
        {
            // Cards are matched by value and suit, because FirstCard is its own CardVo instance
            // rather than one of the selected cards.
            if (item.Num == card.Num && item.Color == card.Color)
            {
                ret.Valid = true;
                ret.ErrorCode = string.Empty;
                return ret;
            }
        }
        ret.Valid = false;
        ret.ErrorCode = "第一輪出牌必須包含方块3";
        return ret;
    }

    /// <summary>
    /// 非首出牌，接牌情况下出牌有效性
    /// </summary>
    /// <returns></returns>
    public CardRuleResult NewHandValid(List<CardVo> selectCards, CardListVo lastCards)
    {
        CardRuleResult ret = new CardRuleResult();
        CardListVo vo = new CardListVo(selectCards);
        B2CardSuit suit = B2RuleUtil.GetCardSuit(vo);
        if (suit == null)
        {
            ret.Valid = false;
            ret.ErrorCode = "無法組成任何卡組";
            return ret;
        }

        /// <summary> 不需要比较大小了 newHead方法调用只会随意出牌 </summary>
        ret.Valid = true;
        ret.ErrorCode = string.Empty;
        return ret;
    }

    public CardRuleResult FollowHandValid(List<CardVo> selectCards, CardListVo lastCards)
    {
        CardListVo vo = new CardListVo(selectCards);
        enCardCompare ret = CompareCard(vo, lastCards);
        CardRuleResult result = new CardRuleResult();
        // Only enGreater is accepted, so a hand equal to the last one is rejected.
        if (ret == enCardCompare.enGreater)
        {
            result.Valid = true;
            result.ErrorCode = string.Empty;
        }
        else
        {
            result.Valid = false;
            result.ErrorCode = "點數沒有大過上家";
        }
        return result;
    }
    #endregion
}
