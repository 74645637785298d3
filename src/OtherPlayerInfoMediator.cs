/*
 * Connects the other-player profile window to UserProxy. A VIEW_USER_DETAIL_PROFILE_REQ notice
 * sends a profile request for the user id held in the view's Data, and
 * VIEW_USER_DETAIL_PROFILE_UPDATE passes the returned BriefUserInfoVo to the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OtherPlayerInfoMediator : Mediator, IMediator
{
    public new const string NAME = "OtherPlayerInfoMediator";

    public OtherPlayerInfoMediator(OtherPlayerInfoView mainView)
        : base(NAME, mainView)
    { }

    private OtherPlayerInfoView View { get { return (OtherPlayerInfoView)ViewComponent; } }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_USER_DETAIL_PROFILE_REQ");
        list.Add("VIEW_USER_DETAIL_PROFILE_UPDATE");

        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Both notices are ignored while the window is inactive, so a reply arriving after it
        // closes is dropped.
        if (!View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case "VIEW_USER_DETAIL_PROFILE_UPDATE":
                View.SetData(noti.Body as BriefUserInfoVo);
                break;
            case "VIEW_USER_DETAIL_PROFILE_REQ":
                GetUserDetailProfile();
                break;
        }
    }

    /// <summary>
    /// 获取用户详细的信息
    /// </summary>
    private void GetUserDetailProfile()
    {
        UserProxy proxy = (UserProxy)AppFacade.Instance.RetrieveProxy((string)UserProxy.NAME);
        // View.Data must hold a boxed int user id; unboxing any other type throws here.
        int _iUserId = (int)View.Data;
        proxy.SendUserDetailProfileReq(_iUserId);
    }
}
