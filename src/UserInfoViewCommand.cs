/*
 * On execution, wraps the UserInfoView from the notification body in a newly registered
 * UserInfoMediator.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserInfoViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        UserInfoView m_view = noti.Body as UserInfoView;

        AppFacade.Instance.RegisterMediator(new UserInfoMediator(m_view));
    }
}
