/*
 * Rating popup with a ScoreViewData holding a view type and an untyped payload. Declining only
 * closes the popup. Liking sets the do-score setting, opens the app store page for
 * AppConst.PackageName, closes the popup and sends a Score event log through UserProxy. Each close
 * waits for the fade, then asks the hall to check its view queue before the base hide runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hall;

public class ScoreViewData
{
    public enScoreViewType type { get; set; }
    public object data { get; set; }
}

public class ScoreView : UIView
{
    private Transform m_itemGem;
    private Transform m_itemCoin;
    private List<Transform> m_items = new List<Transform>();

    public ScoreView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Score";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_itemCoin = GoHelper.Get <Transform>(transform, "img_bg_icon");
        m_itemGem = GoHelper.Get <Transform>(transform, "img_bg_gem");
        
        Button decline = GoHelper.Get <Button>(transform, "btn_refuse");
        decline.onClick.AddListener(()=>
        {
            Hide();
        });
        Button dolike = GoHelper.Get <Button>(transform, "btn_like");
        dolike.onClick.AddListener(()=>
        {
            // The score flag is saved before the store page is opened.
            SettingUtil.SetDoScore(true);
            ElvoBexBridgingMgr.Instance.OpenAppStore(AppConst.PackageName);
            Hide();
            UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
			user.SendEventLog(enScoreViewType.Score);
        });

    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, transform.Find("node_content"));
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        PopupHelper.Fade(this, transform.Find("node_content"), () =>
        {
            // Sent inside the fade callback and before base.Hide, so the hall check happens only
            // after the popup has faded.
            AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_CHECK_VIEW_QUEUE);
            base.Hide();
        });
    }

    private void InitView(List<RewardCfgVo> rewards)
    {
    }

}
