/*
 * Connects the marquee view to the facade under the name MarqueeMediator. IsActive lets
 * MarqueeProxy decide whether the view must be shown again. Notifications are dropped while the
 * view is inactive, and VIEW_MAIL_UPDATE_LIST is the only one listened for.
 */
using System.Collections.Generic;
using UnityEngine;
using Hall;

//桥接器

public class MarqueeMediator : Mediator {
	public new const string NAME = "MarqueeMediator";

	public MarqueeMediator( MarqueeView view) : base(NAME, view) {}

	private MarqueeView View
	{
		get { return (MarqueeView) ViewComponent; }
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public bool IsActive()
	{
		return View.isActive();
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> notiDatas = new List<string>();

		notiDatas.Add(NotiConst.VIEW_MAIL_UPDATE_LIST);
		return notiDatas;
	} 

	public override void HandleNotification(INotification noti)
	{
		if (View.isActive() == false)
		{
			return;
		}
        
		// 监听
       	switch(noti.Name) 
        {
        	case NotiConst.VIEW_MAIL_UPDATE_LIST:
                break;

        }
     
        
	}
}
