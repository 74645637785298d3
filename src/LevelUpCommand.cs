/*
 * Wraps the LevelUpView sent as the notification body in a new LevelUpMediator and registers that
 * mediator with the facade.
 */
#region using

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

#endregion

public class LevelUpCommand : SimpleCommand, ICommand
{
    public LevelUpCommand()
        : base()
    {
    }

    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->LevelUpCommand.Execute()");


        LevelUpView view = noti.Body as LevelUpView;
        AppFacade.Instance.RegisterMediator(new LevelUpMediator(view));
    }
}
