/*
 * A PureMVC mediator around RoomView. It listens for room-create and room-enter notifications and
 * sends each body to its handler, but only while the view's GameObject is active.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class RoomMediator : Mediator
{
    /// <summary>
    /// "new" hides the base Mediator's NAME, so this mediator is registered and looked up under
    /// "RoomMediator".
    /// </summary>
    public new const string NAME = "RoomMediator";
    public RoomMediator(RoomView view) : base(NAME, view) { }
    private RoomView View
    {
        get { return (RoomView)ViewComponent; }
    }

    #region Mediator
    public override void OnRegister()
    {
        base.OnRegister();
    }
    //注册Proxy关注的消息
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_ROOM_CREATE");
        list.Add("VIEW_ROOM_ENTER");
        return list;
    }
    public override void HandleNotification(INotification noti)
    {
        // Notifications are dropped while the view is inactive; they are not queued for later.
        if (!this.View.gameObject.activeSelf)
        {
            return;
        }
        switch (noti.Name)
        {
            case "VIEW_ROOM_CREATE":
                // The body is cast to the type expected for each notification name, so a body of
                // another type throws here.
                OnRoomCreate((RoomCreateRes)noti.Body);
                break;
            case "VIEW_ROOM_ENTER":
                OnRoomEnter((EnterRes)noti.Body);
                break;
        }
    }
    #endregion

    private void OnRoomCreate(RoomCreateRes res)
    {

    }
    private void OnRoomEnter(EnterRes res)
    {

    }
}
