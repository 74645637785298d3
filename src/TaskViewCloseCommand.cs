/*
 * When executed, logs a line and removes the mediator registered under the name TaskMediator.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class TaskViewCloseCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        UnityEngine.Debug.Log("Command----->TaskViewCloseCommand.Execute()");
        AppFacade.Instance.RemoveMediator("TaskMediator");
    }
}
