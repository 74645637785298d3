/*
 * Runs when the notification body is a ModifyUserInfoView, registering a ModifyUserInfoMediator
 * that wraps that view.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ModfiyUserInfoCViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        ModifyUserInfoView m_view = noti.Body as ModifyUserInfoView;

        AppFacade.Instance.RegisterMediator(new ModifyUserInfoMediator(m_view));
    }
}
