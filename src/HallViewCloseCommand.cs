/*
 * Command that removes the hall mediator, looking it up by its registered name.
 */
using System.Net.Sockets;
using UnityEngine;

    public class HallViewCloseCommand : SimpleCommand
    {
        public override void Execute(INotification noti)
        {
            AppFacade.Instance.RemoveMediator("HallMediator");
        }
    }
