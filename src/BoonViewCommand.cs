
/// <summary>
/// Registers a BoonMediator wrapping the BoonView carried in the notification body.
/// </summary>
public class BoonViewCommand : SimpleCommand {
    public override void Execute(INotification noti) {
        BoonView view = noti.Body as BoonView;
        AppFacade.Instance.RegisterMediator(new BoonMediator(view));
    }
}
