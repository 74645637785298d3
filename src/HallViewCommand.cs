/*
 * Command that registers the rank proxy, then a hall mediator wrapping the HallView sent as the
 * notification body.
 */
using System.Net.Sockets;
using UnityEngine;

public class HallViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        AppFacade.Instance.RegisterProxy(new RankProxy());

        var obj = noti.Body as HallView;
        AppFacade.Instance.RegisterMediator(new HallMediator(obj));
    }
}
