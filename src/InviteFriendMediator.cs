/*
 * Routes invite and social-list notifications to InviteFriendView. InviteFriendViewCommand
 * registers it when the view wakes. A successful invite reply records the invited uid in
 * PersonalTableProxy before the list is rebuilt, and that is what flips the row to its invited
 * state.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendMediator : Mediator {
    public new const string NAME = "InviteFriendMediator";

    public InviteFriendMediator(InviteFriendView mainView) : base(NAME, mainView) {}

    InviteFriendView View {
        get { return (InviteFriendView)ViewComponent; }
    }

    public override void OnRegister() {
        base.OnRegister();      
    }

    public override IList<string> ListNotificationInterests() {
        IList<string> list = new List<string>();
        list.Add("VIEW_INVITE_FRIEND_INVITE_RES");
        list.Add("VIEW_INVITE_MESSAGE_INVITE_RESPONSE_NOTICE");
        list.Add("VIEW_SOCIAL_UPDATE_FRIEND_LIST");
        list.Add("VIEW_SOCIAL_UPDATE_ENEMY_LIST");
        return list;
    }

    public override void HandleNotification(INotification noti) {
        // Notifications for an inactive view are dropped, not queued. InviteFriendView.Active
        // rebuilds the list from the proxies when the view is shown again.
        if (!View.isActive()) {
            return;
        }

        switch (noti.Name) {
            case "VIEW_INVITE_FRIEND_INVITE_RES":
                OnInviteRes((InviteRet)noti.Body);
                break;
            case "VIEW_INVITE_MESSAGE_INVITE_RESPONSE_NOTICE":
                OnInviteResponseNotice((InviteResponeNotice)noti.Body);
                break;
            case "VIEW_SOCIAL_UPDATE_FRIEND_LIST":
            case "VIEW_SOCIAL_UPDATE_ENEMY_LIST":
                View.UpdateList();
                break;
            default:
                break;
        }
    }           

    public void OnInviteRes(InviteRet res) {
        if (res.result) {
            var roomProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_invite_success"));
            // AddUid must come before UpdateList, because each row's ShowInfo asks
            // PersonalTableProxy.IsInvited about its uid.
            roomProxy.AddUid(res.uid);
            View.UpdateList();
        } else {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("tex_invite_failed"));
        }
    }

    public void OnInviteResponseNotice(InviteResponeNotice notice) {
        // Only a refusal refreshes the list. An acceptance leaves it unchanged.
        if (!notice.agree) {
            View.UpdateList();
        }
    }
}

/// <summary>
/// Body of the invite reply notification: the invited player's uid and whether the invite
/// succeeded.
/// </summary>
public class InviteRet {
    public int uid;
    public bool result;
}
