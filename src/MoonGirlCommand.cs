/// <summary>
/// Registers a MoonGirlMediator for the MoonGirlView sent as the notification body.
/// </summary>
public class MoonGirlCommand : SimpleCommand
{
    public MoonGirlCommand()
    {
    }

    override public void Execute(INotification noti)
    {
        MoonGirlView view = noti.Body as MoonGirlView;
        AppFacade.Instance.RegisterMediator(new MoonGirlMediator(view));
    }
}
