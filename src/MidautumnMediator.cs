/*
 * Connects MidautumnView to the facade. The only notification it listens for,
 * VIEW_MIDAUTUMN_SHOW_VIEW, makes the view call ShowInfo, and that notification is ignored
 * whenever the view is not active.
 */
using System.Collections.Generic;
using UnityEngine;
using Hall;

public class MidautumnMediator : Mediator
{
	public new const string NAME = "MidautumnMediator";

	public MidautumnMediator( MidautumnView view) : base(NAME, view) {}

	private MidautumnView View
	{
		get { return (MidautumnView) ViewComponent; }
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> notiDatas = new List<string>();
		notiDatas.Add(NotiConst.VIEW_MIDAUTUMN_SHOW_VIEW);
		return notiDatas;
	}

	public override void HandleNotification(INotification noti)
	{
		if (View.isActive() == false)
			return;
        
		// 监听
		switch(noti.Name) 
		{
			case NotiConst.VIEW_MIDAUTUMN_SHOW_VIEW:
				View.ShowInfo();
				break;
			
			default:
				break;
		}
	}
}
