/*
 * Unregisters the month-card mediator when the close command runs.
 */
using UnityEngine;

/// <summary>
/// 月卡界面关闭命令。
/// </summary>
public class MonthCardViewCloseCommand : SimpleCommand
{
    public MonthCardViewCloseCommand()
    {
    }

    override public void Execute(INotification noti)
    {
        Debug.Log("Command----->MonthCardViewCloseCommand.Execute()");
        AppFacade.Instance.RemoveMediator(MonthCardMediator.NAME);
    }
}
