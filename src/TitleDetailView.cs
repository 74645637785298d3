/*
 * Singleton popup that shows a title reward's description and its title visual beside the mouse
 * cursor. Instance lazily loads the UI_DetailsTitle prefab through PathUtil, adds this component
 * to it and binds widgets explicitly. Open stores the data and parent, then runs Reset, Show,
 * InitView and AdaptPos in that order: it reparents the popup and restores its size, activates it,
 * fills the text, and then sizes and places the panel. Close and the root Button both route to
 * Hide, which moves the object under the UI cache root. The widget binding and arrow placement
 * mirror BaseDetailArea, but with their own offsets.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleDetailView : MonoBehaviour
{
    /// <summary>
    /// Close reads this field directly, so closing never triggers a prefab load.
    /// </summary>
    public static TitleDetailView instance;
    private Transform parentTrans;

    private Transform m_titleContent;
    private Text m_txtDesc;
    private Transform m_itemRoot;
    private Camera m_camera;
    private Transform m_arrowUp;
    private Transform m_arrowDown;
    private Transform m_arrowLeft;
    private Transform m_arrowRight;
    protected RectTransform rectTrans;
    protected Vector3 srcPos;
    protected Vector3 srcSize;
    protected Vector3 srcScale;

    object Data;
    public static TitleDetailView Instance
    {
        get
        {
            if (instance == null)
            {
                string path = PathUtil.GetUIPath("UI_DetailsTitle");
                GameObject obj = PathUtil.GetAb2Obj<GameObject>(path);
                instance = obj.AddComponent<TitleDetailView>();
                // BindWidgets is called here instead of relying on Awake; it must run before Open,
                // because Reset reads rectTrans and srcScale.
                instance.BindWidgets();
            }
            return instance;
        }
    }

    /// <summary>
    /// InitView sets the text before AdaptPos reads preferredHeight, so the panel height matches
    /// the new description.
    /// </summary>
    public void Open(object Data, Transform parentTrans)
    {
        this.Data = Data;
        this.parentTrans = parentTrans;
        Reset();
        Show();
        InitView();
        AdaptPos();
    }

    public static void Close()
    {
        if (instance != null)
        {
            instance.Hide();
        }
    }

    #region 绑定控件

    private void BindWidgets()
    {
        this.rectTrans = transform.GetComponent<RectTransform>();
        this.srcPos = rectTrans.position;
        this.srcSize = rectTrans.sizeDelta;
        this.srcScale = rectTrans.localScale;

        m_titleContent = GoHelper.Get<Transform>(transform, "img_bg_title");
        m_txtDesc = GoHelper.Get<Text>(transform, "txt_exlpan_2");

        //点击取消
        var btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(delegate
        {
            Hide();
        });

        m_itemRoot = GoHelper.Get<Transform>(transform, "img_bg_details");

        m_arrowUp = GoHelper.Get<Transform>(transform, "arrow_top");
        m_arrowDown = GoHelper.Get<Transform>(transform, "arrow_bottom");
        m_arrowLeft = GoHelper.Get<Transform>(transform, "arrow_left");
        m_arrowRight = GoHelper.Get<Transform>(transform, "arrow_right");

        m_camera = GoHelper.Get<Camera>(UIRoot.Instance.messageRoot, "UICamera");
    }

    private void Reset()
    {
        // A null parent falls back to messageRoot as the host.
        if (this.parentTrans != null)
        {
            transform.SetParent(parentTrans);
        }
        else
        {
            transform.SetParent(UIRoot.Instance.messageRoot);
        }

        // SetParent keeps world position by default, so the local position is zeroed to centre the
        // popup on its parent, and scale and size are restored from the bind-time snapshot.
        transform.localPosition = Vector3.zero;
        rectTrans.localScale = this.srcScale;
        this.rectTrans.sizeDelta = this.srcSize;
    }

    private void InitView()
    {
        ItemGeneralVo itemVo = null;
        // Data may be a RewardCfgVo or a RewardVo; any other type reaches the RewardVo overload as
        // null.
        RewardCfgVo rewardCfgVo = Data as RewardCfgVo;
        if (rewardCfgVo != null)
        {
            itemVo = ItemUtil.GetItemGeneralVo(rewardCfgVo);
        }
        else
        {
            RewardVo rewardVo = Data as RewardVo;
            itemVo = ItemUtil.GetItemGeneralVo(rewardVo);
        }
        // Only rewards whose type is "title" continue; otherwise an error is logged and the
        // previous text and title stay on screen.
        if (itemVo == null || itemVo.RewardType != "title")
        {
            Debug.LogError("Title Error");
            return;
        }
        // The Id is a string parsed as an int; a non-numeric Id throws a FormatException here.
        UIHelper.SetText(m_txtDesc, TitleCfg.GetDesc(int.Parse(itemVo.Id)));
        //item
        GoHelper.ClearChild(m_titleContent);
        GameObject item = itemVo.GetTitle();
        item.SetActive(true);
        item.transform.SetParent(m_titleContent);
        // The position and scale are reset after reparenting so the title sits at the holder's
        // origin at unit scale.
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
    }

    private void AdaptPos()
    {
        //根据文本调整高度
        RectTransform itemRootRectTrans = m_itemRoot as RectTransform;
        // For example, a preferred text height of 80 gives a panel height of 230.
        var extra = this.m_txtDesc.preferredHeight + 150;
        itemRootRectTrans.sizeDelta = new Vector2(itemRootRectTrans.sizeDelta.x, extra);

        Vector3 mouseScreenPos = Input.mousePosition;
        Vector3 mouseViewport = m_camera.ScreenToViewportPoint(mouseScreenPos);
        Vector3 arrowOutset = Vector3.zero;
        Vector2 pivot = Vector2.zero;
        Transform arrow = null;
        Vector3 outset = Vector3.zero;
        // Same edge order as the base class: the top and bottom edges are checked before the
        // left/right split at x = 0.5.
        if (mouseViewport.y > 0.8)
        {
            //靠上方
            outset = new Vector3(0, -20, 0);
            pivot = new Vector2(mouseViewport.x, 1f);
            arrow = GetArrow(enOrientation.Up);
            arrowOutset = new Vector3(0, -13, 0);
        }
        else if (mouseViewport.y < 0.2f)
        {
            //靠下方
            outset = new Vector3(0, 20, 0);
            pivot = new Vector2(mouseViewport.x, 0);
            arrow = GetArrow(enOrientation.Down);
            arrowOutset = new Vector3(0, 7, 0);
        }
        else if (mouseViewport.x < 0.5f)
        {
            //靠左
            arrow = GetArrow(enOrientation.Left);
            arrowOutset = new Vector3(14, 0, 0);
            pivot = new Vector2(0, mouseViewport.y);
            outset = new Vector3(20, 0, 0);
        }
        else
        {
            //靠右
            arrow = GetArrow(enOrientation.Right);
            arrowOutset = new Vector3(-6.5f, 0, 0);
            pivot = new Vector2(1, mouseViewport.y);
            outset = new Vector3(-20, 0, 0);
        }

        // The arrow sits exactly at the cursor's world position; the panel is then offset from it
        // by arrowOutset, with its pivot on the matching side.
        arrow.position = m_camera.ScreenToWorldPoint(Input.mousePosition);
        itemRootRectTrans.pivot = pivot;
        m_itemRoot.localPosition = arrow.localPosition + arrowOutset;
    }

    //获取箭头
    private Transform GetArrow(enOrientation ori)
    {
        // All four arrows are hidden first, so only the returned one is left active.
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
    #endregion

    private void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (transform != null)
        {
            // Passing true keeps the world position while the popup is parked under the cache root
            // until the next Open reparents it.
            transform.SetParent(UIRoot.Instance.cacheRoot, true);
            gameObject.SetActive(false);
        }
    }
}
