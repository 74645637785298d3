using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The local hand and its selection, on the touch area over the hand. Each card is a button under
/// the hand list: while selection is on, a tap raises or lowers it, and every change of the
/// selection sends VIEW_B2_TABLE_ON_CLICK_CARD so the play button follows it. Init runs first.
/// </summary>
public class CardSelect : MonoBehaviour
{
    // How far a selected card stands above the hand.
    private const float SelectOffsetY = 30f;

    private Transform m_handCardsList;
    private PlayMeView m_owner;
    private bool m_isActive;
    private Sequence m_dealSeq;
    // In the order the hand is laid out.
    private List<HandCardItemView> m_cards = new List<HandCardItemView>();
    private List<HandCardItemView> m_selectCards = new List<HandCardItemView>();

    public void Init(Transform handCardsList, PlayMeView owner)
    {
        m_handCardsList = handCardsList;
        m_owner = owner;
        Clear();
    }

    public void SetIsActive(bool active)
    {
        m_isActive = active;
    }

    /// <summary>
    /// Removes the whole hand, and stops a deal still running.
    /// </summary>
    public void Clear()
    {
        if (m_dealSeq != null)
        {
            m_dealSeq.Kill(false);
            m_dealSeq = null;
        }
        m_cards.Clear();
        m_selectCards.Clear();
        GoHelper.ClearChild(m_handCardsList);
    }

    /// <summary>
    /// Lowers every selected card.
    /// </summary>
    public void Reset()
    {
        foreach (HandCardItemView item in m_selectCards.ToArray())
        {
            SetSelect(item, false);
        }
    }

    /// <summary>
    /// Lays the cards out one every interval seconds, or all at once when interval is 0. When the
    /// last card is down the owner shows its first-play tips, then callback runs.
    /// </summary>
    public void DealCards(List<CardVo> cards, float interval, DealCallBack callback)
    {
        Clear();
        TweenCallback dealEnd = () =>
        {
            m_dealSeq = null;
            m_owner.DealCardsEnd();
            if (callback != null)
            {
                callback();
            }
        };
        if (interval <= 0)
        {
            foreach (CardVo card in cards)
            {
                AddCard(card);
            }
            dealEnd();
            return;
        }
        m_dealSeq = DOTween.Sequence();
        foreach (CardVo card in cards)
        {
            CardVo dealCard = card;
            m_dealSeq.AppendInterval(interval);
            m_dealSeq.AppendCallback(() => AddCard(dealCard));
        }
        m_dealSeq.OnComplete(dealEnd);
    }

    public List<CardVo> GetSelectCards()
    {
        List<CardVo> list = new List<CardVo>();
        foreach (HandCardItemView item in m_cards)
        {
            if (m_selectCards.Contains(item))
            {
                list.Add(item.CardVo);
            }
        }
        return list;
    }

    /// <summary>
    /// Selects exactly the given cards, matched by rank and suit, as a hint does.
    /// </summary>
    public void OnSelectCards(CardListVo cards)
    {
        Reset();
        foreach (CardVo card in cards.GetCards())
        {
            HandCardItemView item = m_cards.Find(c => c.CardVo.Equals(card) && !m_selectCards.Contains(c));
            if (item != null)
            {
                SetSelect(item, true);
            }
        }
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ON_CLICK_CARD");
    }

    /// <summary>
    /// Takes the played cards, matched by rank and suit, out of the hand.
    /// </summary>
    public void RemoveHandCards(CardListVo cards)
    {
        foreach (CardVo card in cards.GetCards())
        {
            HandCardItemView item = m_cards.Find(c => c.CardVo.Equals(card));
            if (item != null)
            {
                m_cards.Remove(item);
                m_selectCards.Remove(item);
                Destroy(item.gameObject);
            }
        }
    }

    private void AddCard(CardVo card)
    {
        GameObject go = PathUtil.GetGameUIGo("item_hand_card");
        go.name = CardViewUtil.GetCardName(card);
        go.transform.SetParent(m_handCardsList, false);
        go.transform.localScale = Vector3.one;
        HandCardItemView item = go.AddComponent<HandCardItemView>();
        item.CardVo = card;
        item.InitData();
        GoHelper.Add<Button>(go).onClick.AddListener(() => OnClickCard(item));
        m_cards.Add(item);
    }

    private void OnClickCard(HandCardItemView item)
    {
        if (!m_isActive)
        {
            return;
        }
        SetSelect(item, !m_selectCards.Contains(item));
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ON_CLICK_CARD");
    }

    private void SetSelect(HandCardItemView item, bool select)
    {
        if (select)
        {
            m_selectCards.Add(item);
        }
        else
        {
            m_selectCards.Remove(item);
        }
        Vector3 pos = item.transform.localPosition;
        item.transform.localPosition = new Vector3(pos.x, select ? SelectOffsetY : 0f, pos.z);
    }
}
