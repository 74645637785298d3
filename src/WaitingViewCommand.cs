/*
 * Registers a new WaitingMediator for the WaitingView carried in the notification body, which
 * WaitingView.Awake sends with "command_waiting".
 */
using UnityEngine;

public class WaitingViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->WaitingViewCommand.Execute()");
        WaitingView mainView = noti.Body as WaitingView;
        AppFacade.Instance.RegisterMediator(new WaitingMediator(mainView));
    }
}
