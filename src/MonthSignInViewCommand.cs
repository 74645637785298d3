/*
 * Takes the MonthSignInView from the notification body and registers a new MonthSignInMediator for
 * it.
 */
using UnityEngine;

public class MonthSignInViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {

        MonthSignInView view = noti.Body as MonthSignInView;
        AppFacade.Instance.RegisterMediator(new MonthSignInMediator(view));
    }
}
