/*
 * Cup-table UI view. It sets its UI path and registers COMMAND_CUP_TABLE, then on Awake sends that
 * command with itself as the body so CupTableCommand registers the mediator and proxy for it. On
 * each activation it reads the race stage from CupProxy and sets the common table's bet
 * description to one i18n text for the final race and another for every other stage.
 */
using UnityEngine;

using PureMVC.Patterns;
using PureMVC.Interfaces;

public class CupTableView : UIView
{
    public CupTableView():base(UIType.Normal,UIMode.DoNothing,UICollider.None)
    {
        UIPath = PathUtil.GetGameUIPath("UI_CupTable");
        // The command must be registered here, before Awake sends COMMAND_CUP_TABLE, or the
        // notification would reach no command.
        AppFacade.Instance.RegisterCommand("COMMAND_CUP_TABLE", typeof(CupTableCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();

        AppFacade.Instance.SendNotification("COMMAND_CUP_TABLE", this);
    }

    public override void Active()
    {
        base.Active();

        CupProxy proxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        CommonTableMediator commonTableMediator = AppFacade.Instance.RetrieveMediator(CommonTableMediator.NAME) as CommonTableMediator;

        // proxy and commonTableMediator are used without null checks, so CupProxy and
        // CommonTableMediator must already be registered when Active runs.
        if(proxy.m_cupRaceStage != enCupRaceStage.FinalRace)
        {
            LanguageVo langVo = I18nCfg.GetI18n("txt_integral_cost_card");
            commonTableMediator.setBetDes(langVo);
        }
        else
        {
            LanguageVo langVo = I18nCfg.GetI18n("txt_platinum_cost_card");
            commonTableMediator.setBetDes(langVo);
        }
    }



    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
    }

    void BindWidgets()
    {

    }

    public override void OnkeyDownBack()
    {
    }
}
