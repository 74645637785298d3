/*
 * Two PureMVC commands bracket the open-box view: one wraps the OpenBoxView from the notification
 * body in a new mediator and registers it, the other removes that mediator by the name
 * OpenBoxMediator.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class OpenBoxViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->OpenBoxViewCommand.Execute()");

        var _view = noti.Body as OpenBoxView;
        AppFacade.Instance.RegisterMediator(new OpenBoxMediator(_view));
    }
}

public class OpenBoxViewCloseCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->OpenBoxViewCloseCommand.Execute()");

        AppFacade.Instance.RemoveMediator("OpenBoxMediator");
    }
}
