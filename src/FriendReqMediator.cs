/*
 * Mediates the friend-request popup. It acts only while FriendReqView is active, fills the view
 * from FriendProxy.Invitations, and turns the row buttons' notifications into accept or reject
 * requests. Each request round-trips: the view notification calls SendResReq, and its reply
 * returns as a _RES notification carrying the same invitation. That notification removes the
 * invitation locally, rebuilds the list and shows a tip naming the inviter.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class FriendReqMediator : Mediator
{
    new public const string NAME = "FriendReqMediator";

    public FriendReqMediator(FriendReqView friendReqView) : base(FriendReqMediator.NAME, friendReqView)
    {

    }

    FriendReqView View
    {
        get { return (FriendReqView)this.ViewComponent; }
    }

    public override void OnRegister()
    {

        base.OnRegister();

    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_FRIEND_INIT_REQ");
        list.Add("VIEW_FRIEND_REQ_SEND_REQ");
        list.Add("VIEW_FRIEND_REQ_SEND_REQ_RES");
        list.Add("VIEW_FRIEND_REJECT_SEND_REQ");
        list.Add("VIEW_FRIEND_REJECT_SEND_REQ_RES");

        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the popup is hidden are dropped, replies included. In
        // that case the invitation stays in the proxy until a later friendInfo reply replaces the
        // list.
        if (!View.isActive())
            return;

        switch (noti.Name)
        {
            case "VIEW_FRIEND_INIT_REQ":
                OnInitView();
                break;
            case "VIEW_FRIEND_REQ_SEND_REQ":
                OnResReq(noti.Body as FriendInfoInvitation);
                break;
            case "VIEW_FRIEND_REQ_SEND_REQ_RES":
                OnResReqRes(noti.Body as FriendInfoInvitation);
                break;
            case "VIEW_FRIEND_REJECT_SEND_REQ":
                OnReject(noti.Body as FriendInfoInvitation);
                break;
            case "VIEW_FRIEND_REJECT_SEND_REQ_RES":
                OnRejectRes(noti.Body as FriendInfoInvitation);
                break;
        }
    }

    void OnInitView()
    {
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        View.CreateItems(friendProxy.Invitations);
    }

    void OnResReq(FriendInfoInvitation friend)
    {
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        friendProxy.SendResReq(friend, "accept");
    }

    void OnResReqRes(FriendInfoInvitation friend)
    {
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        // The invitation is removed before OnInitView, so the rebuilt list no longer shows it.
        friendProxy.DeleteInvitationItem(friend.id);
        OnInitView();

        string str = string.Format(I18nCfg.GetI18nWithLang("txt_friend_accept"), friend.inviterProfile.name);
        TipsNoticeView.Instance.ShowTipsGreen(str);
    }

    void OnReject(FriendInfoInvitation friend)
    {
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        friendProxy.SendResReq(friend, "reject");
    }

    void OnRejectRes(FriendInfoInvitation friend)
    {
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        friendProxy.DeleteInvitationItem(friend.id);
        // Unlike accept, reject also re-requests friend info. OnInitView below runs at once on the
        // locally edited list rather than inside SendInfo's callback.
        friendProxy.SendInfo();

        OnInitView();

        string str = string.Format(I18nCfg.GetI18nWithLang("txt_friend_reject"), friend.inviterProfile.name);
        TipsNoticeView.Instance.ShowTipsGreen(str);
    }

}
