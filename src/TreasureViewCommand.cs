/*
 * Logs the execution, then registers a TreasureMediator around the TreasureView carried in the
 * notification body; a body of another type yields null.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class TreasureViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        UnityEngine.Debug.Log("Command----->TreasureViewCommand.Execute()");
        TreasureView view = noti.Body as TreasureView;
        AppFacade.Instance.RegisterMediator(new TreasureMediator(view));
    }
}
