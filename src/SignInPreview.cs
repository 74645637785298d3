/*
 * Pop-up that lists reward items and places itself beside the cursor with a pointing arrow. Awake
 * finds the nodes and moves the item template out of the content node. Each Active call runs
 * ShowItem, which builds one cloned item per reward and then positions the panel from the current
 * mouse position. The data may be a List<RewardVo> or a List<RewardCfgVo>, which is what
 * SignInView passes.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SignInPreview : UIView
{
    private Transform m_itemTemplate;
    private Transform m_itemContent;
    private Transform m_itemRoot;

    private Camera m_camera;

    private Transform m_arrowUp;
    private Transform m_arrowDown;
    private Transform m_arrowLeft;
    private Transform m_arrowRight;

    public SignInPreview()
    : base(UIType.PopMsg, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_SignPreview";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        this.m_itemRoot = GoHelper.Get<Transform>(this.transform, "img_bg");
        this.m_itemContent = GoHelper.Get<Transform>(m_itemRoot, "content_Preview");
        this.m_itemTemplate = GoHelper.Get<Transform>(m_itemContent, "item_Preview");

        // The template is hidden and reparented before the content node is cleared, so it survives
        // the clear and stays available as the Instantiate source.
        this.m_itemTemplate.gameObject.SetActive(false);
        this.m_itemTemplate.SetParent(this.varBridge.ViewTemplateRoot);

        GoHelper.ClearChild(this.m_itemContent);

        this.m_arrowUp    = GoHelper.Get<Transform>(this.transform, "arrow_top");
        this.m_arrowDown  = GoHelper.Get<Transform>(this.transform, "arrow_bottom");
        this.m_arrowLeft  = GoHelper.Get<Transform>(this.transform, "arrow_left");
        this.m_arrowRight = GoHelper.Get<Transform>(this.transform, "arrow_right");

        this.m_camera = GoHelper.Get<Camera>(UIRoot.Instance.messageRoot, "UICamera");
    }

    public override void Active()
    {
        base.Active();
        ShowItem();
    }

    /// <summary>
    /// Uses the data directly if it is a List&lt;RewardVo&gt;, converts it if it is a
    /// List&lt;RewardCfgVo&gt;, and otherwise returns null.
    /// </summary>
    private List<RewardVo> GetRewardList()
    {
        if (this.Data is List<RewardVo>)
        {
            return (this.Data as List<RewardVo>);
        }
        else if (this.Data is List<RewardCfgVo>)
        {
            var cfg = this.Data as List<RewardCfgVo>;
            return ObjectUtil.RewardCfgVo2RewardVo(cfg);
        }

        return null;
    }
    public void ShowItem()
    {
        //clear child
        GoHelper.ClearChild(m_itemContent);

        List<RewardVo> rewardList = GetRewardList();
        // On null data the method returns right after clearing, so no items are built and the
        // panel and arrow are not moved.
        if (rewardList == null)
        {
            return;
        }
        foreach (RewardVo itemInfo in rewardList)
        {
            ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo(itemInfo);
            Transform item = GameObject.Instantiate(m_itemTemplate) as Transform;
            item.SetParent(m_itemContent);
            item.localScale = Vector3.one;
            item.gameObject.SetActive(true);

            Image imgIcon = GoHelper.Get<Image>(item, "img_icon");
            imgIcon.sprite = itemVo.GetIconSprite();

            Text txtName = GoHelper.Get<Text>(item, "txt_icon");
            TextMeshProUGUI txtCount = GoHelper.Get<TextMeshProUGUI>(item, "txt_num");

            UIHelper.SetText(txtName, itemVo.Name);
            // The quantity is shown as a LanguageVo whose only non-empty field is the number
            // string.
            UIHelper.SetText(txtCount, new LanguageVo(itemInfo.quantity.ToString(), string.Empty, string.Empty,string.Empty));


            Button btn = item.GetComponent<Button>();
            if (btn == null) {
                btn = item.gameObject.AddComponent<Button>();
            }
            
            // Old listeners are removed first so the clone carries only this click handler.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                // C# gives each foreach iteration its own itemInfo, so every item opens the detail
                // view for its own reward.
                RewardVo reward = itemInfo;
                DetailViewUtil.Open(reward);
             });


        }

        // position
        var mousePos = Input.mousePosition;

        var viewPos = m_camera.ScreenToViewportPoint(mousePos);

        Vector3 offset = Vector3.zero;
        Vector2 pivot = Vector2.zero;
        Transform arrow = null;

        Vector3 arrowOffset = Vector3.zero;
        // Cursor in the left half of the viewport: use the left arrow and pivot the panel on its
        // left edge so it extends right; otherwise mirror with pivot x 1. Pivot y 0.7 leaves 70%
        // of the panel below the anchor point.
        if (viewPos.x < 0.5f) {
            arrow = GetArrow(enOrientation.Left);
            offset = new Vector3(14.0f, 0.0f, 0.0f);
            pivot = new Vector2(0.0f, 0.7f);
            arrowOffset = new Vector3(30, 0, 0);
        } else {
            arrow = GetArrow(enOrientation.Right);
            offset = new Vector3(-6.5f, 0.0f, 0.0f);
            pivot = new Vector2(1.0f, 0.7f);
            arrowOffset = new Vector3(-30, 0, 0);
        }
         
        // The arrow goes to the cursor's world point, then moves 30 local units toward the panel
        // side.
        arrow.position = m_camera.ScreenToWorldPoint(Input.mousePosition);
        arrow.localPosition += arrowOffset;

        RectTransform itemRoot = this.m_itemRoot as RectTransform;
        itemRoot.pivot = pivot;

        // The panel takes the arrow's local position plus the offset, e.g. on the left 30 + 14 =
        // 44 units right of the cursor point, on the right 30 + 6.5 = 36.5 units left.
        m_itemRoot.localPosition = arrow.localPosition + offset;
    }

    /// <summary>
    /// Hides all four arrows, then shows and returns the one for ori; a value outside the four
    /// cases leaves arrow null and SetActive throws.
    /// </summary>
    private Transform GetArrow(enOrientation ori)
    {
        this.m_arrowUp.gameObject.SetActive(false);
        this.m_arrowDown.gameObject.SetActive(false);
        this.m_arrowLeft.gameObject.SetActive(false);
        this.m_arrowRight.gameObject.SetActive(false);

        Transform arrow = null;

        switch (ori)
        {
            case enOrientation.Up: arrow = this.m_arrowUp; break;
            case enOrientation.Down: arrow = this.m_arrowDown; break;
            case enOrientation.Left: arrow = this.m_arrowLeft; break;
            case enOrientation.Right: arrow = this.m_arrowRight; break;

        }

        arrow.gameObject.SetActive(true);

        return arrow;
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
