using System.Collections.Generic;

/// <summary>
/// 卡牌工具: grouping, removing and finding cards. Cards match by rank and suit.
/// </summary>
public static class CardUtil
{
    /// <summary> 所有点数, jokers included (FindStraight skips them) </summary>
    public static enCardNum[] NumArray = {
                                             enCardNum.enA, enCardNum.en2, enCardNum.en3, enCardNum.en4, enCardNum.en5,
                                             enCardNum.en6, enCardNum.en7, enCardNum.en8, enCardNum.en9, enCardNum.en10,
                                             enCardNum.enJ, enCardNum.enQ, enCardNum.enK, enCardNum.enBlackJoker, enCardNum.enRedJoker
                                         };

    /// <summary> 所有花色 </summary>
    public static enCardColor[] ColorArray = { enCardColor.Diamonds, enCardColor.Clubs, enCardColor.Hearts, enCardColor.Spades };

    /// <summary>
    /// New lists per rank, cards in input order.
    /// </summary>
    public static Dictionary<enCardNum, List<CardVo>> GetCardNumDict(List<CardVo> cards)
    {
        // Only ranks present in cards get a key; empty input gives an empty dictionary.
        Dictionary<enCardNum, List<CardVo>> dict = new Dictionary<enCardNum, List<CardVo>>();
        foreach (CardVo card in cards)
        {
            if (!dict.ContainsKey(card.Num))
            {
                dict.Add(card.Num, new List<CardVo>());
            }
            dict[card.Num].Add(card);
        }
        return dict;
    }

    /// <summary>
    /// New lists per suit, cards in input order.
    /// </summary>
    public static Dictionary<enCardColor, List<CardVo>> GetCardColorDict(List<CardVo> cards)
    {
        // Same rule by suit: suits absent from cards have no key.
        Dictionary<enCardColor, List<CardVo>> dict = new Dictionary<enCardColor, List<CardVo>>();
        foreach (CardVo card in cards)
        {
            if (!dict.ContainsKey(card.Color))
            {
                dict.Add(card.Color, new List<CardVo>());
            }
            dict[card.Color].Add(card);
        }
        return dict;
    }

    public static void RemoveCards(List<CardVo> cards, CardListVo removeCards)
    {
        RemoveCards(cards, removeCards.GetCards());
    }

    public static void RemoveCards(List<CardVo> cards, List<CardVo> removeCards)
    {
        // Each entry removes at most one equal card, the first found; entries not in cards are
        // skipped. Two equal entries take out two copies.
        foreach (CardVo card in removeCards)
        {
            cards.Remove(card);
        }
    }

    public static void RemoveCard(List<CardVo> cards, CardVo card)
    {
        cards.Remove(card);
    }

    public static void AddCards(List<CardVo> cards, List<CardVo> addCards)
    {
        cards.AddRange(addCards);
    }

    public static void AddCardListVo(List<CardListVo> list, List<CardListVo> addList)
    {
        list.AddRange(addList);
    }

    public static bool HasCard(CardListVo cards, CardVo card)
    {
        // Checks the list GetCards returns, by the same equality that Remove uses.
        return cards.GetCards().Contains(card);
    }

    public static bool HasColor(List<CardVo> cards, enCardColor color)
    {
        // A null hand counts as holding no card of that suit.
        if (cards == null)
        {
            return false;
        }
        foreach (CardVo card in cards)
        {
            if (card.Color == color)
            {
                return true;
            }
        }
        return false;
    }
}
