/*
 * Two-page guide to the treasure feature. Every Active resets it to the first page. The first
 * page's button switches to the second page, and the second page's button hides the guide and
 * opens TreasureView. Closing hides the guide and asks the hall to check its view queue.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class TreasureGuideView : UIView
{
    Transform m_pan1;
    Transform m_pan2;
    public TreasureGuideView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName          = "UI_TreasureGuide";
        UIPath          = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);

        BindWidgets();
    }

    private void BindWidgets()
    {

        TButton btnClose            = GoHelper.Get<TButton>(transform, "btn_close");


        btnClose.onClick?.RemoveAllListeners();
        btnClose.onClick.AddListener(() =>
            {
                Hide();
                AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");
            }
        );


        m_pan1 = GoHelper.Get<Transform>(transform, "node_content1");
        m_pan2 = GoHelper.Get<Transform>(transform, "node_content2");

        // Both pages hold a button with the same name, so each button is looked up under its own
        // page node.
        TButton btn = GoHelper.Get<TButton>(m_pan1, "btn_treasures");
        btn.onClick.AddListener(() =>
            {
                m_pan1.gameObject.SetActive(false);
                m_pan2.gameObject.SetActive(true);
                
            });

        btn = GoHelper.Get<TButton>(m_pan2, "btn_treasures");
        btn.onClick.AddListener(() =>
            {
                Hide();
                SingletonMonoBehaviour<UIMgr>.Instance.Show<TreasureView>();

            });

    }


    public override void  Active()
    {
        base.Active();
        // Because of this reset, a reopened guide starts on page one even if it was closed on page
        // two.
        m_pan1.gameObject.SetActive(true);
        m_pan2.gameObject.SetActive(false);
    }

    public override void  Refresh()
    {
        base.Refresh();

    }

    public override void  Hide()
    {
        base.Hide();
    }
}
