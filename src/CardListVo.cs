using System.Collections.Generic;

/// <summary>
/// 一手牌: the cards of one play or hint. GetCards returns the stored list itself, so sorting it
/// sorts this hand. Two hands are the same only if they are the same object.
/// </summary>
public class CardListVo
{
    private List<CardVo> m_cards;

    public CardListVo(List<CardVo> cards)
    {
        m_cards = cards;
    }

    public List<CardVo> GetCards()
    {
        return m_cards;
    }

    public bool Empty()
    {
        return m_cards == null || m_cards.Count == 0;
    }

    /// <summary>
    /// The sum of the cards' compare values, the last tie-break when hands are ordered.
    /// </summary>
    public int GetCompareValue()
    {
        int value = 0;
        foreach (CardVo card in m_cards)
        {
            value += B2Rule.GetCardCompareValue(card);
        }
        return value;
    }
}
