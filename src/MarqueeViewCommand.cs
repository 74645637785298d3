/*
 * Registers a MarqueeMediator for the MarqueeView passed as body; MarqueeView.Awake sends this
 * notification.
 */
using UnityEngine;

public class MarqueeViewCommand : SimpleCommand {
	public override void Execute(INotification noti)
	{
		Debug.Log("Command----->MarqueeViewCommand.Execute()");
		MarqueeView viewComponent = noti.Body as MarqueeView;
		AppFacade.Instance.RegisterMediator(new MarqueeMediator(viewComponent));
  	}
}
