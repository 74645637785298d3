/*
 * Runs when a DailyBuffView sends itself as the notification body, and registers a new
 * DailyBuffMediator wrapping that view.
 */
using UnityEngine;

public class DailyBuffCommand : SimpleCommand, ICommand
{
    public DailyBuffCommand()
        : base()
    {
        // Do nothing
    }
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->DailyBuffCommand.Execute()");
        DailyBuffView view = noti.Body as DailyBuffView;
        AppFacade.Instance.RegisterMediator(new DailyBuffMediator(view));
    }

}
