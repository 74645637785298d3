/// <summary>
/// Unregisters the mediator registered under the name "ChatMediator".
/// </summary>
public class ChatViewDestoryCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        AppFacade.Instance.RemoveMediator("ChatMediator");
    }
}
