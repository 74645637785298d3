using PureMVC.Patterns;
using PureMVC.Interfaces;

public class CupTableCommand : SimpleCommand, ICommand
{
    public CupTableCommand()
    {
    }

    /// <summary>
    /// The body must be a CupTableView; any other body registers the mediator with a null view.
    /// The cup table's proxy is registered with it.
    /// </summary>
    public override void Execute(INotification noti)
    {
        var mainView = noti.Body as CupTableView;
        AppFacade.Instance.RegisterMediator(new CupTableMediator(mainView));
        AppFacade.Instance.RegisterProxy(new CupTableProxy());
    }
}
