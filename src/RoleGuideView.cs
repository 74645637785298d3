/*
 * Guide popup that points the player to the role screen. The buy button hides the popup and opens
 * RoleView. Closing instead clears GuideMgr's TmpGuideRoleId and asks the hall to check its view
 * queue.
 */
using TMPro;
using UnityEngine.UI;

public class RoleGuideView : UIView
{
  
    public RoleGuideView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName          = "UI_RoleGuidance";
        UIPath          = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);

        BindWidgets();
    }

    private void BindWidgets()
    {
        TButton btnBuy          = GoHelper.Get<TButton>(transform, "btn_buy");
        btnBuy.onClick.AddListener(() =>
            {
                Hide();
                SingletonMonoBehaviour<UIMgr>.Instance.Show<RoleView>();
            }
         );

        TButton btnClose        = GoHelper.Get<TButton>(transform, "btn_close");
        // Earlier close handlers are cleared first so only this close action runs.
        btnClose.onClick?.RemoveAllListeners();
        btnClose.onClick.AddListener(() =>
            {
                Hide();
                GuideMgr.Instance.TmpGuideRoleId                    = 0;
                AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");
            }
        );

    }


    public override void Active()
    {
        base.Active();

    }

    public override void Refresh()
    {
        base.Refresh();

    }

    public override void Hide()
    {
        base.Hide();
    }
}
