/*
 * Removes the registered OtherPlayerInfoMediator by name, so its notices stop reaching the profile
 * window.
 */
using UnityEngine;

public class OtherPlayerInfoCommandDestory : SimpleCommand, ICommand
{
	public OtherPlayerInfoCommandDestory() { }
	public override void Execute(INotification noti)
	{
		AppFacade.Instance.RemoveMediator(OtherPlayerInfoMediator.NAME);
	}
}
