/*
 * Two PureMVC commands bracket the sell view: one registers a new mediator around the
 * BagItemSellView passed as the notification body, the other removes it by name.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class BagItemSellViewCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->BagItemSellViewCommand.Execute()");

        var _view = noti.Body as BagItemSellView;
        AppFacade.Instance.RegisterMediator(new BagItemSellMediator(_view));
    }
}

public class BagItemSellViewRemoveCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->BagItemSellViewRemoveCommand.Execute()");

        // Removal is by name, so this string must equal the name the mediator registers under.
        AppFacade.Instance.RemoveMediator("BagItemSellMediator");
    }
}
