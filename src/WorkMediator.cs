/*
 * A PureMVC mediator connects a WorkView to work and company notifications and refreshes the view
 * only while it is active. Reward and upgrade results also ask UserProxy to refetch user data,
 * then send "VIEW_CURRENCY_ANIMATION" with 0f once that completes.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class WorkMediator : Mediator, IMediator
{
    public new const string NAME = "WorkMediator";

    public WorkMediator(WorkView view): base(NAME, view)
    {
    }

    WorkView View
    {
        get { return (WorkView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_WORK_UPDATE_ALL_INFO");
        list.Add("VIEW_WORK_UPDATE_ITEM_INFO");
        list.Add("VIEW_WORK_REWARD");
        list.Add("VIEW_WORK_RES");
        list.Add("VIEW_COMPANY_UPGRADE");
        list.Add("VIEW_COMPANY_REWARD");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped; nothing is queued for
        // later.
        if (!View.isActive()) { return; }

        switch (noti.Name)
        {
        case "VIEW_WORK_UPDATE_ALL_INFO":
            View.ShowAllWorkInfo();
            break;
        case "VIEW_WORK_UPDATE_ITEM_INFO":
            // For this case and "VIEW_COMPANY_UPGRADE" the body is a WorkType, which WorkProxy
            // sends after an upgrade.
            View.ShowInfo((WorkType)noti.Body);
            break;
        case "VIEW_WORK_REWARD":
            RewardRes();
            break;
        case "VIEW_WORK_RES":
            View.SetBoxActive(false);
            break;
        case "VIEW_COMPANY_UPGRADE":
            UpgradeCompanyRes((WorkType)noti.Body);
            break;
        case "VIEW_COMPANY_REWARD":
            RewardRes();
            break;
        }
    }

    void RewardRes()
    {
        SendMeImportantInfo();
    }

    void UpgradeCompanyRes(WorkType type)
    {
        var pro = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        var info = pro.GetWorkInfo(type);
        // Above level 1 the company panel is shown; at level 1 or below, the plain work type info
        // is shown instead.
        if (info.company.level > 1) {
            View.ShowCurCompanyInfo(type);
        } else {
            View.ShowInfo(type);
        }
        SendMeImportantInfo();
    }

    void SendMeImportantInfo()
    {
        var userPro = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // The currency animation notification is sent only from within UserProxy's completion
        // callback.
        userPro.SendMeImportantInfo(() =>
        {
            AppFacade.Instance.SendNotification("VIEW_CURRENCY_ANIMATION",
                                                0f);
        });
    }
}
