/*
 * Scrolling list of the guild's members. Active first draws the list cached in GuildProxy. It then
 * asks the server for fresh members and, when they arrive, redraws the list and sends the
 * view_guild_update_info notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuildMemberView : UIView {

	ScrollDynamicContent m_contentDynamic;


	public GuildMemberView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal) {
        UIName = "UI_GuildMember";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    void ShowList() {
        var proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        List<GuildMemberVo> memberList = proxy.GetMembers();

        // The callback captures this memberList, so each ShowList call replaces it. Indexes
        // outside the list are logged and those rows are left unchanged. Rows are reused: a row's
        // GuildMemberItemView is added and bound only the first time the row is seen, and later
        // calls just reassign MemberInfo.
        m_contentDynamic.initItemView = (int nIndex, Transform item) => {
            if (nIndex < 0 || nIndex >= memberList.Count) {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            GuildMemberItemView memberView = item.gameObject.GetComponent<GuildMemberItemView>();
            if (memberView == null) {
                memberView = item.gameObject.AddComponent<GuildMemberItemView>();
                memberView.BindWidgets();
            }
            memberView.MemberInfo = memberList[nIndex];
            memberView.ShowInfo();
        };
        m_contentDynamic.Init(memberList.Count, false);
    }
    

    public override void Awake(GameObject go) {
		base.Awake (go);
		BindWidgets ();
	}
	
	void BindWidgets()
	{
		m_contentDynamic = GoHelper.Get<ScrollDynamicContent>(transform, "content_menber", false);
		// Starts with zero rows so nothing shows before Active fills the list.
		m_contentDynamic.Init(0, false);
	}

    public override void Active() {
		base.Active ();
        ShowList();

        var proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        proxy.SendMembers(() => {
            ShowList();
            AppFacade.Instance.SendNotification("view_guild_update_info");
            });
	}

	public override void Refresh() {
		base.Refresh ();
	}

	public override void Hide() {
		base.Hide ();
	}
}
