using Hall;

/// <summary>
/// Registers the mediator of the MailView that sends NotiConst.COMMAND_MAIL with itself as body.
/// </summary>
public class MailViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        MailView view = noti.Body as MailView;
        AppFacade.Instance.RegisterMediator(new MailMediator(view));
    }
}
