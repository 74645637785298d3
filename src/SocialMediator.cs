/*
 * Connects SocialView to the friend, enemy and blacklist proxies through notifications. Get
 * notifications ask a proxy to send its data, and update notifications redraw the matching page
 * from what the proxy holds, then refresh the empty-list hint. The mediator also keeps the uids
 * ticked for deletion, which control the delete button and are sent together in one request. Every
 * notification is ignored while the view is inactive, and the hint changes only for the tab
 * currently shown.
 */
using System.Collections;
using System.Collections.Generic;
using Hall;

public class SocialMediator : Mediator
{
	/// <summary>
	/// Declared with new to hide the base NAME, and passed to the base constructor as this
	/// mediator's registration name.
	/// </summary>
	public new const string NAME = "SocialMediator";
	/// <summary>
	/// Holds uids as strings, converted from ints on selection and parsed back with int.Parse when
	/// used. It is cleared when the friend list is fetched or redrawn and after a delete is sent.
	/// </summary>
	private List<string> m_deleteFriendUids = new List<string> ();
	public SocialMediator(SocialView mainView) : base(NAME, mainView) {

	}
	SocialView View
	{
		get
		{
			return (SocialView)ViewComponent;
		}
	}
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	public override IList<string> ListNotificationInterests ()
	{
		IList<string> list = new List<string>();
		list.Add(NotiConst.VIEW_SOCIAL_INIT_VIEW);
		list.Add(NotiConst.VIEW_SOCIAL_GET_FRIEND_LIST);
		list.Add(NotiConst.VIEW_SOCIAL_UPDATE_FRIEND_LIST);
		list.Add(NotiConst.VIEW_FRIEND_DEL_SELECT);
		list.Add(NotiConst.VIEW_FRIEND_DEL_SEND_DEL);
		list.Add(NotiConst.VIEW_FRIEND_DEL_SEND_DEL_RES);
		list.Add(NotiConst.VIEW_SOCIAL_UPDATE_FRIEND_REQ_TIPS);
		list.Add(NotiConst.VIEW_SOCIAL_GET_ENEMY_LIST);
		list.Add(NotiConst.VIEW_SOCIAL_UPDATE_ENEMY_LIST);
		list.Add(NotiConst.VIEW_SOCIAL_ENEMY_OPER_STATE);
		list.Add(NotiConst.VIEW_SOCIAL_GET_BLACK_LIST);
		list.Add(NotiConst.VIEW_SOCIAL_UPDATE_BLACK_LIST);
		list.Add(Game.NotiConst.VIEW_B2_TABLE_INVITE_NOTICE);
		return list;
	}
	public override void HandleNotification (INotification noti)
	{
		// Nothing is queued while the view is hidden, and Active requests the lists again when the
		// view is shown.
		if (!View.isActive ()) {
			return;
		}
		switch (noti.Name) {
		case NotiConst.VIEW_SOCIAL_INIT_VIEW:
			OnInitView ((SocialTab)noti.Body);
			break;
		case NotiConst.VIEW_SOCIAL_GET_FRIEND_LIST:
			GetFriendList ();
			AppFacade.Instance.SendNotification (NotiConst.VIEW_INIT_COIN_GEN);
			break;
		case NotiConst.VIEW_SOCIAL_UPDATE_FRIEND_LIST:
			OnUpdateFriend ();
			break;
		case NotiConst.VIEW_FRIEND_DEL_SELECT:
			// The body must be a KeyValuePair<bool, int>. For example, (true, 42) adds "42" and
			// (false, 42) removes it.
			OnSelectDeleteFriends ((KeyValuePair<bool, int>)noti.Body);
			break;
		case NotiConst.VIEW_FRIEND_DEL_SEND_DEL:
			SendFriendDelete ();
			break;
		case NotiConst.VIEW_FRIEND_DEL_SEND_DEL_RES:
			OnDeleteFriend ();
			break;
		case NotiConst.VIEW_SOCIAL_UPDATE_FRIEND_REQ_TIPS:
			UpdateReqTips ();
			break;
		case NotiConst.VIEW_SOCIAL_GET_ENEMY_LIST:
			GetEnemyList ();
			break;
		case NotiConst.VIEW_SOCIAL_UPDATE_ENEMY_LIST:
			OnUpdateEnemy ();
			break;
		case NotiConst.VIEW_SOCIAL_ENEMY_OPER_STATE:
			EnemyOperState ((EnemyOperation)noti.Body);
			break;
		case NotiConst.VIEW_SOCIAL_GET_BLACK_LIST:
			GetBlackList (); 
			break;
		case NotiConst.VIEW_SOCIAL_UPDATE_BLACK_LIST:
			OnUpdateBlack ();
			break;
		case Game.NotiConst.VIEW_B2_TABLE_INVITE_NOTICE:
			View.SetNoticeActive ((bool)noti.Body);
			break;
		default:
			break;
		}
	}
	void OnInitView(SocialTab tab)
	{
		View.SelectTog (tab);
	}
	#region friend
	private void GetFriendList()
	{
		m_deleteFriendUids.Clear ();
		FriendProxy fp = AppFacade.Instance.RetrieveProxy (FriendProxy.NAME) as FriendProxy;
		fp.SendInfo ();

		// The empty hint is computed from whatever list the proxy holds at this moment.
		CheckFriends (SocialTab.Friend);
    }
	void GetEnemyList()
	{
		EnemyProxy ep = AppFacade.Instance.RetrieveProxy (EnemyProxy.NAME) as EnemyProxy;
		ep.SendInfo ();

		CheckFriends (SocialTab.Enemy);
	}
	void GetBlackList()
	{
		BlackProxy bp = AppFacade.Instance.RetrieveProxy (BlackProxy.NAME) as BlackProxy;
		bp.SendInfo ();
	}
	void OnUpdateFriend()
	{
		ServCfgProxy scp = AppFacade.Instance.RetrieveProxy (ServCfgProxy.NAME) as ServCfgProxy;
		FriendProxy fp = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
		View.OnUpdateFriend (fp.GetFriendList(), fp.GetFriendMax(), fp.GetFriendList().Count);
		// Every friend redraw also requests recommendations.
		fp.SendRecommend ();
		m_deleteFriendUids.Clear ();

		// With no pending invitations, the request tip hides and VIEW_HALL_MASK_SOCIAL_STATE is
		// sent.
		if (fp.Invitations.Count <= 0) {
			View.ShowReqTips (false);
			AppFacade.Instance.SendNotification (NotiConst.VIEW_HALL_MASK_SOCIAL_STATE);
		} else {
			View.ShowReqTips (true);
		}
		CheckFriends (SocialTab.Friend);
	}
	/// <summary>
	/// Same redraw as OnUpdateFriend but with needReset false, and without touching the selection
	/// or the request tip; the empty hint follows the list.
	/// </summary>
	public void UpdateFriend()
	{
		FriendProxy fp = AppFacade.Instance.RetrieveProxy (FriendProxy.NAME) as FriendProxy;
		View.OnUpdateFriend (fp.GetFriendList(), fp.GetFriendMax(), fp.GetFriendList().Count, false);
		CheckFriends (SocialTab.Friend);
	}
	private void OnUpdateEnemy()
	{
		// Enemy updates are ignored unless the enemy tab is current. The page max is fixed at 5.
		if (View.GetCurrTab () == SocialTab.Enemy) {
			EnemyProxy ep = AppFacade.Instance.RetrieveProxy (EnemyProxy.NAME) as EnemyProxy;
			View.OnUpdateEnemy (ep.EnemyInfos, 5, ep.EnemyInfos.Count);
			CheckFriends (SocialTab.Enemy);
		}
	}
	/// <summary>
	/// All four outcomes use a green tip. The text is chosen by whether the operation succeeded and
	/// whether it was a trace or a cancel.
	/// </summary>
	private void EnemyOperState(EnemyOperation state)
	{
		if (state.result) {
			if (state.trace) {
				TipsNoticeView.Instance.ShowTipsGreen (I18nCfg.GetI18nWithLang (I18nName.TxtTraceSuccess));
			} else {
				TipsNoticeView.Instance.ShowTipsGreen (I18nCfg.GetI18nWithLang (I18nName.TxtTraceCancelSuccess));
			}
		} else {
			if (state.trace) {
				TipsNoticeView.Instance.ShowTipsGreen (I18nCfg.GetI18nWithLang (I18nName.TxtTraceFailed));
			} else {
				TipsNoticeView.Instance.ShowTipsGreen (I18nCfg.GetI18nWithLang (I18nName.TxtTraceCancelFailed));
			}
		}
	}
	private void OnUpdateBlack()
	{
		ServCfgProxy scp = AppFacade.Instance.RetrieveProxy (ServCfgProxy.NAME) as ServCfgProxy;
		BlackProxy bp = AppFacade.Instance.RetrieveProxy(BlackProxy.NAME) as BlackProxy;
		View.OnUpdateBlack (bp.Blacks, bp.GetBlackMax(), bp.Blacks.Count);
	    CheckFriends (SocialTab.Black);
	}
	private void OnSelectDeleteFriends(KeyValuePair<bool, int> kvp)
	{
		if (kvp.Key) {
			// The Contains checks keep the list free of duplicates and make removing an unselected
			// uid do nothing.
			if (!m_deleteFriendUids.Contains (kvp.Value.ToString())) {
				m_deleteFriendUids.Add (kvp.Value.ToString ());
			}
		} else {
			if (m_deleteFriendUids.Contains (kvp.Value.ToString())) {
				m_deleteFriendUids.Remove (kvp.Value.ToString ());
			}
		}
 		// The delete button shows while at least one friend is selected.
 		View.ShowDelBtn (m_deleteFriendUids.Count > 0 ? true : false);
	}
	private void SendFriendDelete()
	{
		FriendProxy fp = AppFacade.Instance.RetrieveProxy (FriendProxy.NAME) as FriendProxy;
		// The whole selection goes out in one request, then each uid is removed from the proxy's
		// local list one by one before the selection is cleared.
		fp.SendDel (m_deleteFriendUids);
		for (int i = 0; i < m_deleteFriendUids.Count; i++) {
			int uid = int.Parse (m_deleteFriendUids [i]);
			fp.DelFriends (uid);
		}
		m_deleteFriendUids.Clear ();
		View.ShowReqTips (false);
	}
	/// <summary>
	/// Scans the selection linearly and parses each entry for comparison.
	/// </summary>
	public bool IsInDeleteList(int uid)
	{
		foreach (string i in m_deleteFriendUids) {
			int v_uid = int.Parse (i);
			if (v_uid == uid)
				return true;
		}
		return false;
	}
	private void OnDeleteFriend()
	{
		TipsNoticeView.Instance.ShowTipsGreen (I18nCfg.GetI18nWithLang(I18nName.TxtFriendDeleteSucc));
	    OnUpdateFriend ();
	    CheckFriends (SocialTab.Friend);
	}
	private void UpdateReqTips()
	{
		FriendProxy fp = AppFacade.Instance.RetrieveProxy (FriendProxy.NAME) as FriendProxy;
		View.ShowReqTips (fp.Invitations.Count <= 0 ? false : true);
	}
	private void CheckFriends(SocialTab tab)
	{
		// The hint is left unchanged for any tab that is not current. The final else covers the
		// blacklist and any other tab value, and the hint shows when the count is 0.
		if (View.GetCurrTab () != tab)
			return;

		int count = 0;
		LanguageVo lan = new LanguageVo();
		if (tab == SocialTab.Friend) {
			FriendProxy fp = AppFacade.Instance.RetrieveProxy (FriendProxy.NAME) as FriendProxy;
			count = fp.GetFriendList ().Count;
			lan = I18nCfg.GetI18n(I18nName.TxtNoFriend);
		}
		else if (tab == SocialTab.Enemy) {
			EnemyProxy ep = AppFacade.Instance.RetrieveProxy (EnemyProxy.NAME) as EnemyProxy;
			count = ep.EnemyInfos.Count;
			lan = I18nCfg.GetI18n(I18nName.TxtNoEnemy);
		}
		else {
			BlackProxy bp = AppFacade.Instance.RetrieveProxy (BlackProxy.NAME) as BlackProxy;
			count = bp.Blacks.Count;
			lan = I18nCfg.GetI18n(I18nName.TxtNoBlack);
		}
		
		View.CheckFriends (count > 0 ? false : true, lan);
	}
	#endregion
}
