/*
 * Drives the gift popup for another player. On init it finds the player in the common table's
 * list, fills the profile and builds the gift items. On use it sends the gift through the table
 * proxy and hides the view. All notifications are ignored while the view is inactive.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine.UI;
using Game;

public class OtherPlayerGiftMediator : Mediator, IMediator
{
    public new const string NAME = "OtherPlayerGiftMediator";
    private OtherPlayerGiftView View { get { return (OtherPlayerGiftView)ViewComponent; } }
    public OtherPlayerGiftMediator( OtherPlayerGiftView mainView ) : base(NAME, mainView) {}

    public override void OnRegister() 
    {
        base.OnRegister();
    }
    
	public override IList<string> ListNotificationInterests()
	{
		IList<string> NotiList = new List<string>();
        NotiList.Add(NotiConst.VIEW_B2_TABLE_GIFT_INIT);
        NotiList.Add(NotiConst.VIEW_B2_TABLE_GIFT_USE);
		return NotiList;
	}
	
	public override void HandleNotification(INotification noti)
	{
		if(!this.View.isActive())
        {
            return;
        }
        switch (noti.Name)
		{
			case NotiConst.VIEW_B2_TABLE_GIFT_INIT:
				// The body must be a KeyValuePair<int, BriefUserInfoVo>; any other type throws
				// InvalidCastException on unboxing.
				this.InitData((KeyValuePair<int,BriefUserInfoVo>)noti.Body);
				break;
            case NotiConst.VIEW_B2_TABLE_GIFT_USE:
                this.ShowGift((KeyValuePair<int,int>)noti.Body);
                break;
		}
	}

    private void InitData(KeyValuePair<int, BriefUserInfoVo> info)
    {
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var cProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        int gitftCDTime = 0;
        int curTime = TJTimeMgr.Instance.GetServerTime();
        // With a cooldown length of 0 this is LastUseGiftTime <= now ? 0 : LastUseGiftTime - now,
        // e.g. last 100 and now 120 gives 0, while last 130 and now 120 gives 10.
        int leftCDTime = cProxy.LastUseGiftTime + gitftCDTime <= curTime ? 0: cProxy.LastUseGiftTime + gitftCDTime - curTime; 
        foreach (var p in cProxy.players)
        {
			// Matches on the player id in info.Key and uses the table's profile, not info.Value;
			// with no match the view is left unchanged.
			if (p.player == info.Key)
			{
				View.SetData(p.profile);
				View.CreateGiftItem(p.player, servCfgProxy.Cfg.Gift, leftCDTime, gitftCDTime);
				return;
			}
        }
    }

    private void ShowGift(KeyValuePair<int, int> kv)
    {
        // IsTen always returns false, so the count sent is 1.
        bool Isten = this.View.IsTen();
        var cProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        if (cProxy != null)
            cProxy.SendGift(kv.Key, kv.Value, Isten ? 10 : 1);
            
        // Hides even when the proxy is missing and nothing was sent.
        this.View.Hide();
    }
}
