/*
 * Popup view that lists incoming friend requests in a recycled scroll list. Awake sends
 * COMMAND_FRIEND_REQ with the view before it looks up the scroll parts. Active sends
 * VIEW_FRIEND_INIT_REQ, which FriendReqMediator answers by calling CreateItems with the proxy's
 * invitations.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class FriendReqView : UIView
{
    Transform m_content;
    ScrollDynamicContent m_dynamicContent;
    Transform m_item;

    public FriendReqView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_FriendReq";
        UIPath = PathUtil.GetUIPath(UIName);

        // Registered in the constructor, so the command exists before Awake sends it.
        AppFacade.Instance.RegisterCommand("COMMAND_FRIEND_REQ", typeof(FriendReqViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        AppFacade.Instance.SendNotification("COMMAND_FRIEND_REQ", this);

        m_content = GoHelper.Get<Transform>(transform, "sv_req");
        m_dynamicContent = GoHelper.Get<ScrollDynamicContent>(m_content, "content_req");
        m_item = GoHelper.Get<Transform>(m_dynamicContent, "item_req");

        m_item.gameObject.SetActive(false);
    }

    public override void Active()
    {
        base.Active();
        AppFacade.Instance.SendNotification("VIEW_FRIEND_INIT_REQ");

        PopupHelper.Popup(this, transform.Find("pan_content"));
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    /// <summary>
    /// The base Hide runs only after the fade-out finishes.
    /// </summary>
    public override void Hide()
    {
        PopupHelper.Fade(this, transform.Find("pan_content"), delegate ()
        {
            base.Hide();
        });
    }

    public void CreateItems(List<FriendInfoInvitation> friends)
    {

        ScrollDynamicContent scrollContent = m_dynamicContent;
        if (scrollContent == null)
        {
            Debug.Log("ScrollDynamicContent bug m_dynamicContent");
            return;
        }
        // The callback captures the list passed to this call, so each later CreateItems call
        // replaces it with the newer list.
        scrollContent.initItemView = delegate (int nIndex, Transform item)
        {
            if (nIndex < 0 || nIndex > friends.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            FriendInfoInvitation friend = friends[nIndex];

            FriendReqItemView itemView = item.GetComponent<FriendReqItemView>();
            if (itemView == null)
            {
                itemView = GoHelper.Add<FriendReqItemView>(item);
            }
            itemView.InitView(friend);
        };

        // Init runs now and again after 0.1 s. On the second run the scroll is reset to the top
        // (normalized position 1) and the rows are rebuilt with the same count.
        scrollContent.Init(friends.Count);

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.1f);
        sequence.OnComplete(delegate ()
        {
            ScrollRect scroller = m_content.GetComponent<ScrollRect>();
            scroller.verticalNormalizedPosition = 1;

            scrollContent.Init(friends.Count);
        });
    }
}
