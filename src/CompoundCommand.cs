/*
 * Registers a new CompoundMediator wrapping the CompoundView carried in the notification body.
 */
using UnityEngine;

public class CompoundCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        CompoundView compoundView = noti.Body as CompoundView;
        AppFacade.Instance.RegisterMediator(new CompoundMediator(compoundView));
    }
}
