/*
 * Classifies a set of cards into a B2CardSuit. It sorts the cards and picks a case by card count;
 * for five cards it groups them by value and by suit to tell straights, flushes, Gourd and
 * four-with-single apart, and thirteen cards are checked for one card of each value. Each
 * recognised hand carries a Rule, a CompareCard used for tie-breaks and, for straights and
 * flushes, a Summation from B2AIUtil. Any set that forms no hand yields null. FirstCard holds the
 * card the opening play must contain.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 扑克牌规则类库辅助方法类
/// </summary>
public class B2RuleUtil
{
    /// <summary> 首出牌必须包含方块3 </summary>
    public static CardVo FirstCard = new CardVo(enCardNum.en3, enCardColor.Diamonds);

    /// <summary>
    /// 获得卡牌套装
    /// </summary>
    /// <param name="cards"></param>
    /// <returns></returns>
    public static B2CardSuit GetCardSuit(CardListVo cards)
    {
        B2CardSuit cardSuit = new B2CardSuit();
        // Rule starts as Pass, but every path that returns this object sets it first.
        cardSuit.Rule = enB2Rule.Pass;
        List<CardVo> cardList = cards.GetCards();
        cardSuit.CardList = cardList;
        // Sorts the list returned by GetCards in place with CardRule.SortInvertedOrder, so
        // cardList[0] is the first card in that order and becomes the compare card for singles,
        // pairs and threes.
        cardList.Sort(CardRule.SortInvertedOrder);
        switch (cardList.Count)
        {
            case 1:
                cardSuit.Rule = enB2Rule.Single;
                cardSuit.CompareCard = cardList[0];
                return cardSuit;
            case 2:
                {
                    CardVo c0 = cardList[0];
                    CardVo c1 = cardList[1];
                    // Two cards form a pair only when their values are equal; suits are ignored.
                    if (c0.Num == c1.Num)
                    {
                        cardSuit.Rule = enB2Rule.Pair;
                        cardSuit.CompareCard = c0;
                        return cardSuit;
                    }
                }
                return null;
            case 3:
                {
                    CardVo c0 = cardList[0];
                    CardVo c1 = cardList[1];
                    CardVo c2 = cardList[2];
                    if (c0.Num == c1.Num && c0.Num == c2.Num)
                    {
                        cardSuit.Rule = enB2Rule.Three;
                        cardSuit.CompareCard = c0;
                        return cardSuit;
                    }
                }
                return null;
            // Four cards never form a hand under these rules.
            case 4:
                return null;
            case 5:
                Dictionary<enCardNum, List<CardVo>> cardNumDict = CardUtil.GetCardNumDict(cardList);
                Dictionary<enCardColor, List<CardVo>> cardColorDict = CardUtil.GetCardColorDict(cardList);
                // When all five cards share one suit, a straight flush is tried first and then a
                // plain flush; IsFlush checks the suit count again on its own.
                if (cardColorDict.Count == 1)
                {
                    //5张同花 同花或者同花顺
                    B2CardSuit suit = IsStraightWith5(cards);
                    if (suit == null)
                    {
                        suit = IsFlush(cards);
                    }
                    return suit;
                }
                // Five distinct values can only make a straight; the result is null when
                // B2AIUtil.FindStraight finds no run in them.
                if (cardNumDict.Count == 5)
                {
                    //5张点数都不一样 顺子
                    return IsStraightWith5(cards);
                }
                // Two distinct values means a 3+2 or 4+1 split, and the larger group decides both
                // the rule and the compare card. For example, with 7,7,7,K,K the key is 7 and the
                // length is 3, so Rule is Gourd and CompareCard is the first 7 in sorted order.
                if (cardNumDict.Count == 2)
                {
                    //5张 2种不同的点数 3带2 或者 4带1
                    int key = -1;
                    int length = -1;
                    foreach (var item in cardNumDict)
                    {
                        if (length < item.Value.Count)
                        {
                            key = (int)item.Key;
                            length = item.Value.Count;
                        }
                    }
                    cardSuit.Rule = length == 4 ? enB2Rule.FourWithSingle : enB2Rule.Gourd;
                    foreach (CardVo card in cardList)
                    {
                        if ((int)card.Num == key)
                        {
                            cardSuit.CompareCard = card;
                            return cardSuit;
                        }
                    }
                    return cardSuit;
                }
                //其他情况无法组成牌型 返回空
                return null;
            // Thirteen cards qualify only when every card has a different value.
            case 13:
                return IsOneDragon(cardList);
            default:
                return null;
        }
    }

    private static B2CardSuit IsStraightWith5(CardListVo cards) { return IsStraight(cards, 5); }
    //判断是否是同花牌型
    private static B2CardSuit IsFlush(CardListVo cards)
    {
        List<CardVo> cardList = cards.GetCards();
        if (cardList.Count != 5)
        {
            return null;
        }
        Dictionary<enCardColor, int> colorNum = new Dictionary<enCardColor, int>();
        foreach (CardVo card in cardList)
        {
            int num = (int)card.Num;
            enCardColor color = card.Color;
            if (colorNum.ContainsKey(color))
            {
                colorNum[color]++;
            }
            else
            {
                colorNum.Add(color, 1);
            }
        }
        if (colorNum.Count > 1)
        {
            return null;
        }
        CardVo compareCard = new CardVo(cardList[0].Num, cardList[0].Color);
        return new B2CardSuit() { Rule = enB2Rule.Flush, CompareCard = compareCard, Summation = B2AIUtil.CalcSummation(cardList, true) };
    }

    /// <summary>
    /// Counts cards per value; 13 distinct values among the 13 cards make StraightWith13, with a
    /// copy of the first card as the compare card.
    /// </summary>
    private static B2CardSuit IsOneDragon(List<CardVo> cardList)
    {
        Dictionary<int, int> nums = new Dictionary<int, int>();
        foreach (CardVo c in cardList)
        {
            int num = (int)c.Num;
            enCardColor color = c.Color;
            if (nums.ContainsKey(num))
            {
                nums[num]++;
            }
            else
            {
                nums.Add(num, 1);
            }
        }
        if (nums.Count == 13)
        {
            return new B2CardSuit() { Rule = enB2Rule.StraightWith13, CompareCard = new CardVo(cardList[0].Num, cardList[0].Color) };
        }
        return null;
    }

    /// <summary> 判断是否是顺子or同花顺牌型 </summary>
    private static B2CardSuit IsStraight(CardListVo cards, int num)
    {
        List<CardVo> cardList = cards.GetCards();
        if (cardList.Count != num)
        {
            return null;
        }
        List<AIStraight> straight = B2AIUtil.FindStraight(cards.GetCards(), num);
        if (straight.Count == 0)
        {
            return null;
        }
        HashSet<enCardColor> colorSets = new HashSet<enCardColor>();
        foreach (CardVo item in cardList)
        {
            colorSets.Add(item.Color);
        }
        bool isFlush = colorSets.Count == 1;

        AIStraight straigtItem = straight[0];
        B2CardSuit suit = new B2CardSuit();
        suit.Rule = isFlush ? enB2Rule.StraightFlush : enB2Rule.Straight;
        // CompareCard takes the run's CompareNum as its value and the suit of the first card
        // grouped under that value.
        List<CardVo> compareCards = straigtItem.Cards[straigtItem.CompareNum];
        suit.CompareCard = new CardVo(straigtItem.CompareNum, compareCards[0].Color);
        suit.Summation = B2AIUtil.CalcSummation(cardList, true);
        return suit;
    }
}
