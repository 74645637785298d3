/*
 * Handles the server's answer to the player's response to a room invite, on behalf of
 * InviteMessageView. InviteMessageViewCommand registers it when that view wakes. Replies that
 * arrive while the view is inactive are ignored.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteMessageMediator : Mediator {
    public new const string NAME = "InviteMessageMediator";

    public InviteMessageMediator(InviteMessageView mainView) : base(NAME, mainView) { }

    InviteMessageView View {
        get { return (InviteMessageView)ViewComponent; }
    }

    public override void OnRegister() {
        base.OnRegister();
        
    }

    public override IList<string> ListNotificationInterests() {
        IList<string> list = new List<string>();
        list.Add("VIEW_INVITE_MESSAGE_INVITE_RESPONSE");
        
        return list;
    }

    public override void HandleNotification(INotification noti) {
        if (!View.isActive()) {
            return;
        }

        switch (noti.Name) {
            case "VIEW_INVITE_MESSAGE_INVITE_RESPONSE":
                OnInviteResponseRes((InviteResponseRet)noti.Body);
                break;
            
            default:
                break;
        }
    }

    void OnInviteResponseRes(InviteResponseRet ret) {
        PersonalTableProxy proxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        if (ret.agree) {
            // When an accepted invite carries a room number of zero or less, the player gets the
            // txt_dissolve_room_tips2 tip and no enter request is sent.
            if (ret.roomNum <= 0) {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_dissolve_room_tips2"));
            }
            else {
                UserProxy UserProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                // The view is hidden before the enter request. Hide also updates the table invite
                // notice from the remaining message count and runs any callback stored in the
                // view's Data.
                View.Hide();
                proxy.EnterRoomReq(UserProxy.UserInfo.uid, ret.roomNum);
            }
            // The answered invite is removed on acceptance whether or not a room was entered.
            proxy.RemoveInviteMessage(ret.inviteId);
        }
        else {
            // On refusal, the message is removed before UpdateList so the rebuilt list no longer
            // contains it. The box closes once no messages remain.
            proxy.RemoveInviteMessage(ret.inviteId);
            View.UpdateList();
            if (proxy.InviteMessages.Count == 0) {
                View.Hide();
            }
        }
    }
}
/// <summary>
/// Stored in InviteMessageView's Data. Hide invokes action every time the view hides.
/// </summary>
public class InviteMessageCallBack{
    public System.Action action;
}

/// <summary>
/// Body of the invite-response reply: which invite it answers, whether it was accepted, and the
/// room number to enter.
/// </summary>
public class InviteResponseRet {
    public int inviteId;
    public bool result;
	public bool agree;
	public int roomNum;
}
