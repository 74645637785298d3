/*
 * Month sign-in window. The constructor registers the sign-in command, Awake announces the view
 * through that command and prepares the SignInView component, and Active pops the panel up and
 * asks for data with the init notification. SetSignInView hands the info and config to SignInView
 * and then runs its setup steps in order. Hide fades out first, then asks the hall to check its
 * view queue.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Hall;

public class MonthSignInView : UIView {
    public SignInView m_signInView;

    public MonthSignInView() : base (UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Sign";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_MONTH_SIGN_IN, typeof(MonthSignInViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake (go);
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_MONTH_SIGN_IN, this);
        var tran = GoHelper.Get<Transform>(transform, "node_sign");
        // Reuses a SignInView already on node_sign and adds one only when it is absent, so Awake
        // never leaves two components on the node.
        m_signInView = tran.GetComponent<SignInView>();
        if (m_signInView == null)
        {
            m_signInView = GoHelper.Add<SignInView>(tran);
        }
        m_signInView.Initwidget();
    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, transform.Find("node_sign"));
        AppFacade.Instance.SendNotification(NotiConst.VIEW_MONTH_SIGN_IN_INIT);
    }

    public override void Refresh()
    {
        base.Refresh();
    }
    
    public override void Hide()
    {
        PopupHelper.Fade(this, transform.Find("node_sign"), () =>
        {
            AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_CHECK_VIEW_QUEUE);
            base.Hide();
        });
    }
    
    /// <summary>
    /// Info and config are assigned ahead of the setup calls, and the month and reward data are set
    /// up before the progress and state steps.
    /// </summary>
    public void SetSignInView(SignInInfoResult info, SignInServCfg cfg)
    {
        m_signInView.SignInInfo = info;
        m_signInView.SignInCfg = cfg;
        m_signInView.InitMonth();
        m_signInView.InitRewardData();
        m_signInView.ProgressBar();
        m_signInView.ProgressReward();
        m_signInView.SignState();
    }
    
}

[System.Serializable]
public class SignInInfoReq {
    
}

[System.Serializable]
public class SignInCfgCompleteRewardVo {

}
