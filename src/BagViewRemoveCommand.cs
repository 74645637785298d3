/*
 * PureMVC command that unregisters the bag mediator by its exact name string.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class BagViewRemoveCommand : SimpleCommand, ICommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->BagViewRemoveCommand.Execute()");

        AppFacade.Instance.RemoveMediator("BagMediator");
    }
}
