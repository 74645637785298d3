/*
 * Registers an InviteFriendMediator for the InviteFriendView passed as the notification body.
 * InviteFriendView.Awake sends this command.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendViewCommand : SimpleCommand {

	public override void Execute(INotification noti) {
		Debug.Log("Command----->InviteFriendViewCommand.Execute()");
        var mainView = noti.Body as InviteFriendView;
		AppFacade.Instance.RegisterMediator(new InviteFriendMediator(mainView));
    }
}
