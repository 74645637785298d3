//协议命令
public class ChatViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        ChatView chatView = noti.Body as ChatView;
        // Registers a new ChatMediator that wraps the view sent as the notification body.
        AppFacade.Instance.RegisterMediator(new ChatMediator(chatView));
    }
}
