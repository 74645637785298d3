/// <summary>
/// Registers a FriendAddMediator for the FriendAddView carried in the notification body.
/// </summary>
public class FriendAddViewCommand : SimpleCommand
{
	public override void Execute (INotification noti)
	{
		FriendAddView view = noti.Body as FriendAddView;
		AppFacade.Instance.RegisterMediator (new FriendAddMediator (view));
	}
}
