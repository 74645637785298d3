using System.Collections.Generic;

/// <summary>
/// 记牌: the plays of one table, and the cards not yet played.
/// </summary>
public class CardsStatisticsMgr
{
    private List<PlayerCardsLog> m_log = new List<PlayerCardsLog>();

    public void AddLog(PlayerCardsLog log)
    {
        m_log.Add(log);
    }

    public List<PlayerCardsLog> GetLog()
    {
        return m_log;
    }

    /// <summary>
    /// The cards of the deck that are neither played nor in exclude, by rank, each rank's biggest
    /// card first. Ranks with no card left are not in the result.
    /// </summary>
    public Dictionary<enCardNum, List<CardVo>> GetLeftCards(List<CardVo> exclude)
    {
        List<CardVo> known = new List<CardVo>(exclude);
        foreach (PlayerCardsLog log in m_log)
        {
            if (log.Cards != null)
            {
                known.AddRange(log.Cards.GetCards());
            }
        }
        List<CardVo> left = new List<CardVo>();
        foreach (enCardNum num in CardUtil.NumArray)
        {
            // 不用大小王
            if (num == enCardNum.enBlackJoker || num == enCardNum.enRedJoker)
            {
                continue;
            }
            foreach (enCardColor color in CardUtil.ColorArray)
            {
                CardVo card = new CardVo(num, color);
                if (!known.Contains(card))
                {
                    left.Add(card);
                }
            }
        }
        left.Sort(CardRule.SortInvertedOrder);
        return CardUtil.GetCardNumDict(left);
    }
}
