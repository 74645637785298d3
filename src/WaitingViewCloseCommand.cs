/*
 * Removes the WaitingMediator from the facade by name, so it stops receiving waiting
 * notifications.
 */
using UnityEngine;

public class WaitingViewCloseCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->WaitingViewCloseCommand.Execute()");
        AppFacade.Instance.RemoveMediator(WaitingMediator.NAME);       
    }
}
