/*
 * Builds one card item per card in Cards, sorted by CardRule.SortOrder, under the play_cards
 * container by cloning a shared template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class PlayCardsView : BaseRootPanel
{
    public CardListVo Cards;

    Transform m_cardContent;

    /// <summary>
    /// Static, so the template is taken from the first instance and reused by all. It is moved
    /// under varBridge.ViewTemplateRoot so that destroying this panel does not destroy it.
    /// </summary>
    private static Transform m_cardTemplate = null;

    public void InitView()
    {
        m_cardContent = GoHelper.Get<Transform>(transform, "play_cards");
        if (m_cardTemplate == null)
        {
            m_cardTemplate = GoHelper.Get<Transform>(transform, "item_poker_card_2");
            m_cardTemplate.gameObject.SetActive(false);
            m_cardTemplate.SetParent(varBridge.ViewTemplateRoot);
        }

        // Earlier items are removed so repeated calls do not stack cards. Cards must be set before
        // this call.
        GoHelper.ClearChild(m_cardContent);
        List<CardVo> cardList = Cards.GetCards();
        cardList.Sort(CardRule.SortOrder);
        foreach (CardVo card in cardList)
        {
            Transform normalCardObj = GameObject.Instantiate<Transform>(m_cardTemplate);
            if (normalCardObj == null)
            {
                Debug.LogError("error: lost " + normalCardObj.name);
                return;
            }

            normalCardObj.SetParent(m_cardContent);
            // Clones start inactive because the template was deactivated.
            normalCardObj.gameObject.SetActive(true);
            normalCardObj.transform.localScale = Vector3.one;
            CardItemView normalCardView = normalCardObj.gameObject.AddComponent<CardItemView>();
            normalCardView.CardVo = card;
            normalCardView.InitCardView();
            normalCardObj.name = CardViewUtil.GetCardName(card);
        }
    }
}
