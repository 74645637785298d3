public class SocialViewCommand : SimpleCommand
{
	public override void Execute (INotification noti)
	{
		// A body of another type gives null here, and that null view is passed on.
		SocialView view = noti.Body as SocialView;
		AppFacade.Instance.RegisterMediator (new SocialMediator (view));
	}
}
