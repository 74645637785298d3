/*
 * Connects the zone selection screen to the proxies. On an init or coin-update notification it
 * reads the user's coin, the server zone config and the quick zone from LobbyProxy. It then pushes
 * each zone's visibility, validity, recommendation badge, coin limits and bet into SelectZoneView.
 * A zone click notification becomes a LobbyProxy queue request. SelectZoneViewCommand registers it
 * with the view as its component, and notifications are ignored while that view is missing or
 * inactive.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using Hall;

/// <summary>
/// 大厅 选择场界面 上下文
/// </summary>
public class SelectZoneMediator : Mediator, IMediator
{
    /// <summary>
    /// Cannot change.
    /// Registered with the view, "Class Label". 
    /// </summary>
    public new const string NAME = "SelectZoneMediator";

    public SelectZoneMediator(SelectZoneView mainView) : base(NAME, mainView)
    {

    }

    SelectZoneView View
    {
        get { return (SelectZoneView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// 监听事件
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add(NotiConst.VIEW_SELECT_ZONE_INIT_DATA);
        list.Add(NotiConst.VIEW_SELECT_ZONE_CLICK_ZONE);
        list.Add(NotiConst.VIEW_UPDATE_COIN_GEN);
        return list;
    }

    /// <summary>
    /// 处理事件
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(INotification notification)
    {
        // Unity's overloaded == also treats a destroyed view as null, so notifications that arrive
        // after destruction, or while the view is hidden, are dropped.
        if (View == null || View.isActiveAndEnabled == false)
        {
            return;
        }

        switch (notification.Name)
        {
            case NotiConst.VIEW_SELECT_ZONE_INIT_DATA:
            case NotiConst.VIEW_UPDATE_COIN_GEN:
                SetInfo();
                break;
            case NotiConst.VIEW_SELECT_ZONE_CLICK_ZONE:
                // The body must be a boxed enZoneId, or the unboxing cast throws.
                OnClickZone((enZoneId)notification.Body);
                break;
        }
    }

    /// <summary>
    /// 设置初始化信息
    /// </summary>
    void InitCurrency()
    {
        AppFacade.Instance.SendNotification(NotiConst.VIEW_INIT_COIN_GEN);
    }

    /// <summary>
    /// 设置可进入的场界信息
    /// </summary>
    private void SetInfo()
    {
        // The coin display is refreshed through VIEW_INIT_COIN_GEN before the zones are laid out.
        InitCurrency();

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int curCoin = userProxy.UserInfo.coin;

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var zoneArray = new enZoneId[] { enZoneId.enFree, enZoneId.enMaster, enZoneId.enPeak, enZoneId.enExtreme };
        var gameCfg = servCfgProxy.Cfg.Game;

        LobbyProxy lobbyProxy = AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
        var quickZoneId = lobbyProxy.GetQuickZone(curCoin);
        SelectZoneProxy selectZoneProxy = AppFacade.Instance.RetrieveProxy(SelectZoneProxy.NAME) as SelectZoneProxy;

        // The returned list holds the zones to show. Any zone not in it is hidden in the loop
        // below.
        List<enZoneId> hideList = selectZoneProxy.GetRecommendZoneList(quickZoneId);

        for (var i = 0; i < zoneArray.Length; ++i)
        {
            var zoneId = zoneArray[i];
            var zone = gameCfg.GetZone((int)zoneId);
            if (zone == null)
            {
                Debug.LogFormat("Select Zone Error, lost zone cfg = {0}", zoneId);
                continue;
            }
            bool valid = false;
            // Uses the same range rule as LobbyProxy.IsValidZone: a max_coin of 0 or below removes
            // the upper bound.
            if (curCoin >= zone.min_coin)
            {
                if (zone.max_coin > 0)
                {
                    if (curCoin <= zone.max_coin)
                    {
                        valid = true;
                    }
                }
                else if (zone.max_coin <= 0)
                {
                    valid = true;
                }
            }

            int bet = DailyBuffUtil.GetBet(zone.bet);
            bool isHide = !selectZoneProxy.IsContains(zoneId, hideList);
            // The recommendation badge goes only to the quick zone and never to enFree, so a user
            // whose quick zone is enFree sees no badge at all.
            View.SetView(zoneId, isHide, valid, quickZoneId == zoneId && enZoneId.enFree != zoneId, zone.max_coin, zone.min_coin, bet);
        }
    }

    /// <summary>
    /// 处理进入场界逻辑
    /// </summary>
    /// <param name="zone"></param>
    private void OnClickZone(enZoneId zone)
    {

        LobbyProxy lobbyProxy = AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
        lobbyProxy.SendLobbyQueue((int)zone);
    }
}
