/*
 * Window that lists titles in two scrolling tabs, held and not held, with an empty-state node.
 * Awake sends COMMAND_TITLE with this view to the command registered in the constructor, caches
 * the nodes, wires both toggles to VIEW_TITLE_TAB_ON and asks UserProxy to prepare the not-held
 * list. Active then sends VIEW_USER_TITLE_INIT and plays the popup. The mediator answers by
 * calling SetDefaultView and then SetGotTiles or SetUnGotTiles, which hand a list to a
 * ScrollDynamicContent whose callback fills each reused row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ChangeTitleView : UIView
{
	/// <summary>
	/// The tab last shown, set by SetDefaultView and by the mediator on each switch.
	/// </summary>
	public enTitleTab Tab;
    private Transform m_emptyTips;
    private Toggle m_unGotTog;
    private Toggle m_gotTog;
    private Transform m_gotTemplate;
    private Transform m_allTemplate;
    private Transform m_gotContent;
    private Transform m_unGotContent;
    private ScrollDynamicContent m_gotDynamicContent;
    private ScrollDynamicContent m_unGotDynamicContent;
    public ChangeTitleView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        base.UIName = "UI_ModifyTitle";
        base.UIPath = PathUtil.GetUIPath(UIName);
        // The command has to be registered before Awake sends COMMAND_TITLE, otherwise that notice
        // would reach no command.
        AppFacade.Instance.RegisterCommand("COMMAND_TITLE", typeof(ChangeTitleViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        AppFacade.Instance.SendNotification("COMMAND_TITLE", this);

        m_emptyTips = GoHelper.Get<Transform>(this.transform, "node_nothing");
		m_gotContent = GoHelper.Get<Transform> (this.transform, "sv_title");
		m_unGotContent = GoHelper.Get<Transform> (this.transform, "sv_untitle");
        m_gotDynamicContent = GoHelper.Get<ScrollDynamicContent> (this.transform, "title_content");
        m_unGotDynamicContent = GoHelper.Get<ScrollDynamicContent>(this.transform, "untitle_content");
        m_gotTog = GoHelper.Get<Toggle>(this.transform, "top_unread");
        // Only the toggle turning on sends a notice, so one tab switch sends once rather than also
        // for the toggle turning off.
        m_gotTog.onValueChanged.AddListener((bool bOn) =>
        {
            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_TITLE_TAB_ON", enTitleTab.Got);
            }
        });
        m_unGotTog = GoHelper.Get<Toggle>(this.transform, "top_read");
        m_unGotTog.onValueChanged.AddListener((bool bOn) =>
        {
            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("VIEW_TITLE_TAB_ON", enTitleTab.UnGot);
            }
        });
        m_unGotContent.gameObject.SetActive(false);

        UserProxy _proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // Called in Awake, which runs before the first Active sends VIEW_USER_TITLE_INIT.
        _proxy.InitUnGetTitle();
    }

    public override void Active()
    {

        base.Active();
        AppFacade.Instance.SendNotification("VIEW_USER_TITLE_INIT");
        PopupHelper.Popup(this, transform.Find("node_content"));
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // The base hide runs only when the fade completes, so the window stays up during the
        // fade-out.
        PopupHelper.Fade(
            this,
            transform.Find("node_content"),
            () =>
            {
                base.Hide();
            }
        );
    }

    /// <summary>
    /// Assigning isOn can raise the toggles' listeners, which send VIEW_TITLE_TAB_ON with the
    /// matching tab.
    /// </summary>
    public void SetDefaultView(enTitleTab tab)
    {
        Tab = tab;
        if (tab == enTitleTab.Got)
        {
            m_gotTog.isOn = true;
            m_unGotTog.isOn = false;
        }
        else
        {
            m_gotTog.isOn = false;
            m_unGotTog.isOn = true;
        }
    }

    public void SetGotTiles(int title, List<AvailableTitleVo> list)
    {
        // The empty-state node shows only when the list has no entries.
        bool active = list.Count > 0 ? false : true;
        this.SetNothing(active);

        ScrollDynamicContent scrollContent = m_gotDynamicContent;

        if (scrollContent == null)
        {
            return;
        }

        // 设置 itemView 物品详情界面
        scrollContent.initItemView = (int nIndex, Transform item) =>
        {
            if (nIndex < 0 || nIndex > list.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            AvailableTitleVo vo = list[nIndex];

            ChangeTitleItemView equipItemView = item.GetComponent<ChangeTitleItemView>();

            if (equipItemView == null)
            {
                equipItemView = GoHelper.Add<ChangeTitleItemView>(item);
            }
            equipItemView.Title = title;
            equipItemView.GotVo = vo;
            equipItemView.SetGotData();
        };

        // The rows are built now. Then, after a 0.1 second DOTween delay, the scroll is set to
        // verticalNormalizedPosition 1 and the rows are built again with the same count.
        scrollContent.Init(list.Count, false);

        // 重新定位滚动窗口显示滚到顶部
        Sequence _sequence = DOTween.Sequence();
        _sequence.AppendInterval(0.1f).OnComplete(() =>
        {
            ScrollRect _scrollRect = m_gotContent.GetComponent<ScrollRect>();
            _scrollRect.verticalNormalizedPosition = 1;
            scrollContent.Init(list.Count, false);
        });
    }

    public void SetUnGotTiles(int title, List<TitleCfgVo> list)
    {
        // Same flow as SetGotTiles but for titles not yet held; here the delayed step checks that
        // the ScrollRect exists before moving it.
        bool active = list.Count > 0 ? false : true;
        this.SetNothing(active);

        ScrollDynamicContent scrollContent = m_unGotDynamicContent;

        if (scrollContent == null)
        {
            return;
        }

        // 设置 itemView 物品详情界面
        scrollContent.initItemView = (int nIndex, Transform item) =>
        {
            if (nIndex < 0 || nIndex > list.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            TitleCfgVo vo = list[nIndex];

            ChangeTitleItemView equipItemView = item.GetComponent<ChangeTitleItemView>();

            if (equipItemView == null)
            {
                equipItemView = GoHelper.Add<ChangeTitleItemView>(item);
            }
            equipItemView.Title = title;
            equipItemView.UnGotVo = vo;
            equipItemView.SetUnGotData();
        };

        scrollContent.Init(list.Count, false);

        // 重新定位滚动窗口显示滚到顶部
        Sequence _sequence = DOTween.Sequence();
        _sequence.AppendInterval(0.1f).OnComplete(() =>
        {
            ScrollRect _scrollRect = m_unGotContent.GetComponent<ScrollRect>();
            if (_scrollRect != null)
            {
                _scrollRect.verticalNormalizedPosition = 1;
            }
            scrollContent.Init(list.Count, false);
        });
    }

    private void SetNothing(bool active)
    {
        m_emptyTips.gameObject.SetActive(active);
    }
}
