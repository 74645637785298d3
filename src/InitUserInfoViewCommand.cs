/*
 * When executed, casts the notification body to InitUserInfoView and registers a new
 * InitUserInfoMediator that wraps that view.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 初始化 命令
/// </summary>
public class InitUserInfoViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        InitUserInfoView m_view = noti.Body as InitUserInfoView;

        AppFacade.Instance.RegisterMediator(new InitUserInfoMediator(m_view));
    }
}
