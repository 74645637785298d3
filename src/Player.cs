using System.Collections.Generic;

/// <summary>
/// 牌桌上的玩家. PlayerId is the server's seat number (1-4). Only the local player's hand is known;
/// the others are counted.
/// </summary>
public class Player
{
    private int m_handCardCount;

    public int PlayerId { get; set; }

    public enTableSite Site { get; set; }

    public BriefUserInfoVo UserInfo { get; private set; }

    public enPlayerState State { get; set; }

    public enPlayerGameState GameState { get; set; }

    /// <summary> 手牌, empty for the other players </summary>
    public List<CardVo> HandCard { get; private set; }

    public void InitUserInfo(BriefUserInfoVo userInfo)
    {
        UserInfo = userInfo;
    }

    public void InitHandCards(List<CardVo> cards)
    {
        HandCard = cards;
        m_handCardCount = cards.Count;
    }

    public void InitHandCards(int count)
    {
        HandCard = new List<CardVo>();
        m_handCardCount = count;
    }

    public int GetHandCardCount()
    {
        return m_handCardCount;
    }

    /// <summary>
    /// Takes played cards out of the hand; a pass (no cards) changes nothing.
    /// </summary>
    public void RemoveHandCards(CardListVo cards)
    {
        if (cards == null || cards.Empty())
        {
            return;
        }
        CardUtil.RemoveCards(HandCard, cards);
        m_handCardCount -= cards.GetCards().Count;
    }
}
