/*
 * Takes the SkillView from the notification body and registers a new SkillMediator around it, so
 * the view starts receiving skill notifications.
 */
using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SkillViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->SkillViewCommand.Execute()");

        SkillView view = noti.Body as SkillView;
        AppFacade.Instance.RegisterMediator(new SkillMediator(view));
    }
}
