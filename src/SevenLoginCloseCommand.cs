/*
 * Unregisters the mediator named SevenLoginMediator when this command runs, after logging the
 * call.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class SevenLoginCloseCommand : SimpleCommand
{

  public override void Execute(INotification noti)
  {
    Debug.Log("Command----->SevenLoginViewCloseCommand.Execute()");
    AppFacade.Instance.RemoveMediator("SevenLoginMediator");
  }
}
