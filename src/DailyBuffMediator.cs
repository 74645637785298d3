/*
 * Mediator that fills a DailyBuffView with one buff's character, title and description. It reacts
 * only while the view is active. "view_daily_buff_set_data" carries the buff, and a null body
 * falls back to the proxy's current buff. The hall button response is subscribed to but does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;


public class DailyBuffMediator : Mediator, IMediator
{
    // Cannonical name of the Mediator
    public new const string NAME = "DailyBuffMediator";

    public DailyBuffMediator(DailyBuffView mainView)
        : base(NAME, mainView)
    {
    }

    private DailyBuffView View
    {
        get
        {
            return (DailyBuffView)ViewComponent;
        }
    }

    public override void OnRegister()
    {
        base.OnRegister();

    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notiList = new List<string>();

        notiList.Add("view_daily_buff_set_data");
        notiList.Add("view_daily_buff_hall_btn_res");

        return notiList;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued.
        if(View.isActive() == false)
        {
            return;
        }

        switch (noti.Name)
        {
            case "view_daily_buff_set_data":

                SetData(noti.Body as DailyBuffVo);

                break;
            case "view_daily_buff_hall_btn_res":

                break;
        }
    }

    void SetData(DailyBuffVo vo)
    {
        if(vo == null)
        {
            DailyBuffProxy proxy = AppFacade.Instance.RetrieveProxy(DailyBuffProxy.NAME) as DailyBuffProxy;
            vo = proxy.GetDailyBuff();
        }

        enDailyBuff buffType = vo.GetDailyBuffType();

        View.SetIcon(DailyBuffUtil.GetShowGirl(buffType));

        View.SetBuffName(DailyBuffUtil.GetTitleTitle(buffType));

        // The description gets the buff's time range and param1 formatted in by DailyBuffUtil.
        LanguageVo descVo = DailyBuffUtil.GetTextContent(vo);

        View.SetDesc(descVo);
    }
}
