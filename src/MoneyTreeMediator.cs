/*
 * Connects the money tree panel to its data. It answers three view notifications, asks
 * LimitActivityProxy for activity details and pushes the money tree status, levels and gifts into
 * MoneyTreeView. Claiming coins or a gift sends a request through the same proxy. On success it
 * refreshes the hall tip count, shows the obtained items, reloads the panel data and requests
 * fresh user info, so every successful claim ends with a full redraw.
 */
using UnityEngine;
using PureMVC.Interfaces;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections;

public class MoneyTreeMediator : Mediator, IMediator
{
    /// <summary>
    /// The new modifier hides the base NAME, so this mediator registers under its own name.
    /// </summary>
    public new const string NAME = "MoneyTreeMediator";
    
    public MoneyTreeMediator(MoneyTreeView view) : base(NAME, view)
    {

    }

    private MoneyTreeView View { get { return (MoneyTreeView)ViewComponent; } }

    /// <summary>
    /// On register.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// List notification interests.
    /// </summary>
    /// <returns>The notification interests.</returns>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_MONEY_TREE_INIT_VIEW");
        list.Add("VIEW_MONEY_TREE_GET_COIN");
        list.Add("VIEW_MONEY_TREE_GET_GIFT");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        switch (noti.Name)
        {
            case "VIEW_MONEY_TREE_INIT_VIEW"://初始化界面
                InitView();
                break;
            case "VIEW_MONEY_TREE_GET_COIN"://领取奖励
                SendGetAward("coin", 0);
                break;
            case "VIEW_MONEY_TREE_GET_GIFT"://领取里程碑
                // The gift claim notification's body is the gift id, unboxed to int; the coin
                // claim always sends id 0.
                SendGetAward("gift", (int)noti.Body);
                break;
        }
    }

    private void InitView()
    {
        SendInfo();
    }

    private void SendInfo()
    {
        LimitActivityProxy limitActivityProxy = AppFacade.Instance.RetrieveProxy(LimitActivityProxy.NAME) as LimitActivityProxy;
        limitActivityProxy.SendLimitActivityDetail(result =>
        {
            Debug.Log("----- result.moneyTreeInfo.status : " + result.moneyTree.status);
            View.InitViewType(result.moneyTree.status);
            // Level 0 means the tree is not unlocked. Only the status view is set, and the level,
            // progress and gift panels keep their previous contents.
            if (result.moneyTree.awardCoin.treeLevel >=1)
            {
                View.ShowMoneyTreeInfo(result.moneyTree.awardCoin);
                View.ShowMoneyTreeGift(result.moneyTree.awardGift, result.moneyTree.awardCoin.treeLevel);
            }            
        });
    }

    private void SendGetAward(string type, int id)
    {
        LimitActivityProxy limitActivityProxy = AppFacade.Instance.RetrieveProxy(LimitActivityProxy.NAME) as LimitActivityProxy;
        limitActivityProxy.SendGetMoneytreeAward(type, id, res =>
        {
            AppFacade.Instance.SendNotification("VIEW_HALL_MONEY_TREE_TIPS_NUM");
            Debug.Log("领取成功");
            SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>(res.result);
            SendInfo();
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
        });
    }
}
