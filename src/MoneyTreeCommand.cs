/*
 * Wraps the MoneyTreeView carried as the notification body in a new MoneyTreeMediator and
 * registers it.
 */
using UnityEngine;

public class MoneyTreeCommand : SimpleCommand
{

    public MoneyTreeCommand () { }

    public override void Execute (INotification noti) {
        MoneyTreeView obj = noti.Body as MoneyTreeView;
        AppFacade.Instance.RegisterMediator (new MoneyTreeMediator (obj));
    }
}
