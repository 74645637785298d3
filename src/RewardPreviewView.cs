/*
 * Small popup that previews a list of rewards next to the pointer. Data may be a List<RewardVo> or
 * a List<RewardCfgVo>, and the latter is converted to RewardVo first. Active rebuilds one
 * clickable entry per reward, each opening a detail view, and then AdaptPos places the panel
 * beside the mouse. The panel uses the left arrow on the left half of the screen and the right
 * arrow on the right half. Hide fades "pan_content" and only then calls the base Hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class RewardPreviewView : UIView
{
    private Transform m_itemTemplate;
    private Transform m_itemContent;
    private Transform m_itemRoot;
    private Camera    m_camera;
    private Transform m_arrowUp;
    private Transform m_arrowDown;
    private Transform m_arrowLeft;
    private Transform m_arrowRight;

    public RewardPreviewView() : base(UIType.PopMsg,  UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Preview";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        m_itemRoot     = GoHelper.Get<Transform>(transform, "img_bg");
        m_itemContent  = GoHelper.Get<Transform>(m_itemRoot, "content_Preview");
        m_itemTemplate = GoHelper.Get<Transform>(m_itemContent, "item_Preview");
        // The template is detached to the template root before the content is cleared, so the
        // clear removes only leftover children and not the template.
        m_itemTemplate.gameObject.SetActive(false);
        m_itemTemplate.SetParent(varBridge.ViewTemplateRoot);
        GoHelper.ClearChild(m_itemContent);
        m_arrowUp      = GoHelper.Get<Transform>(transform, "arrow_top");
        m_arrowDown    = GoHelper.Get<Transform>(transform, "arrow_bottom");
        m_arrowLeft    = GoHelper.Get<Transform>(transform, "arrow_left");
        m_arrowRight   = GoHelper.Get<Transform>(transform, "arrow_right");
        // The UI camera under the message root converts the mouse position to viewport and world
        // coordinates in AdaptPos.
        m_camera       = GoHelper.Get<Camera>(UIRoot.Instance.messageRoot, "UICamera");
    }

    public override void Active()
    {
        base.Active();
        ShowItem();
        AdaptPos();
    }

    /// <summary>
    /// Any other Data type yields null, and ShowItem then leaves the content empty.
    /// </summary>
    private List<RewardVo> GetRewardList()
    {
        if (Data is List<RewardVo>)
        {
            return Data as List<RewardVo>;
        }
        else if (Data is List<RewardCfgVo>)
        {
            var dataVo = Data as List<RewardCfgVo>;
            return ObjectUtil.RewardCfgVo2RewardVo(dataVo);
        }

        return null;
    }

    //显示打开预览窗口的奖品信息
    public void ShowItem()
    {
        // Clearing happens before the null check, so missing or unsupported data shows an empty
        // panel rather than stale items.
        GoHelper.ClearChild(m_itemContent);
        List<RewardVo> rewardList = GetRewardList();
        if (rewardList == null)
        {
            return;
        }

        for (int i = 0; i < rewardList.Count; i++)
        {
            var itemInfo = rewardList[i];
            ItemGeneralVo itemGeneralVo = ItemUtil.GetItemGeneralVo(itemInfo);
            Transform copy = GameObject.Instantiate(m_itemTemplate);
            copy.SetParent(m_itemContent);
            copy.localScale = Vector3.one;
            copy.gameObject.SetActive(true);

            Image imgIcon = GoHelper.Get<Image>(copy, "img_icon");
            imgIcon.sprite = itemGeneralVo.GetIconSprite();
            Text icon_name = GoHelper.Get<Text>(copy, "txt_icon");
            UIHelper.SetText(icon_name, itemGeneralVo.Name);
            TextMeshProUGUI num= GoHelper.Get<TextMeshProUGUI>(copy, "txt_num");
            UIHelper.SetText(num, itemInfo.quantity.ToString());
            Button btn = copy.GetComponent<Button>();
            if (btn == null)
            {
                btn = copy.gameObject.AddComponent<Button>();
            }
            // Clears any listeners already on the cloned entry, so each entry holds exactly one
            // click handler for its own reward.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(
                () => {
                    // itemInfo is declared inside the loop body, so each closure captures its own
                    // reward rather than the last one.
                    var tempItemInfo = itemInfo;
                    DetailViewUtil.Open(tempItemInfo);
                }
            );
        }
    }

    private void AdaptPos()
    {
        // Chooses the side from the mouse's viewport x. For example, x = 0.3 takes the left
        // branch: the left arrow moves 30 units right of the cursor and the panel, with pivot (0,
        // 0.7), sits 14 units further right, so it extends to the right. On the right half the
        // panel extends to the left.
        Vector3 mousePos = Input.mousePosition;
        Vector3 pointV = m_camera.ScreenToViewportPoint(mousePos);
        Vector3 offset = Vector3.zero;
        Vector2 pivot = Vector2.zero;
        Transform arrow = null;
        Vector3 offset2 = Vector3.zero;
        if (pointV.x < 0.5f)
        {
            arrow = this.GetArrow(enOrientation.Left);
            offset = new Vector3(14f, 0, 0);
            pivot = new Vector2(0, 0.7f);
            offset2 = new Vector3(30f, 0, 0);
        }
        else
        {
            arrow = this.GetArrow(enOrientation.Right);
            offset = new Vector3(-6.5f, 0, 0);
            pivot = new Vector2(1, 0.7f);
            offset2 = new Vector3(-30f, 0, 0);
        }
        // The arrow is first put at the cursor's world position; the side offset is then added in
        // local space.
        arrow.position = m_camera.ScreenToWorldPoint(Input.mousePosition);
        arrow.localPosition = (arrow.localPosition + offset2);
        var rectUI = m_itemRoot as RectTransform;
        // Setting the pivot before the position makes the chosen edge of the panel, at 70% height,
        // anchor to the arrow.
        rectUI.pivot = pivot;
        m_itemRoot.localPosition = arrow.localPosition + offset;
    }

    /// <summary>
    /// Hides all four arrows and shows only the requested one; AdaptPos asks only for Left or
    /// Right.
    /// </summary>
    private Transform GetArrow(enOrientation ori)
    {
        m_arrowUp.gameObject.SetActive(false);
        m_arrowDown.gameObject.SetActive(false);
        m_arrowLeft.gameObject.SetActive(false);
        m_arrowRight.gameObject.SetActive(false);
        Transform ret = null;
        switch (ori)
        {
            case enOrientation.Up:
                ret = m_arrowUp;
                break;
            case enOrientation.Down:
                ret = m_arrowDown;
                break;
            case enOrientation.Left:
                ret = m_arrowLeft;
                break;
            case enOrientation.Right:
                ret = m_arrowRight;
                break;
        }
        ret.gameObject.SetActive(true);
        return ret;
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // base.Hide runs in the fade's completion callback, so the view is hidden only after the
        // fade ends.
        PopupHelper.Fade(this, transform.Find("pan_content"), () => {
            base.Hide();
        });
    }
}
