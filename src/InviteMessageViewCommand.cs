/*
 * Registers an InviteMessageMediator for the InviteMessageView passed as the notification body.
 * InviteMessageView.Awake sends this command.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;

public class InviteMessageViewCommand : SimpleCommand {

	public override void Execute(INotification noti) {
		Debug.Log("Command----->InviteMessageViewCommand.Execute()");
        var mainView = noti.Body as InviteMessageView;
		AppFacade.Instance.RegisterMediator(new InviteMessageMediator(mainView));
    }
}
