/*
 * Connects FunctionRecordView to table notifications. On record init it loads the remaining cards
 * from the table's statistics manager, on each play it hides the played cards, and on round result
 * init it clears the stored manager and every marker. SetInitData reloads only when the table's
 * manager differs from the one the view holds, so ClearData makes the next init reload.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Game;

public class FunctionRecordMediator : Mediator, IMediator
{

    //MVC
	#region MVC
	public new const string NAME = "FunctionRecordMediator";
    public FunctionRecordMediator( FunctionRecordView mainView ) : base( NAME, mainView ) { }

    FunctionRecordView View { get { return (FunctionRecordView)ViewComponent; } }
	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> NotiList = new List<string>();

		NotiList.Add(NotiConst.VIEW_FUNC_RECORD_INIT);
		NotiList.Add(NotiConst.VIEW_FUNC_PLAY_CARDS);
        NotiList.Add(NotiConst.VIEW_B2TABLE_ROUND_RESULT_INIT);
        NotiList.Add(NotiConst.VIEW_B2TABLE_RESULT_INIT);
 
		return NotiList;
	}
	
	public override void HandleNotification(INotification noti)
	{
		switch (noti.Name)
		{
			case NotiConst.VIEW_FUNC_RECORD_INIT:
                // Init is dropped while the view is inactive; the view's Active sends it again.
                if(!this.View.isActive())
                {
                    return;
                }
				this.SetInitData();
				break;
			case NotiConst.VIEW_FUNC_PLAY_CARDS:
				this.OnPlayCards(noti.Body as PlayerCardsLog);
				break;
            // Received but ignored.
            case NotiConst.VIEW_B2TABLE_RESULT_INIT:
                break;
            case NotiConst.VIEW_B2TABLE_ROUND_RESULT_INIT:
                ClearData();
                this.View.Clear();
                break;
		}
	}

	#endregion

    private void SetInitData()
    {
        var cManager = this.View.CardsStatistics;
        var bttMgr = MgrHelper.Table;
        
        if(bttMgr == null)
        {
            
            // With no table, InitCard(null) sets every rank row from a null list.
            this.View.InitCard(null);
            return;
        }
        // Reference comparison: if the view already holds the table's current manager, the grid is
        // left as is and not redrawn.
        if(bttMgr.GetCardsStatisticsMgr() != cManager)
        {
            this.View.CardsStatistics = bttMgr.GetCardsStatisticsMgr();
            var initLog = new List<CardVo>();
            var cards = this.View.CardsStatistics.GetLeftCards(initLog);
            this.View.InitCard(cards);
        }

    }

    public bool IsViewActive()
    {
        return this.View.isActive();
    }
    private void OnPlayCards(PlayerCardsLog cardLog)
    {
        if (cardLog == null)
            return;
        // Plays without a card list leave the record unchanged, and PlayCard is never given null.
        if(cardLog.Cards == null)
        {
            return;
        }
        this.View.PlayCard(cardLog.Cards);
       
    }

    public void ClearData()
    {
        this.View.CardsStatistics = null;
    }
}
