/*
 * Drives the VIP page. On init or update notifications it reads UserInfo and the VIP benefit
 * config and redraws the view. On a buy notification it starts a store purchase for the VIP
 * product. Notifications are ignored while the view is inactive.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using Hall;

public class VipMediator : Mediator, IMediator
{
    public const string     NAME = "VipMediator";

    // ====== 页面图标和文字需要手动排序    id  总计12个
    private List<int> newBen = new List<int>{12, 11, 2, 8, 13, 3, 4, 6, 1, 5, 7, 10};

    public VipMediator(VipView mainView) : base(NAME, mainView)
	{
	}

    private VipView View
    {
        get { return (VipView)ViewComponent; }
    }	

	public override void OnRegister()
    {
        base.OnRegister();     
	}
	
	public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
		
		list.Add(NotiConst.VIEW_VIP_INIT);
		list.Add(NotiConst.VIEW_VIP_BUY);
        list.Add(NotiConst.VIEW_VIP_UPDATE);

		return list;
	}

	public override void HandleNotification(INotification noti)
    {
        // Dropped rather than queued, so nothing is redrawn while the page is hidden.
        if (!View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case NotiConst.VIEW_VIP_INIT:
                InitView();
                break;

            case NotiConst.VIEW_VIP_UPDATE:
                InitView();
                break;
            case NotiConst.VIEW_VIP_BUY:
                OnBuyVip();
                break;
        }
	}

    private void InitView()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        UserResResult userRes = userProxy.UserInfo;
        bool vip = userRes.vip;

        string price = VipUtil.GetPrice();
        string discount = VipUtil.GetDiscount();
        
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        // Entries are inserted in newBen order, one per config entry whose id matches. Ids absent
        // from the config are skipped, and a repeated id in newBen would make Add throw on the
        // duplicate key.
        Dictionary<string, VipBenfitCfg> benefits = new Dictionary<string, VipBenfitCfg>();
        for (int i = 0; i < newBen.Count; i++)
        {
            var cfg = servCfgProxy.Cfg.User.vip.benefit;
            foreach(var info in cfg)
            {
                if(newBen[i] == info.Value.id)
                {
                    benefits.Add(info.Key, info.Value);
                    break;
                }
            }
        }

        View.CreateBenefitItem(benefits);
        // The VIP flag, end time, price and discount are passed together so the view can show
        // either the active state or the purchase offer.
        View.SetVipState(vip, userRes.vipEndDateline, price, discount);
        View.SetUnautoTips(vip);
    }


    private void OnBuyVip()
    {
        ProductCfgVo product = VipUtil.GetVipProduce();
        // Without a VIP product, only a log line is written and no purchase starts.
        if (product == null)
        {
            Debug.Log("Invalid vip produce");
            return;
        }

        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;

        storeProxy.SendPurchaseStart(enPurchaseSType.Vip, product);
    }
}
