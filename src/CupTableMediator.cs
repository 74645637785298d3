/*
 * Mediator registered under the fixed name CupTableMediator around a CupTableView. Its interest
 * list is empty, so PureMVC routes no notifications to it, and HandleNotification only returns
 * early when the view is inactive.
 */
using UnityEngine;
using System.Collections.Generic;

using PureMVC.Patterns;
using PureMVC.Interfaces;

public class CupTableMediator : Mediator, IMediator
{
    new public const string NAME = "CupTableMediator";

    public CupTableMediator(CupTableView mainView) : base(NAME, mainView)
    {
    }

    private CupTableView View
    {
        get
        {
            // This is a direct cast, so it throws InvalidCastException if the view component is
            // some other type, and yields null if no view was given.
            return (CupTableView)ViewComponent;
        }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notiInterests = new List<string>();
        return notiInterests;
    }

    public override void HandleNotification(INotification noti)
    {
        if (!View.isActive())
            return;
    }
}
