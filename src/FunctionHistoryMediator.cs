/*
 * Connects the play-history view to table notifications. Opening the panel loads the log from the
 * table's card-statistics manager, each play is forwarded to the view, and round or game results
 * clear it. The view keeps the statistics manager it last loaded, and that reference decides
 * whether a reload is needed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> 出牌历史mediator </summary>
public class FunctionHistoryMediator : Mediator
{
    public new const string NAME = "FunctionHistoryMediator";

    public FunctionHistoryMediator(FunctionHistoryView mainView)
        : base(NAME, mainView)
    {
    }

    private FunctionHistoryView View
    {
        get { return (FunctionHistoryView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_FUNC_HISTORY_INIT");
        list.Add("VIEW_FUNC_PLAY_CARDS");
        list.Add("VIEW_B2TABLE_RESULT_INIT");
        list.Add("VIEW_B2TABLE_ROUND_RESULT_INIT");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        string name = noti.Name;
        switch (name)
        {
            case "VIEW_FUNC_HISTORY_INIT":
                // The init notification is ignored while the view is inactive.
                if (View.isActive() == false) { return; }
                SetInitData();
                break;
            case "VIEW_FUNC_PLAY_CARDS":
                OnPlayCards(noti.Body as PlayerCardsLog);
                break;
            case "VIEW_B2TABLE_RESULT_INIT":
            case "VIEW_B2TABLE_ROUND_RESULT_INIT":
                // Setting CardsStatistics to null makes the next init see a different manager and
                // reload the log instead of only refreshing.
                View.CardsStatistics = null;
                View.Clear();
                break;
            default:
                break;
        }
    }

    private void SetInitData()
    {
        var cardsMgr = View.CardsStatistics;
        var tableMgr = MgrHelper.Table;
        if (tableMgr == null)
        {
            View.InitLog(null);
            return;
        }
        // The full log is loaded only when the table's statistics manager differs from the one
        // already shown; otherwise the view is only refreshed.
        if (tableMgr.GetCardsStatisticsMgr() != cardsMgr)
        {
            View.CardsStatistics = tableMgr.GetCardsStatisticsMgr();
            var log = View.CardsStatistics.GetLog();
            View.InitLog(log);
        }
        View.RRefresh();
    }

    private void OnPlayCards(PlayerCardsLog cardLog)
    {
        // Plays with no log or no card list are not forwarded to the view.
        if (cardLog == null) { return; }
        if (cardLog.Cards == null) { return; }
        View.OnPlayCards(cardLog);
    }

    public bool IsViewActive()
    {
        return View.isActive();
    }

    public void Hide()
    {
        if (View.isActive())
        {
            View.Hide();
        }
    }
}
