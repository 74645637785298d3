/*
 * Creates and registers a DonateCoinOperatorMediator for the DonateCoinOperatorView carried as the
 * notification body.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class DonateCoinOperatorViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        DonateCoinOperatorView view = noti.Body as DonateCoinOperatorView;
        AppFacade.Instance.RegisterMediator(new DonateCoinOperatorMediator(view));
    }
}
