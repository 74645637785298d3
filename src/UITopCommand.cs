/*
 * Registers a UITopMediator for the UITopView carried in the notice body; UITopView sends this
 * notice from Awake.
 */
using UnityEngine;

/// <summary>
/// 注册UI弹出窗口
/// </summary>
public class UITopCommand : SimpleCommand, ICommand
{
    public UITopCommand()
    {
    }
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->UITopCommand.Execute()");

        UITopView view = noti.Body as UITopView;
      AppFacade.Instance.RegisterMediator(new UITopMediator(view));
    }
}
