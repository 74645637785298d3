/*
 * Window that lists pending guild join requests, with a toggle for automatic acceptance. Each
 * Active sets the toggle from the guild profile and shows it only to roles allowed to change it.
 * It also rebuilds the recycled scroll list from RequestList. Hide compares the toggle with the
 * profile and sends a change only when they differ, then sends "view_guild_update_info".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildApplyView : UIView
{
    private ScrollDynamicContent m_contentDynamic;
    private Toggle m_togAuto;
    private Transform m_nothing;

    public GuildApplyView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_GuildApply";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    private void ShowList()
    {
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME)
            as GuildProxy;
        // A null RequestList counts as empty, so the empty-state node shows.
        List<GuildRequestVo> requestList = proxy.RequestList != null ? proxy.RequestList : new List<GuildRequestVo>();

        // Rows are recycled. A row gets its GuildApplyItemView and bound widgets only the first
        // time; after that it just receives new data.
        m_contentDynamic.initItemView = (nIndex, item) =>
        {
            if (nIndex < 0 || nIndex >= requestList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            GuildApplyItemView script = item.gameObject.GetComponent<GuildApplyItemView>();
            if(script == null)
            {
                script = item.gameObject.AddComponent<GuildApplyItemView>();
                script.BindWidgets();
            }

            script.RequestInfo = requestList[nIndex];
            script.ShowInfo();
        };

        // Rows read the captured requestList, so a later change to RequestList needs another
        // ShowList.
        m_contentDynamic.Init(requestList.Count, false);

        m_nothing.gameObject.SetActive(requestList.Count == 0 ? true : false);
    }

    private void ShowInfo()
    {
        GuildProxy proxy    = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME)
            as GuildProxy;

        m_togAuto.isOn      = proxy.Info.profile.autoJoin;

        bool visible        = GuildUtil.CanSetAutoJoin(proxy.UserInfoResult.role);
        m_togAuto.gameObject.SetActive(visible);
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        BindWidgets();
    }

    private void BindWidgets()
    {
        m_contentDynamic                = GoHelper.Get<ScrollDynamicContent>(transform, "content_apply");
        // The list starts empty, so no rows show before the first ShowList.
        m_contentDynamic.Init(0, false);

        m_togAuto                       = GoHelper.Get<Toggle>(transform, "tog_pass_all");
        m_nothing                       = GoHelper.Get<Transform>(transform, "node_nothing");
    }

    public override void Active()
    {
        base.Active();
        ShowInfo();
        ShowList();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
        
        GuildProxy proxy                = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME)
            as GuildProxy;

        if (proxy.Info.profile.autoJoin != m_togAuto.isOn)
        {
            proxy.SendAutoJoin(m_togAuto.isOn);
        }

        AppFacade.Instance.SendNotification("view_guild_update_info");
    }
}
