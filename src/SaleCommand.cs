/*
 * Runs on COMMAND_SALE, whose body is the SaleView, and registers a new SaleMediator wrapping that
 * view with the facade.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SaleCommand : SimpleCommand
{
    public SaleCommand()
    {
    }

    public override void Execute(INotification noti)
    {
        SaleView view = noti.Body as SaleView;
        AppFacade.Instance.RegisterMediator(new SaleMediator(view));
    }
}
