/*
 * WaitingContent describes one wait: the text to show, the action names that end the wait, the
 * callback run when one arrives, and timeout settings. WaitingView shows that text and wires
 * itself to the notification system. Its constructor registers the open and close waiting
 * commands, and Awake then sends "command_waiting" with itself so that WaitingViewCommand
 * registers a WaitingMediator for this view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaitingContent
{
    public WaitingContent()
    {
        // ListenList starts as an empty list, so OnRecv in the mediator can loop over it even when
        // no actions were added.
        ListenList = new List<string>();
    }

    public string Desc
    {
        get;
        set;
    }

    public List<string> ListenList
    {
        get;
        set;
    }
    public WaitingViewCallBack CallBack
    {
        get;
        set;
    }

    public int TimeOut
    {
        get;
        set;
    }
    public WaitingViewCallBack TimeOutCallBack
    {
        get;
        set;
    }
}

/// <summary>
/// 监听多个消息,走网络的流程等待界面
/// </summary>
public class WaitingView : UIView
{
    public WaitingView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_Waiting";
        UIPath = PathUtil.GetUIPath(UIName);
        // Both commands are registered at construction, so the "command_waiting" sent in Awake
        // already has a handler.
        AppFacade.Instance.RegisterCommand("command_waiting", typeof(WaitingViewCommand));
        AppFacade.Instance.RegisterCommand("command_close_waiting", typeof(WaitingViewCloseCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // Passes this view as the body; WaitingViewCommand casts it back to WaitingView to build
        // the mediator.
        AppFacade.Instance.SendNotification("command_waiting", this);
    }

    public override void Active()
    {
        base.Active();
        WaitingContent content = Data as WaitingContent;
        // Without a WaitingContent the text is left as it was and only a log is written.
        if (content == null)
        {
            Debug.Log("WaitingView Error, content is null");
            return;
        }
        ShowDesc(content.Desc);
    }

    public void ShowDesc(string desc)
    {
        Text text = GoHelper.Get<Text>(transform, "txt_content");
        UIHelper.SetText(text, desc);
    }

    /// <summary>
    /// Returns null whenever Data is not a WaitingContent; WaitingMediator reads it on every
    /// matching notification.
    /// </summary>
    public WaitingContent Content
    {
        get
        {
            return Data as WaitingContent;
        }
    }
    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnkeyDownBack()
    {
        //无反应
        //1.断线监控
        //2.网络数据等待阻塞
    }
}
