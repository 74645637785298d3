/*
 * Feeds yesterday's donation ranking to DonateCoinRankView. On the get-data notification it uses
 * the proxy's cached list if there is one. Otherwise it asks the proxy to send its info and rank
 * requests. The set-data notification pushes the list and the player's own yesterday coin sum to
 * the view, and both notifications are ignored while the view is inactive.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Hall;



public class DonateCoinRankMediator : Mediator, IMediator
{
    public const string NAME = "DonateCoinRankMediator";

    public DonateCoinRankMediator(DonateCoinRankView view) : base(NAME, view)
    {
    }

    private DonateCoinRankView View
    {
        get
        {
            return (DonateCoinRankView)ViewComponent;
        }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> attentionList = new List<string>();

        attentionList.Add(NotiConst.DONATE_COIN_RANK_VIEW_GET_DATA);
        attentionList.Add(NotiConst.DONATE_COIN_RANK_VIEW_SET_DATA);



        return attentionList;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped.
        if (!View.isActive())
        {
            return;
        }
        switch (noti.Name)
        {
            case NotiConst.DONATE_COIN_RANK_VIEW_GET_DATA:
                {
                    //获取昨日排行榜信息
                    SendYesterdayRank();
                }
                break;
            case NotiConst.DONATE_COIN_RANK_VIEW_SET_DATA:
                {
                    SetData();
                }
                break;


        }
    }

    void SendYesterdayRank()
    {
        DonateProxy donateProxy = AppFacade.Instance.RetrieveProxy(DonateProxy.NAME) as DonateProxy;

        var yesterday = donateProxy.GetYesterdayRank();
        if(yesterday == null)
        {
            // With no cached list, this asks DonateProxy for its info and yesterday's rank instead
            // of drawing now.
            donateProxy.SendInfo();
            donateProxy.SendYesterdayRank();
        }
        else
        {
            SetData();
        }


    }

    void SetData()
    {
        DonateProxy donateProxy = AppFacade.Instance.RetrieveProxy(DonateProxy.NAME) as DonateProxy;

        var yesterday = donateProxy.GetYesterdayRank();

        // A null list is passed on as is, and the view then shows its waiting indicator.
        View.SetRankRole(yesterday, donateProxy.GetMyYesterdaySumCoin());
    }

}
