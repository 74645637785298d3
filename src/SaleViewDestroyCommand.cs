/*
 * Runs on COMMAND_SALE_DESTORY, which SaleView.Hide sends after its fade, and removes SaleMediator
 * from the facade after logging the call.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class SaleViewDestroyCommand : SimpleCommand
{
    public SaleViewDestroyCommand()
    {
    }

    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->SaleViewDestroyCommand.Execute()");
        AppFacade.Instance.RemoveMediator(SaleMediator.NAME);
    }
}
