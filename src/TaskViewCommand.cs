/*
 * Registers a TaskMediator around the TaskView carried in the notification body; a body of another
 * type gives the mediator null.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class TaskViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        UnityEngine.Debug.Log("Command----->TaskViewCommand.Execute()");
        TaskView view = noti.Body as TaskView;
        AppFacade.Instance.RegisterMediator(new TaskMediator(view));
    }
}
