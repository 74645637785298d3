using UnityEngine;

/// <summary>
/// Creates and registers the role skill mediator for the view passed in as the notification body.
/// </summary>
public class RoleSkillViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->RoleSkillViewCommand.Execute()");

        RoleSkillView view = noti.Body as RoleSkillView;
        AppFacade.Instance.RegisterMediator(new RoleSkillMediator(view));
    }
}
