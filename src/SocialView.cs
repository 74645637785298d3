/*
 * Shows the social screen with friend, enemy and blacklist pages switched by three toggles, an
 * empty-list hint, and an invite-notice button. The constructor registers SocialViewCommand, Awake
 * sends COMMAND_SOCIAL so a SocialMediator is created around this view, and Active then asks for
 * the initial tab and all three lists. Toggle listeners track the current tab and request a
 * redraw, while the mediator pushes data back through the OnUpdate methods and CheckFriends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System.Collections.Generic;
using Hall;

public class SocialView : UIView
{
	Transform m_friendNode;
	FriendView m_friendView;
	Toggle m_friendTog;
	Transform m_enemyNode;
	EnemyView m_enemyView;
	Toggle m_enemyTog;
	Transform m_blackNode;
	BlackView m_blackView;
	Toggle m_blackTog;

	Transform m_nothingNode;
	TextMeshProUGUI m_nothingText;

	TButton m_btnInviteNotice;

	SocialTab m_curTab;
	/// <summary>
	/// Registering the command here lets Awake's COMMAND_SOCIAL notification create the mediator.
	/// </summary>
	public SocialView () : base (UIType.Normal, UIMode.HideOther, UICollider.Normal) {
		UIName = "UI_Social";
		UIPath = PathUtil.GetUIPath (UIName);
		AppFacade.Instance.RegisterCommand (AppFacade.COMMAND_SOCIAL, typeof(SocialViewCommand));
	}
	private void BindWidgets()
	{
		m_nothingNode = GoHelper.Get<Transform> (this.transform, "node_nothing");
		m_nothingText = GoHelper.Get<TextMeshProUGUI> (m_nothingNode, "txt_nothing");

		m_friendNode = GoHelper.Get<Transform> (this.transform, "node_friend");
		m_friendView = m_friendNode.GetComponent<FriendView> ();
		// Reuses a FriendView already on the node, or adds one if none is present.
		if (m_friendView == null) {
			m_friendView = GoHelper.Add<FriendView> (m_friendNode);
		}
		m_friendView.InitView ();
		m_friendTog = GoHelper.Get<Toggle> (this.transform, "tog_friend");
		// m_curTab changes only here and in the two listeners below, so the current tab follows
		// whichever toggle turns on, and its page shows.
		m_friendTog.onValueChanged.AddListener ((bool isOn) => {
			if (isOn) {
				m_curTab = SocialTab.Friend;
				SelectTog (SocialTab.Friend);
				MgrHelper.Sound.PlayOnClick();
				AppFacade.Instance.SendNotification(NotiConst.VIEW_SOCIAL_UPDATE_FRIEND_LIST);
			}
		});

		m_enemyNode = GoHelper.Get<Transform> (this.transform, "node_enemies");
		m_enemyView = m_enemyNode.GetComponent<EnemyView> ();
		if (m_enemyView == null) {
			m_enemyView = GoHelper.Add<EnemyView> (m_enemyNode);
		}
		m_enemyView.InitView ();
		m_enemyTog = GoHelper.Get<Toggle> (this.transform, "tog_enemies");
		m_enemyTog.onValueChanged.AddListener ((bool isOn) => {
			if (isOn) {
				m_curTab = SocialTab.Enemy;
				SelectTog (SocialTab.Enemy);
				MgrHelper.Sound.PlayOnClick();
				AppFacade.Instance.SendNotification(NotiConst.VIEW_SOCIAL_UPDATE_ENEMY_LIST);
			}
		});

		m_blackNode = GoHelper.Get<Transform> (this.transform, "node_blacklist");
		m_blackView = m_blackNode.GetComponent<BlackView> ();
		if (m_blackView == null) {
			m_blackView = GoHelper.Add<BlackView> (m_blackNode);
		}
		m_blackView.InitView ();
		m_blackTog = GoHelper.Get<Toggle> (this.transform, "tog_blacklist");
		m_blackTog.onValueChanged.AddListener ((bool isOn) => {
			if (isOn) {
				m_curTab = SocialTab.Black;
				SelectTog (SocialTab.Black);
				MgrHelper.Sound.PlayOnClick();
				AppFacade.Instance.SendNotification(NotiConst.VIEW_SOCIAL_UPDATE_BLACK_LIST);
			}
		});
		m_btnInviteNotice = GoHelper.Get<TButton> (this.transform, "btn_invteNotice");
		m_btnInviteNotice.gameObject.SetActive (false);
		// The callback handed to InviteMessageView hides this button once the proxy has no invite
		// messages left.
		m_btnInviteNotice.onClick.AddListener (delegate {
			var proxy = AppFacade.Instance.RetrieveProxy (PersonalTableProxy.NAME) as PersonalTableProxy;
			var callback = new InviteMessageCallBack();
			callback.action = delegate {
				if (proxy.InviteMessages.Count <= 0)
					m_btnInviteNotice.gameObject.SetActive(false);
			};
			UIMgr.Instance.Show<InviteMessageView>(callback);
		});
	}
	/// <summary>
	/// Setting a toggle's isOn to a new value fires its listener, which sets m_curTab and calls
	/// back here. The nested call sets the same values, so the recursion stops there.
	/// </summary>
	public void SelectTog(SocialTab tab)
	{
		m_friendTog.isOn = tab == SocialTab.Friend ? true : false;
		m_enemyTog.isOn = tab == SocialTab.Enemy ? true : false;
		m_blackTog.isOn = tab == SocialTab.Black ? true : false;

		m_friendNode.gameObject.SetActive (tab == SocialTab.Friend ? true : false);
		m_enemyNode.gameObject.SetActive (tab == SocialTab.Enemy ? true : false);
		m_blackNode.gameObject.SetActive (tab == SocialTab.Black ? true : false);
	}
	public void SetNoticeActive(bool hasNotice)
	{
		m_btnInviteNotice.gameObject.SetActive (hasNotice);
	}
	/// <summary>
	/// needReset is passed to FriendView.UpdateList. UpdateFriend in the mediator passes false.
	/// </summary>
	public void OnUpdateFriend(List<BriefUserInfoVo> friends, int max, int req, bool needReset = true)
	{
		m_friendView.BriefUserInfos = friends;
		m_friendView.Max = max;
		m_friendView.Cur = req;
		m_friendView.UpdateList (needReset);
	}
	public void OnUpdateEnemy(List<EnemyVo> enemies, int max, int req)
	{
		m_enemyView.EnemyInfos = enemies;
		m_enemyView.Max = max;
		m_enemyView.Cur = req;
		m_enemyView.UpdateList ();
	}
	public void OnUpdateBlack(List<BriefUserInfoVo> friends, int max, int req)
	{
		m_blackView.BriefUserInfos = friends;
		m_blackView.Max = max;
		m_blackView.Cur = req;
		m_blackView.UpdateList ();
	}
	public void ShowReqTips(bool show)
	{
		m_friendView.ShowReqTips (show);
	}
	public void ShowDelBtn(bool show)
	{
		m_friendView.ShowDelBtn (show);
	}
	/// <summary>
	/// true shows the hint node. The text is updated even when the node is hidden.
	/// </summary>
	public void CheckFriends(bool active, LanguageVo lan)
	{
		m_nothingNode.gameObject.SetActive (active);
		UIHelper.SetText (m_nothingText, lan);
	}
	public SocialTab GetCurrTab()
	{
		return m_curTab;
	}
	#region override function
	public override void Awake (GameObject go)
	{
		base.Awake (go);
		go.AddComponent<ScreenSafeAreaAdapter> ();
		// COMMAND_SOCIAL is sent before BindWidgets, so the mediator exists before any toggle
		// listener or Active sends social notifications.
		AppFacade.Instance.SendNotification (AppFacade.COMMAND_SOCIAL, this);
		BindWidgets ();
	}
	public override void Active ()
	{
		base.Active ();
		// INIT_VIEW goes first so the friend toggle is on before the lists are requested. The get
		// handlers refresh the hint only for the tab held in m_curTab.
		AppFacade.Instance.SendNotification (NotiConst.VIEW_SOCIAL_INIT_VIEW, SocialTab.Friend);
		AppFacade.Instance.SendNotification (NotiConst.VIEW_SOCIAL_GET_FRIEND_LIST);
		AppFacade.Instance.SendNotification (NotiConst.VIEW_SOCIAL_GET_ENEMY_LIST);
		AppFacade.Instance.SendNotification (NotiConst.VIEW_SOCIAL_GET_BLACK_LIST);
		var proxy = AppFacade.Instance.RetrieveProxy (PersonalTableProxy.NAME) as PersonalTableProxy;
		bool hasNotice = proxy.InviteMessages.Count > 0;
		m_btnInviteNotice.gameObject.SetActive (hasNotice);
	}
	public override void Refresh ()
	{
		base.Refresh ();
	}
	public override void Hide ()
	{
		base.Hide ();
	}
	#endregion
}
