using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

//Registers the mediator of the seven-day login view
public class SevenLoginCommand : SimpleCommand
{
  /// <summary>
  /// Called when the command is call and do something;
  /// </summary>
  /// <param name="noti"></param>
  public override void Execute(INotification noti)
  {
    Debug.Log("Command----->SevenLoginViewCommand.Execute()");
    SevenLoginView view = noti.Body as SevenLoginView;
    // The body must be a SevenLoginView; otherwise the mediator is created with a null view.
    AppFacade.Instance.RegisterMediator(new SevenLoginMediator(view));


  }


}
