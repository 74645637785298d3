/*
 * Popup that lists recommended or searched players to add as friends. The constructor registers
 * COMMAND_FRIEND_ADD, and Awake sends it with this view. Active posts VIEW_FRIEND_INIT_ADD so that
 * FriendAddMediator fills the list through CreateItems. Searches are sent as notifications, and
 * their results also come back through CreateItems.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FriendAddView : UIView
{
    private Transform m_content;
    private Transform m_dynamicContent;

    public FriendAddView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        this.UIName = "UI_FriendAdd";
        this.UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("COMMAND_FRIEND_ADD", typeof(FriendAddViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // Relies on the command registered in the constructor.
        AppFacade.Instance.SendNotification("COMMAND_FRIEND_ADD", this);

        m_content = GoHelper.Get<Transform>(transform, "sv_add");
        m_dynamicContent = GoHelper.Get<Transform>(transform, "content_add");

        InputField m_searchInput = GoHelper.Get<InputField>(transform, "InputField");
        if (m_searchInput != null)
        {
            m_searchInput.keyboardType = TouchScreenKeyboardType.Default;
            m_searchInput.onValueChanged.AddListener(delegate (string text)
            {
                Debug.Log("m_searchInput text " + m_searchInput.text);
            });
        }

        TButton m_searchButtom = GoHelper.Get<TButton>(transform, "btn_search");
        if (m_searchButtom != null)
        {
            m_searchButtom.onClick.AddListener(() =>
            {
                // Empty input sends nothing. After sending, the field is cleared.
                if (m_searchInput != null && m_searchInput.text.Length > 0)
                {
                    AppFacade.Instance.SendNotification("VIEW_FRIEND_ADD_SEND_SEARCH", m_searchInput.text);
                    m_searchInput.text = string.Empty;
                }
            });
        }
    }

    public override void Active()
    {
        base.Active();
        // Sent after base.Active() because the mediator drops notifications while the view reports
        // inactive.
        AppFacade.Instance.SendNotification("VIEW_FRIEND_INIT_ADD");

        PopupHelper.Popup(this, transform.Find("pan_content"));
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // Fades the panel out first; base.Hide runs only when the fade finishes.
        PopupHelper.Fade(this, transform.Find("pan_content"), delegate ()
        {
            base.Hide();
        });
    }

    public void CreateItems(List<BriefUserInfoVo> friends)
    {
        Debug.Log("OnInitView friends" + friends.Count);
        ScrollDynamicContent content = m_dynamicContent.GetComponent<ScrollDynamicContent>();
        // The callback captures this friends list, so rows draw from it until CreateItems is
        // called again with a new one.
        content.initItemView = (int nIndex, Transform item) =>
        {
            if (nIndex < 0 || nIndex >= friends.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            BriefUserInfoVo data = friends[nIndex];

            // Recycled items reuse their FriendAddItemView.
            FriendAddItemView itemView = item.GetComponent<FriendAddItemView>();
            if (itemView == null)
            {
                itemView = item.gameObject.AddComponent<FriendAddItemView>();
            }
            itemView.InitView(data);
        };

        // Lays out the rows at once, and again after 0.1 s with the scroll reset to the top.
        content.Init(friends.Count);

        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(0.1f);
        mySequence.OnComplete(() =>
        {
            ScrollRect svScrollRect = m_content.GetComponent<ScrollRect>();
            svScrollRect.verticalNormalizedPosition = 1;
            content.Init(friends.Count);
        });
    }
}
