/*
 * Logs, then removes the MarqueeMediator from the facade.
 */
using UnityEngine;

public class MarqueeCloseCommand : SimpleCommand {
	public override void Execute(INotification noti)
	{
		Debug.Log("Command----->MarqueeViewCloseCommand.Execute()");
		AppFacade.Instance.RemoveMediator(MarqueeMediator.NAME);		
  	}
}
