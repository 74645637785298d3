/*
 * Connects MonthCardView to user and server config data. On a set-data notification, it works out
 * whether a month card is running, how many days it has left and whether today's reward is still
 * unclaimed, then passes these to the view. On a reward notification, it either requests the daily
 * reward or sends the player to the store. MonthCardViewCommand registers it and
 * MonthCardViewCloseCommand removes it.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 月卡界面中介者。
/// </summary>
public class MonthCardMediator : Mediator
{
    public new const string NAME = "MonthCardMediator";
    public MonthCardMediator(MonthCardView mainView) : base(NAME, mainView)
    {
    }


    private MonthCardView View
    {
        get { return (MonthCardView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_MONTH_CARD_SET_DATA");
        list.Add("VIEW_MONTH_CARD_REWARD_MONTH_CARD");
        return list;
    }

    override public void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is not active are dropped, so no widget is
        // touched before it is shown.
        if (!this.View.isActive())
        {
            return;
        }
        string name = noti.Name;
        switch(name)
        {
            case "VIEW_MONTH_CARD_SET_DATA":
                SetData();
                break;
            case "VIEW_MONTH_CARD_REWARD_MONTH_CARD":
                // The body is the view's active flag: true when a card is running, false when it
                // still has to be bought.
                RewardMonthCard((bool)noti.Body);
                break;
            default:
                return;
        }
    }

    private void SetData()
    {
        SetData_MonthCard();
    }

    private void SetData_MonthCard()
    {
        ServCfgProxy proxy_serv_cfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        UserProxy proxy_user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int nowTime = TJTimeMgr.Instance.GetServerTime();

        bool isActive;
        bool isRewardToday;
        int day = 0;
        List<RewardCfgVo> RewardList = proxy_serv_cfg.Cfg.User.Month_card.reward;

        int endDateline = proxy_user.UserInfo.monthCardEndDateline;
        int openDateline = proxy_user.UserInfo.monthCardCollectDateline;
        bool isIn = proxy_user.IsInMonthCard();
        // With no card, the view gets day 0 and the unclaimed flag set, which leaves its button
        // clickable so the player can go to the store.
        if (!isIn)
        {
            isActive = false;
            isRewardToday = true;
            day = 0;
            this.View.SetItem_MonthCard(isActive, isRewardToday, day, RewardList);
        }
        else
        {
            isActive = true;
            // Days left are the calendar days between the card's end time and the current server
            // time.
            day = TimeHelper.GetCalendarDay(endDateline, nowTime);
            isRewardToday = !proxy_user.IsRewardedMonthCardToday();
            this.View.SetItem_MonthCard(isActive, isRewardToday, day, RewardList);
        }
    }


    private void RewardMonthCard(bool bActive)
    {
        // A running card requests today's reward through BoonProxy. Otherwise the store's Purchase
        // tab opens and this popup closes.
        if (bActive)
        {
            BoonProxy proxy = AppFacade.Instance.RetrieveProxy(BoonProxy.NAME) as BoonProxy;
            proxy.SendMonthCardReward();
        }
        else
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase);
            this.View.Hide();
        }
    } 
}
