/*
 * Bridges the month sign-in view and its proxies. It listens for init, send-request and response
 * notifications, and ignores all of them while the view is inactive. Init redraws the view from
 * the sign-in proxy's info and the server sign_in config. A request is forwarded to the proxy, and
 * a response updates the proxy's cached info before redrawing and showing the rewards.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using Hall;

public class MonthSignInMediator : Mediator {

    public new const string NAME = "MonthSignInMediator";

    public MonthSignInMediator(MonthSignInView view) : base(NAME, view)
    {
    }

    MonthSignInView View {
        get {
            return (MonthSignInView)this.ViewComponent;
        }
    }

    public override void OnRegister ()
    {
        base.OnRegister ();
        
    }

    public override IList<string> ListNotificationInterests ()
    {
        IList<string> noties = new List<string> ();
        noties.Add (NotiConst.VIEW_MONTH_SIGN_IN_INIT);
        noties.Add (NotiConst.VIEW_SEND_MONTH_SIGN_REQ);
        noties.Add (NotiConst.VIEW_SEND_MONTH_SIGN_RES);
        return noties;
    }

    public override void HandleNotification (INotification noti)
    {
        // Notifications that arrive while the view is closed are dropped, not queued, so reopening
        // relies on the init notification sent by the view to redraw.
        if (!View.isActive ()) {
            return;
        }
        switch (noti.Name) {
            case NotiConst.VIEW_MONTH_SIGN_IN_INIT:
                SetSignInView();
                break;
            case NotiConst.VIEW_SEND_MONTH_SIGN_REQ:
                SendSignIn();
                break;
            case NotiConst.VIEW_SEND_MONTH_SIGN_RES:
                OnSignIn (noti.Body as SignInSignInResult);
                break;
        }
    }

    private void SendSignIn ()
    {
        var proxy = AppFacade.Instance.RetrieveProxy (SignInProxy.NAME) as SignInProxy;
        proxy.SendMonthSignIn();
    }

    /// <summary>
    /// Updates the cached info locally instead of refetching it: it marks the player signed, adds
    /// one to the consecutive count and records result.day. For example, a count of 4 becomes 5 and
    /// the day joins signedDays. Each handled response increments the count again, so one server
    /// response must reach this method only once.
    /// </summary>
    private void OnSignIn(SignInSignInResult result)
    {
        var proxy = AppFacade.Instance.RetrieveProxy(SignInProxy.NAME) as SignInProxy;
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        proxy.Info.signed = true;
        proxy.Info.signedConsecutiveDay++;
        proxy.Info.signedDays.Add(result.day);
        View.SetSignInView(proxy.Info, servCfgProxy.Cfg.sign_in);
        UIMgr.Instance.Show<ObtainItemView>(result.reward);
    }

    public void SetSignInView()
    {
        var proxy = AppFacade.Instance.RetrieveProxy(SignInProxy.NAME) as SignInProxy;
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        View.SetSignInView(proxy.Info, servCfgProxy.Cfg.sign_in);
    }

}
