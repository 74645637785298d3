/*
 * Handles a notification by removing the mediator named StoreActivityediator from the facade.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 关闭活动/周返还界面
/// </summary>
public class StoreActivityViewCloseCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        AppFacade.Instance.RemoveMediator("StoreActivityediator");
    }
}
