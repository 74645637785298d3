/*
 * Drives one activity reward box of the guild task window: sets its icon, animation, claimed
 * marker and click action from the state the mediator computes. transform must be assigned before
 * Initwidget, and Initwidget must run before InitView. A box that has reached its threshold but is
 * not yet claimed sends a notification carrying that threshold, which the mediator turns into a
 * reward request. The claimed and not-reached states open a reward preview instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildTaskActivityBoxItemView
{
    public Transform transform;
    private const string Anim_Const_On = "Anim_Task_getbox";
    private const string Anim_Const_Off = "Anim_Task_getbox_normal";

    //Animator
    private Animator m_anim;
    private Image m_icon;
    private Transform m_already;
    private Button m_btn;
    public void Initwidget()
    {
        m_btn = transform.GetComponent<Button>();
        m_anim = transform.GetComponent<Animator>();
        m_icon = GoHelper.Get<Image>(transform, "img_reward");
        m_already = GoHelper.Get<Transform>(transform, "img_already");
    }

    /// <summary>
    /// Listeners are removed before each add, so repeated refreshes keep a single click action. A
    /// type outside the three handled states only updates the icon.
    /// </summary>
    public void InitView(int activity, enActivityBoxType type, Sprite iconSprite, List<RewardCfgVo> reward)
    {
        if (m_icon != null)
        {
            m_icon.sprite = iconSprite;
        }

        if (type == enActivityBoxType.Geted)
        {
            Play(Anim_Const_Off);
            SetAlready(true);
            m_btn.interactable = true;
            m_btn.onClick.RemoveAllListeners();
            m_btn.onClick.AddListener(() =>
            {
                UIMgr.Instance.Show<RewardPreviewView>(reward);
            });
        }
        else if (type == enActivityBoxType.Done)
        {
            Play(Anim_Const_On);
            SetAlready(false);
            m_btn.interactable = true;
            m_btn.onClick.RemoveAllListeners();
            m_btn.onClick.AddListener(() =>
            {
                AppFacade.Instance.SendNotification("view_guild_task_open_activity_reward", activity);
            });
        }
        else if (type == enActivityBoxType.Undone)
        {
            m_btn.interactable = false;
            Play(Anim_Const_Off);
            SetAlready(false);
            m_btn.interactable = true;
            m_btn.onClick.RemoveAllListeners();
            m_btn.onClick.AddListener(() =>
            {
                UIMgr.Instance.Show<RewardPreviewView>(reward);
            });
        }
    }

    /// <summary>
    /// Play and SetAlready skip quietly when the animator or the claimed marker is missing.
    /// </summary>
    private void Play(string anim)
    {
        if (m_anim != null)
        {
            m_anim.Play(anim);
        }
    }

    private void SetAlready(bool val)
    {
        if (m_already)
        {
            m_already.gameObject.SetActive(val);
        }
    }
}
