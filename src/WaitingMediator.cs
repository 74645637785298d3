/*
 * Mediator for WaitingView that reacts to two notifications while the view is active. A
 * "view_waiting_noti" whose body is an action name is matched against the current WaitingContent's
 * ListenList; on a match the view hides and the content's callback runs. SOCKET_CONNECT_FAILED
 * replaces the text with a cannot-connect message and hides the view after 2.5 seconds without
 * running the callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WaitingMediator : Mediator, IMediator
{
    public new const string NAME = "WaitingMediator";

    public WaitingMediator(WaitingView mainView) : base(NAME, mainView)
    {
    }

    private WaitingView View
    {
        get { return (WaitingView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("view_waiting_noti");
        list.Add("SOCKET_CONNECT_FAILED");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued.
        if (!View.isActive())   //dirty hack 屏蔽UI切换时的推送
        {
            return;
        }
        switch (noti.Name)
        {
            case "view_waiting_noti":
                OnRecv(noti.Body as string);
                break;
            case "SOCKET_CONNECT_FAILED":
                OnConnectFailed();
                break;
            default:
                break;
        }
    }

    private void OnRecv(string action)
    {
        var content = View.Content;
        List<string> list = content.ListenList;
        // Only the first matching entry counts; the view is hidden before CallBack runs, so the
        // callback sees the view already closed.
        foreach (var item in list)
        {
            if (item == action)
            {
                Debug.LogFormat("OnRecv action = {0}", action);
                View.Hide();
                content.CallBack();
                break;
            }
        }
    }

    private void OnConnectFailed()
    {
        var msg = I18nCfg.GetI18nWithLang("txt_server_cannot_connect");
        View.ShowDesc(msg);
        // The 2.5-second delay keeps the failure text readable before the view closes.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(2.5f);
        seq.OnComplete(()=> {
            View.Hide();
        });
    }
}
