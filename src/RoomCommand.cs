/*
 * Runs on the "COMMAND_ROOM" notification, takes the RoomView sent as the notification body, and
 * registers a RoomMediator around it.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// 处理房间AddMediator和数据
/// </summary>
public class RoomCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->RoomCommand.Execute()");
        RoomView view = noti.Body as RoomView;
        AppFacade.Instance.RegisterMediator(new RoomMediator(view));
    }
}
