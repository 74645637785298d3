/*
 * Mediator for the plain bankruptcy popup; it reacts only to view_bankruptcy_init, which
 * BankruptcyView.Active sends, and only while the view is active.
 */
using System.Collections.Generic;

public class BankruptcyMediator : Mediator
{
	public new const string NAME = "BankruptcyMediator";

	public BankruptcyMediator(BankruptcyView mainView)
		: base(NAME, mainView)
	{
	}

	private BankruptcyView View
	{
		get { return (BankruptcyView)ViewComponent; }
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = new List<string>();

		// This lowercase name must match exactly the string BankruptcyView.Active sends.
		list.Add("view_bankruptcy_init");

		return list;
	}

	public override void HandleNotification(INotification noti)
	{
		if (!View.isActive())
		{
			return;
		}

		switch (noti.Name)
		{
			case "view_bankruptcy_init":
				SetInitData();
				break;

			default:
				break;
		}
	}

	#region UI Method
	private void SetInitData()
	{
		
	}
	
	#endregion
}
