/*
 * Connects a UserInfoView to PureMVC notifications and fills the view from the user and
 * server-config proxies. The facade asks ListNotificationInterests which names to route here. It
 * then passes each matching notification to HandleNotification. That method ignores it while the
 * view is inactive and otherwise picks a setter by name. Each setter either reads current state
 * from a proxy or takes an int from the notification body.
 */
using System.Collections;
using System.Collections.Generic;

using PureMVC.Interfaces;
using PureMVC.Patterns;
using Hall;

public class UserInfoMediator : Mediator, IMediator
{
    /// <summary>
    /// Hides the base NAME; the mediator is registered and retrieved under this key.
    /// </summary>
    public new const string NAME = "UserInfoMediator";

    public UserInfoMediator(UserInfoView view)
        : base(NAME, view)
    {
    }

    UserInfoView View
    {
        get { return (UserInfoView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// Only names returned here reach HandleNotification, so a new case there also needs an entry
    /// in this list.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> NotificationList = new List<string>();

        NotificationList.Add(NotiConst.VIEW_USER_INFO_SET_DATA);
        NotificationList.Add(NotiConst.VIEW_USER_INFO_UPDATE_AVATAR);
        NotificationList.Add(NotiConst.VIEW_USER_INFO_UPDATE_FLAG);
        NotificationList.Add(NotiConst.VIEW_USER_INFO_UPDATE_TITLE);
        NotificationList.Add(NotiConst.VIEW_USER_BUFF_CLICK_AI_AUTO);
        NotificationList.Add(NotiConst.VIEW_USER_RENAME_ON_CLICK_RES);

        return NotificationList;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued, so the
        // view can show stale data until a later notification.
        if (!View.isActive())
        {
            return;
        }
        switch (noti.Name)
        {
            case NotiConst.VIEW_USER_INFO_SET_DATA:
                OnSetValue_UserInfo();
                break;
            case NotiConst.VIEW_USER_INFO_UPDATE_AVATAR:
                // The body must be a boxed int; any other type throws InvalidCastException.
                OnSetValue_Avatar((int)noti.Body);
                break;
            case NotiConst.VIEW_USER_INFO_UPDATE_FLAG:
                break;
            case NotiConst.VIEW_USER_INFO_UPDATE_TITLE:
                OnSetValue_Title((int)noti.Body);
                break;
            case NotiConst.VIEW_USER_BUFF_CLICK_AI_AUTO:
                OnClickAIAuto();
                break;
            case NotiConst.VIEW_USER_RENAME_ON_CLICK_RES:
                OnSetValue_Name();
                break;
        }
    }

    void OnSetValue_Name()
    {
        UserProxy Proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        View.SetName(Proxy.UserInfo.name);
    }

    void OnSetValue_Avatar(int id)
    {
        View.SetAvatar(id);
    }

    void OnSetValue_Title(int title)
    {
        View.SetTitle(title);
    }

    void OnSetValue_UserInfo()
    {
        UserProxy Proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        ServCfgProxy CfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        if (Proxy != null && CfgProxy != null)
        {
            UserResResult userInfo = Proxy.UserInfo;
            // Passes the value configured for the next level, so a level 4 user looks up level 5.
            // If either proxy is missing, the view is not updated.
            View.SetUserInfo(userInfo, CfgProxy.GetLeveMaxExp(userInfo.level + 1));
            View.SetVip(userInfo.vip);
        }
    }

    void OnClickAIAuto()
    {
    }
}
