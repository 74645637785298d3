/*
 * Base component for a detail popup that binds its child widgets on Awake, hides itself when its
 * own Button is clicked, and places its content panel beside the mouse cursor. AdaptPos first
 * stretches the panel height to fit the description text. It then picks one of four arrows
 * according to which edge of the viewport the cursor is near, moves that arrow under the cursor,
 * and anchors the panel to the arrow through its pivot. Hide moves the object under the UI cache
 * root before deactivating it. BindWidgets must have run before AdaptPos or GetArrow, because it
 * fills every field they read.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseDetailArea : MonoBehaviour
{

    #region Widget所有对象

    //描述
    protected Text m_txtDesc;

    //物品根目录
    protected Transform m_itemRoot;

    //摄像机
    protected Camera m_camera;
    private Transform m_arrowUp;
    private Transform m_arrowDown;
    private Transform m_arrowLeft;
    private Transform m_arrowRight;

    #endregion

    /// <summary>
    /// Snapshot of the root RectTransform's position, size and scale, taken once in BindWidgets.
    /// </summary>
    protected RectTransform rectTrans;
    protected Vector3 srcPos;
    protected Vector3 srcSize;
    protected Vector3 srcScale;

    /// <summary>
    /// 在什么地方显示
    /// </summary>
    protected Transform parentTrans;

    protected object Data;

    /// <summary>
    /// Binding in Awake fills the fields before any subclass can call Show or AdaptPos.
    /// </summary>
    void Awake()
    {
        BindWidgets();
    }

    protected void Show()
    {
        gameObject.SetActive(true);
    }

    protected void Hide()
    {
        if (transform != null)
        {
            // Passing true keeps the current world position while the object is moved under the
            // cache root.
            transform.SetParent(UIRoot.Instance.cacheRoot, true);
            gameObject.SetActive(false);
        }
    }

    #region 绑定控件

    private void BindWidgets()
    {
        this.rectTrans = transform.GetComponent<RectTransform>();
        this.srcPos = rectTrans.position;
        this.srcSize = rectTrans.sizeDelta;
        this.srcScale = rectTrans.localScale;

        m_txtDesc = GoHelper.Get<Text>(transform, "txt_exlpan_2");

        //点击取消
        var btn = transform.GetComponent<Button>();
        // The Button is optional; without one, clicking the root does not close the popup.
        if (btn != null)
        {
            btn.onClick.AddListener(delegate
            {
                Hide();
            });
        }

        m_itemRoot = GoHelper.Get<Transform>(transform, "img_bg_details");

        m_arrowUp = GoHelper.Get<Transform>(transform, "arrow_top");
        m_arrowDown = GoHelper.Get<Transform>(transform, "arrow_bottom");
        m_arrowLeft = GoHelper.Get<Transform>(transform, "arrow_left");
        m_arrowRight = GoHelper.Get<Transform>(transform, "arrow_right");

        // The camera is found under messageRoot, not under this object; AdaptPos uses it for
        // screen, viewport and world conversions.
        m_camera = GoHelper.Get<Camera>(UIRoot.Instance.messageRoot, "UICamera");
    }

    #endregion

    protected virtual void AdaptPos()
    {
        //根据文本调整高度
        RectTransform itemRootRectTrans = m_itemRoot as RectTransform;
        // For example, a preferred text height of 120 gives a panel height of 320; the width is
        // left unchanged.
        var extra = this.m_txtDesc.preferredHeight + 200;
        itemRootRectTrans.sizeDelta = new Vector2(itemRootRectTrans.sizeDelta.x, extra);

        Vector3 mouseScreenPos = Input.mousePosition;
        Vector3 mouseViewport = m_camera.ScreenToViewportPoint(mouseScreenPos);
        Vector3 arrowOutset = Vector3.zero;
        Vector2 pivot = Vector2.zero;
        Vector3 outset = Vector3.zero;

        Transform arrow = null;
        // The vertical checks run first, so a cursor at viewport (0.3, 0.9) gets the Up arrow,
        // while (0.3, 0.5) falls through to the Left arrow.
        if (mouseViewport.y > 0.8)
        {
            //靠上方
            outset = new Vector3(0, -30, 0);
            // The pivot x follows the cursor x so the panel slides horizontally with it; a pivot y
            // of 1 hangs the panel below its anchor point.
            pivot = new Vector2(mouseViewport.x, 1f);
            arrow = GetArrow(enOrientation.Up);
            arrowOutset = new Vector3(0, -13, 0);
        }
        else if (mouseViewport.y < 0.2f)
        {
            //靠下方
            outset = new Vector3(0, 30, 0);
            pivot = new Vector2(mouseViewport.x, 0);
            arrow = GetArrow(enOrientation.Down);
            arrowOutset = new Vector3(0, 7, 0);
        }
        else if (mouseViewport.x < 0.5f)
        {
            //靠左
            arrow = GetArrow(enOrientation.Left);
            arrowOutset = new Vector3(14, 0, 0);
            // A pivot x of 0 anchors the panel's left edge, so it extends to the right of a cursor
            // on the left half of the screen.
            pivot = new Vector2(0, mouseViewport.y);
            outset = new Vector3(30, 0, 0);
        }
        else
        {
            //靠右
            arrow = GetArrow(enOrientation.Right);
            arrowOutset = new Vector3(-6.5f, 0, 0);
            pivot = new Vector2(1, mouseViewport.y);
            outset = new Vector3(-30, 0, 0);
        }

        // The arrow is snapped to the cursor's world position, then nudged inward by outset in
        // local units, for example 30 units down near the top edge.
        arrow.position = m_camera.ScreenToWorldPoint(Input.mousePosition);
        arrow.localPosition = arrow.localPosition + outset;
        itemRootRectTrans.pivot = pivot;
        // The panel's pivot point is placed at the arrow plus arrowOutset, so the panel sits just
        // past the arrow tip.
        m_itemRoot.localPosition = arrow.localPosition + arrowOutset;
    }

    //获取箭头
    protected Transform GetArrow(enOrientation ori)
    {
        // All four arrows are hidden first, so after the call only the chosen one is active.
        m_arrowUp.gameObject.SetActive(false);
        m_arrowDown.gameObject.SetActive(false);
        m_arrowLeft.gameObject.SetActive(false);
        m_arrowRight.gameObject.SetActive(false);
        Transform arrow = null;
        switch (ori)
        {
            case enOrientation.Up:
                arrow = m_arrowUp;
                break;
            case enOrientation.Down:
                arrow = m_arrowDown;
                break;
            case enOrientation.Left:
                arrow = m_arrowLeft;
                break;
            case enOrientation.Right:
                arrow = m_arrowRight;
                break;
        }

        arrow.gameObject.SetActive(true);
        return arrow;
    }

}
