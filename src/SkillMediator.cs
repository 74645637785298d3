/*
 * Connects SkillView to skill notifications. While the view is active, the full-info and
 * upgrade-info notifications redraw those parts of the view. The operate notification first
 * refreshes the user info, then requests skill info again and adjusts the view according to the
 * operation. ShowUpgradePan gives item rows a way to open the upgrade panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Hall;

public class SkillMediator : Mediator
{
    public new const string NAME = "SkillMediator";

    public SkillMediator(SkillView view)
        : base(SkillMediator.NAME, view)
    {
    }

    new SkillView View
    {
        get { return (SkillView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> lists = new List<string>();

        lists.Add(NotiConst.VIEW_SKILL_UPDATE_ALL_INFO);
        lists.Add(NotiConst.VIEW_SKILL_UPDATE_UPGRADE_INFO);
        lists.Add(NotiConst.VIEW_SKILL_OPERATE);

        return lists;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications are ignored while the view is hidden.
        if (!this.View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case NotiConst.VIEW_SKILL_UPDATE_ALL_INFO:
                this.View.ShowAllSkill();
                break;
            case NotiConst.VIEW_SKILL_UPDATE_UPGRADE_INFO:
                this.View.ShowCurUpgradeInfo(true);
                break;
            case NotiConst.VIEW_SKILL_OPERATE:
                SkillOperateRes((SkillOperateType)noti.Body);
                break;
            default:
                break;
        }
    }

    public void ShowUpgradePan(int typeId, int level)
    {
        this.View.ShowUpgradePan(typeId, level);
    }

    void SkillOperateRes(SkillOperateType operateType)
    {
        UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // Everything below runs only after the user info request completes. The skillInfo response
        // then sends UPDATE_ALL and UPDATE_UPGRADE, which redraw the view again. Use operations
        // stop after the currency animation and the new skill request.
        user.SendMeImportantInfo(delegate()
        {
            AppFacade.Instance.SendNotification(NotiConst.VIEW_CURRENCY_ANIMATION, 0.0f);

            SkillProxy proxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
            proxy.SkillInfoReq();

            if (operateType == SkillOperateType.Upgrade)
            {
                // SkillProxy has already raised the level locally, so this redraw shows the new
                // level before the new skillInfo response arrives.
                this.View.ShowCurUpgradeInfo(true);
            }

            if (operateType == SkillOperateType.Reset)
            {
                this.View.SetResetPanActive(false);
            }
        });
    }


}
