/*
 * Connects StoreView to the store, user and cup proxies through PureMVC notifications.
 * HandleNotification drops every notification while the view is inactive. Otherwise it dispatches
 * by name: opening or switching a tab, buying, showing buy results, starting a paid purchase,
 * refreshing one of four item lists, recoloring prices and updating the cup timer. On opening,
 * InitView must run first, because it loads store data, requests user and race info and selects
 * the starting tab. Each handler looks its proxy up again through AppFacade instead of keeping a
 * reference.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class StoreMediator : Mediator, IMediator
{
	public new const string NAME = "StoreMediator";
	
	private StoreView View
	{
		get { return (StoreView)ViewComponent; }
	}

    private static Dictionary<string, int> bdl;
	
	public StoreMediator(StoreView mainView) : base(NAME, mainView)
	{
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	/// <summary>
	/// Only names listed here reach HandleNotification, so a new case there also needs its name
	/// added here.
	/// </summary>
	public override IList<string> ListNotificationInterests()
	{
		IList<string> notes = new List<string>();
		notes.Add("view_store_init");
		notes.Add("view_store_buy");
		notes.Add("view_store_buy_res");
        notes.Add("view_store_update_coin_list");
        notes.Add("view_store_update_prochase_list");
        notes.Add("view_store_update_common_list");
        notes.Add("view_store_update_securities_list");
        notes.Add("view_store_open_activity_view");
        notes.Add("view_store_purchast");
        notes.Add("VIEW_UPDATE_COIN_GEN");
        notes.Add("VIEW_BOON_SET_DATA_MONTH_CARD");
        notes.Add("VIEW_CUP_UPDATE_INFO");
        notes.Add("VIEW_RACE_UPDATE");
        notes.Add("view_store_switch_tab");
		return notes;
	}
	
	public override void HandleNotification(INotification noti)
	{
		// Notifications arriving while the store is closed are dropped, not queued, so a reopened
		// view relies on InitView to load current data.
		if (!View.isActive())
		{
			return;
		}

		// Each case casts the body to the type its sender is expected to use. A mismatched body
		// throws on the direct casts, while the as casts yield null.
		switch (noti.Name)
		{
			case "view_store_init":
                InitView((enStoreTab)noti.Body);
				break;
            case "view_store_switch_tab":
                View.SwitchTabManual((enStoreTab)noti.Body);
                break;
			case "view_store_buy":
				SendBuy(noti.Body as BuyStruct);
				break;
			case "view_store_buy_res":
                SendBuyRes((KeyValuePair<int, StoreBuyResult>)noti.Body);
				break;
            case "view_store_update_prochase_list":
                UpdateProductList((bool) noti.Body);
                break;
            case "view_store_update_coin_list":
                UpdateCoinList();
                break;
            case "view_store_update_common_list":
                UpdateCommonList();
                break;
            case "view_store_update_securities_list":
                UpdateRaceList();
                break;
            case "view_store_open_activity_view":
                OnOpenStoreActivityView();
                break;
            case "view_store_purchast":
                OnsPurchaseStart(noti.Body as ProductCfgVo);
                break;
            case "VIEW_UPDATE_COIN_GEN":
                CheckItemPrice();
                break;
            case "VIEW_RACE_UPDATE":
                CheckItemPrice();
                break;
            case "VIEW_BOON_SET_DATA_MONTH_CARD":
                break;
            case "VIEW_CUP_UPDATE_INFO":
                ShowTime();
                break;
		}
	}

    /// <summary>
    /// Loads store data and user, race and coin-generation info, selects the requested tab, and
    /// fills only that tab's list.
    /// </summary>
    private void InitView(enStoreTab tab){
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        storeProxy.InitData();
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        View.SetValue_InitView(userProxy.UserInfo.vipEndDateline);
        
        // Race points are drawn only after the user info request calls back.
        userProxy.SendMeImportantInfo( ()=>{
            View.SetRacePoint(userProxy.UserInfo.racePoint);
        });
        CupProxy cupProxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        cupProxy.RaceInfoReq();
        AppFacade.Instance.SendNotification("VIEW_INIT_COIN_GEN");

        Debug.Log("---------------- StoreTab " + tab);
        // Toggle listeners are detached while the starting tab is selected and reattached
        // afterwards, so the selection runs with no listener attached. The matching list is then
        // loaded directly below.
        View.RemoveAllToggerListener();
        View.SelectTog(tab);
        View.AddAllToggerListener();

        // Race, Coin and Purchase have their own lists; every other tab falls back to the common
        // list. Purchase passes true as the UI delay flag.
        if (tab == enStoreTab.Race) {
            UpdateRaceList();
        } else if (tab == enStoreTab.Coin) {
            UpdateCoinList();
        } else if (tab == enStoreTab.Purchase) {
            UpdateProductList(true);
        } else {
            UpdateCommonList();
        }
    }

    private void ShowCoinRefreshTime() {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        // Seconds left until the coin list refresh, taken from the purchase product data.
        View.ShowCoinRefreshTime(storeProxy.PurchaseGetAllProducts.refreshDateline - TJTimeMgr.Instance.GetServerTime());
    }
    private void ShowTime(){
        
        CupProxy cupProxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        
        if(cupProxy.m_cupRaceStage == enCupRaceStage.Closed) {
            View.ShowTime(cupProxy.m_raceClose.nextOpenDateline - TJTimeMgr.Instance.GetServerTime());
        } else {
            ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            // Picks the other race type: m_typeId 1 gives 2, and any other value gives 1.
            int typeId = cupProxy.m_typeId ==1 ? 2 : 1;
            CupRaceServVo cupRaceServVo = servCfgProxy.Cfg.cupRace.GetCupRace(typeId);
            DateTime dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); 
            // Appending seven zeros multiplies the server time by 10,000,000, turning seconds into
            // 100-nanosecond ticks. A server time of 60 becomes 600000000 ticks, one minute after
            // the local-time epoch.
            DateTime toNow = dt.Add(new TimeSpan(long.Parse(TJTimeMgr.Instance.GetServerTime() + "0000000"))); 
            int addDay = 0;
            int dayOfWeek = (int) toNow.DayOfWeek;
            // DayOfWeek counts Sunday as 0. When today is before the configured start day, addDay
            // holds the gap; Tuesday (2) with start day 5 gives 3.
            if(dayOfWeek < cupRaceServVo.ticket.time.startDayOfWeek) {
                addDay = cupRaceServVo.ticket.time.startDayOfWeek - dayOfWeek;
            }
        
            // The branch for a race that is not closed passes 0 to the view.
            View.ShowTime(0);
        }
    }

	private void SendBuy(BuyStruct info)
	{
		StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
		storeProxy.SendBuy(info.storeId, info.num, null);
	}

    private void OnsPurchaseStart(ProductCfgVo vo)
    {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        if (storeProxy != null) {
            // Paid purchases started from this view are tagged enPurchaseSType.Store.
            storeProxy.SendPurchaseStart(enPurchaseSType.Store, vo);
        }
    }

    private void SendBuyRes(KeyValuePair<int, StoreBuyResult> kvl)
    {
        List<RewardVo> rewards = kvl.Value.product;
        string item = ItemUtil.GetRewardTips(ObjectUtil.RewardVo2RewardCfgVo(rewards));
        // The full-width comma separates the reward list from the success text.
        item += "，";
        LanguageVo laglTxtTipsBuyItem = MultLanguageUtil.Append(new LanguageVo(item), I18nCfg.GetI18n("txt_store_buy_item_success"));
        TipsNoticeView.Instance.ShowTipsGreen(MultLanguageUtil.Get(laglTxtTipsBuyItem));
        int id = kvl.Key;
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        // Requests fresh store info so bought state and prices are redrawn.
        storeProxy.SendStoreInfo(true);
        GuideMgr.Instance.ShowRoleGuide(rewards);
        GuideMgr.Instance.ShowTreasureGuide(rewards);
    }

    /// <summary>
    /// Both coin-generation and race updates only recolor the item prices.
    /// </summary>
    private void CheckItemPrice() {
        View.UpdateItemPriceColor();
    }
    private void UpdateCoinList() {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        if (storeProxy != null) {
            View.UpdateCoinList(storeProxy.Coin);
        }
        // Refreshing the coin list also restarts its refresh countdown.
        ShowCoinRefreshTime();
    }
    /// <summary>
    /// isUIDealy is passed through unchanged to the view.
    /// </summary>
    private void UpdateProductList(bool isUIDealy) {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        if (storeProxy != null) {
            View.UpdateProductList(storeProxy.Product, isUIDealy);
        }
        
    }
    private void UpdateCommonList() {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        if (storeProxy != null) {
            View.UpdateCommonList(storeProxy.Common);
        }
    }

    private void UpdateRaceList() {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        if (storeProxy != null) {
            View.UpdateRaceList(storeProxy.Race);
        }
    }

    private void OnOpenStoreActivityView(){
        SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreActivityView>();
    }
}
