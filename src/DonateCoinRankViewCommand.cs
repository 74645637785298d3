/*
 * Attaches a DonateCoinRankMediator to the DonateCoinRankView carried in the notification body.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class DonateCoinRankViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        DonateCoinRankView view = noti.Body as DonateCoinRankView;
        AppFacade.Instance.RegisterMediator(new DonateCoinRankMediator(view));
    }
}
