/*
 * Manages the game's UI views: it creates one instance per view type, loads and caches each
 * prefab, and parents it under a layer root that depends on its UIType. Show<T> finds or creates
 * the view, reuses a pooled node or loads one, then puts it in place through Active or AnchorUI.
 * Only one Normal view is in front at a time; the one it replaces is pushed onto a background
 * stack. When the front view hides, the last background view is popped back to the front. Hidden
 * nodes are parked under the cache root and stay pooled until DestroyUI removes them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMgr : SingletonMonoBehaviour<UIMgr>
{
    //当前页面
    private UIView m_frontUI;
    //所有UI
    private Dictionary<string, UIView> m_allUIs = new Dictionary<string, UIView>();

    /// <summary>
    /// Loaded prefab instances keyed by UIPath; hidden nodes stay here so a later Show reuses them
    /// instead of loading again.
    /// </summary>
    private Dictionary<string, GameObject> m_uipools = new Dictionary<string, GameObject>();
    //  后台页面
    private List<UIView> m_backgroundUI = new List<UIView>();
    //  信息界面页面
    private List<UIView> m_msgUI = new List<UIView>();
    //  顶级界面
    private List<UIView> m_topUI = new List<UIView>();

    /// <summary>
    /// Silent when the type was never shown, whereas Close(string) logs an error for an unknown
    /// name.
    /// </summary>
    public void Close<T>() where T : UIView
    {

        var t = typeof(T);
        var name = t.ToString();
        if (m_allUIs != null && m_allUIs.ContainsKey(name))
        {
            Close(m_allUIs[name]);
        }
    }

    public void Close(string pageName)
    {
        if (m_allUIs != null && m_allUIs.ContainsKey(pageName))
        {
            Close(m_allUIs[pageName]);
        }
        else
        {
            Debug.LogError(pageName + " havnt show yet!");
        }
    }

    public void Close(UIView target)
    {
        if (target == null)
        {
            Debug.LogFormat("target == null");
            return;
        }
        // Inactive views are ignored, so closing twice does not run Hide or send VIEW_CLOSE a
        // second time.
        if (!target.isActive())
            return;
        target.Hide();
    }

    public void CloseTopUI()
    {
        UIView topUI = GetTopView();
        if (topUI == null)
            return;
        // Goes through OnkeyDownBack rather than Hide, so a view can override what the back action
        // does; by default it just hides.
        topUI.OnkeyDownBack();
    }

    public void SetLanguage()
    {
        foreach (KeyValuePair<string, UIView> uiView in m_allUIs)
        {
            UIView view = uiView.Value;
            if (view == null)
                continue;
            if (!view.isActive())
                continue;
            view.SetLanguage();
        }
    }

    /// <summary>
    /// Priority order: the first message view that is not a UITopView, not the front view and not
    /// in the background stack; otherwise the front view; otherwise the most recent background
    /// view; otherwise null.
    /// </summary>
    public UIView GetTopView()
    {
        if (m_msgUI.Count > 0)
        {
            for (int i = 0; i < m_msgUI.Count; i++)
            {
                UIView view = m_msgUI[i];
                if (view.GetType() == typeof(UITopView))
                    continue;
                if (view == m_frontUI)
                    continue;
                bool skip = false;
                foreach (var back in m_backgroundUI)
                {
                    if (view == back)
                    {
                        skip = true;
                        break;
                    }
                }
                if (skip)
                    continue;
                return view;
            }
        }
        if (m_frontUI != null)
            return m_frontUI;

        if (m_backgroundUI.Count > 0)
        {
            return m_backgroundUI[m_backgroundUI.Count - 1];
        }

        return null;
    }

    public void CloseAllUI()
    {
        if (m_allUIs == null || m_allUIs.Count <= 0)
        {
            return;
        }
        // Iterates a copy because a view's Hide can reach DestroyUI, which removes entries from
        // m_allUIs during the loop.
        Dictionary<string, UIView> allUIs = new Dictionary<string, UIView>(m_allUIs);
        foreach (KeyValuePair<string, UIView> uiView in allUIs)
        {
            UIView view = uiView.Value;
            if (view == null)
                continue;
            // Only the view whose UIPath equals the ui_hall path survives, as CanNotHide decides.
            if (CanNotHide(view))
                continue;
            if (!view.isActive())
                continue;
            Debug.Log("close all ui ------- " + uiView.Key);
            view.Hide();
        }
        DetailViewUtil.Close();
    }

    public void CloseUIWithNotTarget(string path)
    {
        if (m_allUIs == null || m_allUIs.Count <= 0)
        {
            return;
        }

        Dictionary<string, UIView> allUIs = new Dictionary<string, UIView>(m_allUIs);
        foreach (KeyValuePair<string, UIView> uiView in allUIs)
        {
            UIView view = uiView.Value;
            // Substring match: every view whose UIPath contains the given fragment is kept open,
            // not just an exact match.
            if (view.UIPath.Contains(path))
            {
                continue;
            }
            if (view == null)
                continue;
            if (CanNotHide(view))
                continue;
            if (!view.isActive())
                continue;
            Debug.Log("close all ui ------- " + uiView.Key);
            view.Hide();
        }
    }

    public void Show<T>() where T : UIView, new()
    {
        Show<T>(null);
    }

    public void PreloadUI()
    {
        // Loads these prefabs ahead of their first Show; the returned objects are not kept here.
        PathUtil.GetAb2Obj<GameObject>(PathUtil.GetUIPath("UI_PowerVip"),false);
        PathUtil.GetAb2Obj<GameObject>(PathUtil.GetUIPath("UI_Sale"),false);
        PathUtil.GetAb2Obj<GameObject>(PathUtil.GetUIPath("UI_SignReward"),false);
        PathUtil.GetAb2Obj<GameObject>(PathUtil.GetUIPath("UI_Play"),false);
        PathUtil.GetAb2Obj<GameObject>(PathUtil.GetUIPath("UI_PersonalTable"),false);
    }
    /// <summary>
    /// 异步预加载prefab
    /// </summary>
    public void SyncPreloadUI()
    {
        // Starts asynchronous Resources loads; the request objects are discarded, so nothing here
        // waits for them to finish.
        Resources.LoadAsync(PathUtil.GetUIPath("UI_Treasure"));
        Resources.LoadAsync(PathUtil.GetUIPath("UI_Work"));
        Resources.LoadAsync(PathUtil.GetUIPath("UI_Boon"));
        Resources.LoadAsync(PathUtil.GetUIPath("UI_Guild"));
    }
    /// <summary>
    /// Returns the typed view, or null when the view is missing or its prefab fails to load; data
    /// is stored on the view before Awake, Active and Refresh run, so all of them can read it.
    /// </summary>
    public T Show<T>(object data, bool hideWithDestroy = false) where T : UIView, new()
    {
        var t = typeof(T);
        var name = t.ToString();
        UIView target = null;
        if (m_allUIs.ContainsKey(name))
        {
            target = m_allUIs[name];
            // A view being reshown may still sit in the background stack; removing it first stops
            // it from being both front and background.
            m_backgroundUI.Remove(target);
        }
        else
        {
            // First show of this type: the new() constraint allows creating the instance directly,
            // and it is registered before its prefab is loaded.
            target = new T();
            m_allUIs.Add(name, target);
        }

        if (string.IsNullOrEmpty(name) || target == null)
        {
            Debug.LogError("[UI] show page error with :" + name + " maybe null instance.");
            return null;
        }

        target.Data = data;

        GameObject node = null;
        // A pooled node means Awake already ran for it, so only Active re-parents it and updates
        // the layer lists.
        if (m_uipools.ContainsKey(target.UIPath))
        {
            node = m_uipools[target.UIPath];
            Active(target);
        }
        else
        {
            // First load: the node is named, pooled and anchored, then Awake binds widgets;
            // AnchorUI must run first because it sets view.transform, which Awake uses.
            node = PathUtil.GetAb2Obj<GameObject>(target.UIPath, true);
            if (node == null)
            {
                TipsNoticeView.Instance.ShowTipsRed("UI预设" + target.UIPath + "制作中",0);
                return null;
            }

            if (!string.IsNullOrEmpty(target.UIName))
            {
                node.name = target.UIName;
            }
            m_uipools.Add(target.UIPath, node);

            AnchorUI(node, target);

            target.Awake(node);
        }

        // Runs on both paths after positioning; it marks the view active and refreshes its
        // localised text before Refresh.
        target.Active();

        target.ReplaceTextureByAB();
        target.Refresh();
        // Other code observes opens through this notification, with the UI path as its payload.
        AppFacade.Instance.SendNotification("VIEW_OPEN", target.UIPath);
        return (T)target;
    }

    /// <summary>
    /// 将UI预设连接到UI根节点
    /// </summary>
    /// <param name="node">UI节点</param>
    /// <param name="view">UIView</param>
    private void AnchorUI(GameObject node, UIView view)
    {
        if (UIRoot.Instance == null || node == null || view == null)
        {
            Debug.LogError("[UI] Cant sync load your ui prefab.");
            return;
        }

        //  挂到默认父层
        view.transform = node.transform;
        //  2d UI处理
        Vector3 vPos = node.GetComponent<RectTransform>().anchoredPosition;
        // The RectTransform values are saved before re-parenting, because SetParent keeps the
        // world position and so changes these local values.
        Vector2 vDelta = node.GetComponent<RectTransform>().sizeDelta;
        Vector3 vScale = node.GetComponent<RectTransform>().localScale;

        //  按类型挂载
        switch (view.UIType)
        {
            // Fixed views are left wherever the prefab already sits and are not added to any list.
            case UIType.Fixed:
                {
                    break;
                }
            //  最简单，也最普通的UI，能堆叠
            case UIType.Normal:
                {
                    node.transform.SetParent(UIRoot.Instance.popupRoot);
                    // The old front view moves to fixedRoot and onto the background stack, so
                    // exactly one Normal view remains under popupRoot.
                    if (m_frontUI != null && m_frontUI != view)
                    {
                        m_frontUI.transform.SetParent(UIRoot.Instance.fixedRoot);
                        m_frontUI.OnBackground();
                        m_backgroundUI.Add(m_frontUI);
                        m_frontUI = null;
                    }

                    m_frontUI = view;
                    m_frontUI.OnPopfront();

                    break;
                }
            //  上层控件 用于文字飘窗
            case UIType.PopMsg:
                {
                    node.transform.SetParent(UIRoot.Instance.messageRoot);
                    m_msgUI.Add(view);
                    break;
                }
            //  最顶层控件
            case UIType.Top:
                {
                    node.transform.SetParent(UIRoot.Instance.topRoot);
                    m_topUI.Add(view);
                    break;
                }
        }

        //  重新调整2d控件的位置BUG
        node.GetComponent<RectTransform>().anchoredPosition = vPos;
        // Restoring the saved values keeps the prefab's authored layout under its new parent.
        node.GetComponent<RectTransform>().sizeDelta = vDelta;
        node.GetComponent<RectTransform>().localScale = vScale;

        //  挂载后激活
        node.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-attach path for a node that is already pooled; it mirrors AnchorUI's parenting but adds
    /// Contains checks, since the view may still be listed from an earlier show.
    /// </summary>
    private void Active(UIView view)
    {
        Transform t = view.transform;
        GameObject node = t.gameObject;

        //  按类型挂载
        switch (view.UIType)
        {
            case UIType.Fixed:
                {
                    break;
                }
            //  最简单，也最普通的UI，能堆叠
            case UIType.Normal:
                {
                    t.transform.SetParent(UIRoot.Instance.popupRoot, true);
                    if (m_frontUI != null && view != m_frontUI)
                    {
                        m_frontUI.transform.SetParent(UIRoot.Instance.fixedRoot);
                        m_frontUI.OnBackground();
                        m_backgroundUI.Add(m_frontUI);
                        m_frontUI = null;
                    }
                    m_frontUI = view;
                    view.OnPopfront();

                    break;
                }
            //  上层控件 用于文字飘窗
            case UIType.PopMsg:
                {
                    t.transform.SetParent(UIRoot.Instance.messageRoot, true);
                    if (!m_msgUI.Contains(view))
                        m_msgUI.Add(view);
                    break;
                }
            //  最顶层控件
            case UIType.Top:
                {
                    t.transform.SetParent(UIRoot.Instance.topRoot, true);
                    if (!m_topUI.Contains(view))
                        m_topUI.Add(view);
                    break;
                }
        }

        //  挂载后激活
        node.SetActive(true);
    }

    private void PopNode(UIView view)
    {
        if (view == null)
        {
            Debug.Log("[UI] PopNode() view popup is null");
            return;
        }

        //  非全屏页面 或 弹窗页面不需要处理后续
        if (!CheckIfNeedBack(view))
        {
            return;
        }
    }

    //  检测ＵＩ是否需要弹出模式
    private bool CheckIfNeedBack(UIView view)
    {
        // Returns true only for a UIType outside Normal, PopMsg, Fixed and Top combined with a
        // UIMode other than NoNeedBack and NoMode.
        if (view == null)
        {
            Debug.Log("[UI] CheckIfNeedBack() view popup is null");
            return false;
        }
        //  非全屏页面跳过弹出
        if (view.UIType == UIType.Normal ||
            view.UIType == UIType.Normal ||
            view.UIType == UIType.PopMsg ||
            view.UIType == UIType.Fixed ||
            view.UIType == UIType.Top)
        {
            return false;
        }
        //  不需要的弹出操作
        if (view.UIMode == UIMode.NoNeedBack ||
            view.UIMode == UIMode.NoMode)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断ＵＩ在关闭所有窗口的时候是否不能隐藏（比如登录页，大厅页等不能隐藏的UI）
    /// </summary>
    /// <param name="view"></param>
    /// <returns></returns>
    private bool CanNotHide(UIView view)
    {
        // Compared against the full resolved path, so only an exact match with the hall prefab's
        // path is protected.
        if (view.UIPath == PathUtil.GetUIPath("ui_hall"))
        {
            Debug.Log("CanNotHide  true path : " + view.UIPath);
            return true;
        }
        Debug.Log("CanNotHide  false path : " + view.UIPath);
        return false;
    }

    /// <summary>
    /// Reached from UIView.Hide with popLast true; it updates the layer lists and then parks the
    /// node, which stays in m_uipools for reuse.
    /// </summary>
    public void Hide(UIView view, bool popLast)
    {
        if (view == null)
        {
            return;
        }

        //  判断是否是当前界面，是的话弹出后台一个界面，并设置为当前界面；反之则就只从后台队列中删除
        switch (view.UIType)
        {
            //  最简单，也最普通的UI，能堆叠
            case UIType.Normal:
                {
                    if (view == m_frontUI)
                    {
                        m_frontUI = null;
                        // With popLast false, or with an empty stack, no Normal view is left in
                        // front after this.
                        if (popLast && m_backgroundUI.Count > 0)
                        {
                            // Pops the most recently backgrounded view, e.g. after showing A, B
                            // and then C, hiding C brings back B and leaves A in the background.
                            int endIdx = m_backgroundUI.Count - 1;
                            m_frontUI = m_backgroundUI[endIdx];
                            m_frontUI.transform.SetParent(UIRoot.Instance.popupRoot);
                            m_frontUI.OnPopfront();
                            m_backgroundUI.RemoveAt(endIdx);
                        }
                    }
                    else
                    {
                        m_backgroundUI.Remove(view);
                    }



                    break;
                }
            //  上层控件 用于文字飘窗
            case UIType.PopMsg:
                {
                    m_msgUI.Remove(view);
                    break;
                }
            //  最顶层控件
            case UIType.Top:
                {
                    m_topUI.Remove(view);
                    break;
                }
        }

        //  移除前先隐藏
        Transform t = view.transform;
        t.gameObject.SetActive(false);
        // The node is deactivated before being re-parented under cacheRoot, and it keeps its world
        // position.
        t.SetParent(UIRoot.Instance.cacheRoot, true);
        AppFacade.Instance.SendNotification("VIEW_CLOSE",view.UIPath);
    }

    public void ClearCache()
    {
    }

    /// <summary>
    /// 摧毁一个UI
    /// </summary>
    /// <param name="view"></param>
    public void DestroyUI(UIView view)
    {
        if (view == null)
            return;
        //处理UIType
        m_msgUI.Remove(view);
        m_topUI.Remove(view);

        //remove
        m_allUIs.Remove(view.ToString());
        // Dropping the pool entry as well forces the next Show of this path to load a fresh
        // prefab.
        m_uipools.Remove(view.UIPath);

        //destroy
        Transform t = view.transform;
        UnityEngine.GameObject.Destroy(t.gameObject);
    }
}
