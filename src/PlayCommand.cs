/// <summary>
/// Registers a PlayMediator wrapping the PlayView carried as the notification body.
/// </summary>
public class PlayCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        PlayView playView = noti.Body as PlayView;
        AppFacade.Instance.RegisterMediator(new PlayMediator(playView));
    }
}
