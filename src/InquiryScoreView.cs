/*
 * Popup asking the player whether to rate the app. Showing it stores the current server time as
 * the user's reject-score timestamp. Declining overwrites that value with -1, asks the hall to
 * check its view queue and closes the popup. Liking opens ScoreView with the server rate config
 * and closes the popup. Opening and closing both animate the node_content child through
 * PopupHelper.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hall;

public class InquiryScoreView : UIView
{
    public InquiryScoreView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_ScoreInquiry";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Button decline = GoHelper.Get <Button>(transform, "btn_refuse");
        decline.onClick.AddListener(()=>
        {
            UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // -1 replaces the timestamp that Active stored, so a decline leaves a different mark
            // than a popup that was only shown.
            SettingUtil.SetRejectScoreTimestamp(user.UserInfo.uid, -1);
            AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_CHECK_VIEW_QUEUE);
            Hide();
        });
        Button dolike = GoHelper.Get <Button>(transform, "btn_like");
        dolike.onClick.AddListener(()=>
        {
            ServCfgProxy proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            ScoreViewData data = new ScoreViewData();
            // ScoreView receives the server config's rate value with type Score, and this popup
            // hides right after.
            data.data = proxy.Cfg.rate;
            data.type = enScoreViewType.Score;
            SingletonMonoBehaviour<UIMgr>.Instance.Show<ScoreView>(data, false);
            Hide();
        });

    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, transform.Find("node_content"));

        UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // Recorded each time the popup is displayed, before the player chooses anything.
        SettingUtil.SetRejectScoreTimestamp(user.UserInfo.uid, TJTimeMgr.Instance.GetServerTime());
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        PopupHelper.Fade(this, transform.Find("node_content"), () =>
        {
            // The view is hidden only once the fade completes.
            base.Hide();
        });
    }
}
