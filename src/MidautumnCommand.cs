/*
 * Handles a notification whose body is a MidautumnView by registering a MidautumnMediator that
 * wraps it, logging the call first.
 */
using UnityEngine;

//中秋节砸蛋
public class MidautumnCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->MidautumnViewCommand.Execute()");
        MidautumnView viewComponent = noti.Body as MidautumnView;
        AppFacade.Instance.RegisterMediator(new MidautumnMediator(viewComponent));
    }
}
