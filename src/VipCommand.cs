/*
 * Two PureMVC commands open and close the VIP view's mediator. One registers a new VipMediator
 * around the view, and the other removes it by name.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// 功能：Vip系统界面 - 创建.
/// </summary>
public class VipViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->VipViewCommand.Execute()");
        // VipView sends itself as the "view_vip" body, so this cast yields that view.
        var view = noti.Body as VipView;
        AppFacade.Instance.RegisterMediator(new VipMediator(view));
    }
}
/// <summary>
/// 功能：Vip系统界面 - 关闭.
/// </summary>
public class VipViewCloseCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->VipViewCloseCommand.Execute()");
        AppFacade.Instance.RemoveMediator(VipMediator.NAME);
    }
}
