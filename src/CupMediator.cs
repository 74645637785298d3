/*
 * Links CupView to cup notifications. It is registered by CupCommand, refreshes the view on update
 * notices and opens the message board view on request. Everything is ignored while the view is
 * inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hall;

/*
比赛管理界面中介类
 */
public class CupMediator : Mediator, IMediator
{
    public new const string NAME = "CupMediator";

    private CupView View
    {
        get { return (CupView)ViewComponent; }
    }

    public CupMediator(CupView mainView) : base(CupMediator.NAME, mainView)
    {
    }


    public override void OnRegister()
    {
        base.OnRegister();
    }
        
    //List the Notifications of desire attention.
    public override IList<string> ListNotificationInterests()
    {
        IList<string> notificationList = new List<string>();

        notificationList.Add(NotiConst.VIEW_CUP_UPDATE_INFO);
        notificationList.Add(NotiConst.VIEW_CUP_SIGNUP_RES);
        notificationList.Add(NotiConst.VIEW_CUP_SHOW_MESSAGE_BOARD);


        return notificationList;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued, so nothing
        // is replayed when the view is shown again.
        if (View.isActive() == false)
        {
            return;
        }

        switch (noti.Name)
        {
            case NotiConst.VIEW_CUP_UPDATE_INFO:
                View.ShowInfo();
                break;

            case NotiConst.VIEW_CUP_SIGNUP_RES:
                break;

            case NotiConst.VIEW_CUP_SHOW_MESSAGE_BOARD:
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<CupMessageBoardView>();
                    break;
                }


            default:
                break;
        }
    }

    /// <summary>
    /// Forwards to the view only while it is active; otherwise the delayed sponsor call is skipped.
    /// </summary>
    public void ShowCupSponsorViewDelay()
    {
        if (View.isActive() == false)
        {
            return;
        }

        View.ShowCupSponsorViewDelay();
    }

	
}
