/*
 * Runs when its notification fires: takes the CupView from the notification body and registers a
 * CupMediator that wraps it.
 */
using UnityEngine;




/**logic**/
public class CupCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->CupCommand.Execute()");
        CupView view = noti.Body as CupView;

        AppFacade.Instance.RegisterMediator(new CupMediator(view));
    }
}
