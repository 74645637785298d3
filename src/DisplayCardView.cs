/*
 * Shows a seat's played cards on the table, and adds a role and effect animation for strong hands.
 * ShowCards queues one closure, and Update drains m_actions one entry per frame, waiting each
 * entry's time in seconds before running it. A closure that queues more entries therefore delays
 * every play behind it. SetCardContent must supply the seat and both containers before a queued
 * closure runs, because the closure reads those fields when it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class DisplayCardView : BaseRootPanel
{
    private enTableSite m_site;
    private Transform m_playCardsList;
    private Transform m_panSpecialCard;
    private Transform m_specialAniCard;
    private Transform m_specialAniRole;

    /// <summary>
    /// Seconds counted toward the front entry's delay. It resets after each entry runs and while
    /// the queue is empty, so each delay counts from the previous entry.
    /// </summary>
    private float m_time;

    /// <summary>
    /// A first-in, first-out queue of timed callbacks, in which entries with a null action only
    /// hold time.
    /// </summary>
    private List<PlayAction> m_actions = new List<PlayAction>();

    public void Update()
    {
        if (m_actions.Count > 0)
        {
            PlayAction action = m_actions[0];
            m_time += Time.deltaTime;
            // Only the front entry is checked, so at most one entry runs per frame. For example, a
            // 2-second null entry followed by a 0-second entry runs the second on the frame after
            // the 2 seconds complete.
            if (m_time >= action.time)
            {
                m_time = 0;
                if (action.action != null)
                {
                    action.action();
                }
                m_actions.Remove(action);
            }
        }
        else 
        {
            m_time = 0;
        }
    }

    public void ShowCards(Player player, CardListVo cards)
    {
        // The animator is captured by the closure, while the two root fields are overwritten on
        // every call.
        Animator m_sepcialAni = GameEffectLayer.Instance.GetSpecialCardAni();
        m_specialAniCard = GameEffectLayer.Instance.GetSpecialCardRoot();
        m_specialAniRole = GameEffectLayer.Instance.GetSpecialRoleRoot();

        int roleId = player.UserInfo.role;
        // Queued with zero delay, so it runs on the next Update once the earlier entries have
        // finished.
        Action action = () => {
            GoHelper.ClearChild(m_panSpecialCard);
            GoHelper.ClearChild(m_playCardsList);
            B2CardSuit suit = B2RuleUtil.GetCardSuit(cards);
            // Strong hands are the listed rules, or a Single whose compare card equals
            // B2AIUtil.MaxCard. Because && binds tighter than ||, the MaxCard check applies only
            // to Single.
            if (suit.Rule == enB2Rule.Three || suit.Rule == enB2Rule.Straight || suit.Rule == enB2Rule.Flush
                    || suit.Rule == enB2Rule.Gourd || suit.Rule == enB2Rule.FourWithSingle
                    || suit.Rule == enB2Rule.StraightFlush || suit.Rule == enB2Rule.StraightWith13
                    || (suit.Rule == enB2Rule.Single) && suit.CompareCard.Compare(B2AIUtil.MaxCard) == 0)
            {
                RoleTemplate roleTemplate = RoleCfg.GetRole(roleId);

                GameObject role = PathUtil.GetRole(roleTemplate.animator);
                SkeletonGraphic skeAnimation = GoHelper.Get<SkeletonGraphic>(role.transform, roleTemplate.animator);
                // Rules with an UnusualCardCfg entry play the full-table animation and return.
                // Other strong hands fall through to the per-seat effect below.
                if (UnusualCardCfg.IsExist((int)suit.Rule))
                {
                    GoHelper.ClearChild(m_specialAniCard);
                    GoHelper.ClearChild(m_specialAniRole);
                    role.transform.SetParent(m_specialAniRole);
                    role.transform.localScale = Vector3.one;
                    role.transform.localPosition = Vector3.zero;
                    skeAnimation.AnimationState.SetAnimation(0, "Card_1", true);

                    m_sepcialAni.Play("Anim_ALL_Normal");
                    // Seats outside these four cases get only the normal state.
                    switch (m_site)
                    {
                        case enTableSite.Me:
                            m_sepcialAni.Play("Anim_Table_very_special_card_me");
                            break;
                        case enTableSite.Next:
                            m_sepcialAni.Play("Anim_Table_very_special_card_next");
                            break;
                        case enTableSite.Face:
                            m_sepcialAni.Play("Anim_Table_very_special_card_face");
                            break;
                        case enTableSite.Front:
                            m_sepcialAni.Play("Anim_Table_very_special_card_front");
                            break;
                    }

                    // The cards are built twice: a flagged copy inside the animation, and a plain
                    // copy in the seat list that stays hidden until hideEff runs.
                    B2TableUtil.CreatePlayCardsItem(player, m_specialAniCard, cards, true, true);
                    B2TableUtil.CreatePlayCardsItem(player, m_playCardsList, cards);

                    m_sepcialAni.gameObject.SetActive(true);
                    m_sepcialAni.transform.SetAsLastSibling();
                    m_specialAniRole.gameObject.SetActive(true);
                    m_playCardsList.gameObject.SetActive(false);

                    //卡牌特效显示2s
                    m_actions.Add(new PlayAction(null, 2));

                    Action hideEff = () =>
                    {
                        m_sepcialAni.gameObject.SetActive(false);
                        m_playCardsList.gameObject.SetActive(true);
                    };
                    m_actions.Add(new PlayAction(hideEff, 0));
                    return;
                }

                // A per-seat effect prefab. Its role_position child is cleared before the role is
                // attached, so roles do not pile up.
                GameObject specialCardEff = PathUtil.GetSpecialCardEff(m_site);
                specialCardEff.transform.SetParent(m_panSpecialCard);
                specialCardEff.transform.localPosition = Vector3.zero;
                specialCardEff.transform.localScale = Vector3.one;
                Transform role_position = GoHelper.Get<Transform>(specialCardEff.transform, "role_position");
                GoHelper.ClearChild(role_position);
                role.transform.SetParent(role_position);
                role.transform.localScale = Vector3.one;
                role.transform.localPosition = Vector3.zero;
                skeAnimation.AnimationState.SetAnimation(0, "Idle_1", true);
                Sequence sequence = DOTween.Sequence();
                // The Me seat shows its cards at once, while other seats wait 1.35 seconds so the
                // effect plays first.
                sequence.AppendInterval(m_site == enTableSite.Me ? 0 : 1.35f);
                sequence.OnComplete(() =>
                {
                    m_playCardsList.gameObject.SetActive(true);
                    B2TableUtil.CreatePlayCardsItem(player, m_playCardsList, cards, true, true);
                });
                AddToCacheSequenceList(sequence);
            }
            else 
            {
                // Ordinary hands skip the effects and fill the list at once.
                m_playCardsList.gameObject.SetActive(true);
                B2TableUtil.CreatePlayCardsItem(player, m_playCardsList, cards, true, true);
            }
        };
        m_actions.Add(new PlayAction(action, 0));
    }

    /// <summary>
    /// Binds the seat used to pick animation states and effect prefabs, plus the two containers
    /// that the queued closure clears and fills.
    /// </summary>
    public void SetCardContent(enTableSite site, Transform playCardsList, Transform panSpecialCard)
    {
        this.m_site = site;
        this.m_playCardsList = playCardsList;
        this.m_panSpecialCard = panSpecialCard;
    }
}
