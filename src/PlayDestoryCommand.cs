/// <summary>
/// Removes the mediator registered under the name PlayMediator.
/// </summary>
public class PlayDestoryCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        AppFacade.Instance.RemoveMediator("PlayMediator");
    }
}
