/*
 * Registers a WorkMediator around the WorkView carried in the notification body.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class WorkViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->WorkViewCommand.Execute()");
        var view = noti.Body as WorkView;
        AppFacade.Instance.RegisterMediator(new WorkMediator(view));
    }
}
