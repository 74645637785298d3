/*
 * Registers a ChangeTitleMediator around the ChangeTitleView carried as the notification body
 * whenever this command executes.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChangeTitleViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        ChangeTitleView m_view = noti.Body as ChangeTitleView;

        AppFacade.Instance.RegisterMediator(new ChangeTitleMediator(m_view));
    }
}
