/*
 * Wraps the MonthCardView passed as the notification body in a new MonthCardMediator and registers
 * it.
 */
using UnityEngine;

/// <summary>
/// 月卡界面命令。
/// </summary>
public class MonthCardViewCommand : SimpleCommand
{
    public MonthCardViewCommand()
    {
    }

    override public void Execute(INotification noti)
    {
        Debug.Log("Command----->MonthCardViewCommand.Execute()");
        MonthCardView view = noti.Body as MonthCardView;
        AppFacade.Instance.RegisterMediator(new MonthCardMediator(view));
    }
}
