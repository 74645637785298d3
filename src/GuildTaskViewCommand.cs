/*
 * PureMVC commands for the guild task screen. One registers a GuildTaskMediator around the
 * GuildTaskView carried in the body of the notification sent from its Awake. The other removes the
 * mediator registered as "TaskMediator".
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// TaskViewCommand
/// </summary>	
public class GuildTaskViewCommand : SimpleCommand
{
    public GuildTaskViewCommand() { }

    public override void Execute(INotification noti )
    {
        Debug.Log("Command----->GuildTaskViewCommand.Execute()");

        GuildTaskView view = noti.Body as GuildTaskView;
        AppFacade.Instance.RegisterMediator(new GuildTaskMediator(view));
    }
}

/// <summary>
/// TaskViewCloseCommand
/// </summary>	
public class GuildTaskViewCloseCommand : SimpleCommand
{
    public GuildTaskViewCloseCommand() { }

    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->GuildTaskViewCloseCommand.Execute()");
        AppFacade.Instance.RemoveMediator("TaskMediator");
    }
}
