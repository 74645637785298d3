/// <summary>
/// Registers a FriendReqMediator for the FriendReqView carried in the notification body.
/// </summary>
public class FriendReqViewCommand : SimpleCommand
{
	public override void Execute (INotification noti)
	{
		FriendReqView view = noti.Body as FriendReqView;
		AppFacade.Instance.RegisterMediator (new FriendReqMediator (view));
	}
}
