/*
 * Mediator for StoreActivityView that subscribes only to "view_store_activity_init" and reacts to
 * it, while the view is active, by looking up the store and user proxies.
 */
using System.Collections.Generic;

public class StoreActivityediator : Mediator, IMediator
{
    public const string NAME = "StoreActivityediator";

    public StoreActivityediator(StoreActivityView mainView) : base(NAME, mainView)
    {
    }

    private StoreActivityView View
    {
        get
        { return (StoreActivityView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("view_store_activity_init");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued.
        if (!View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case "view_store_activity_init":
                InitView();
                break;
        }
    }

    private void InitView()
    {
        var storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (storeProxy != null && userProxy != null)
        {
        }
    }
}
