/*
 * Shows the end-of-round result panel: the local player's outcome, coin or score change,
 * multiplier, rewards and role animation, plus the other three seats, and it sets up the
 * play-again button for the next step. The constructor registers the show and close commands.
 * Awake binds every widget by child name and then sends the show command. Each Active call runs
 * InitView, which reads Data as an AllMovedRes and fills the seats through ShowResultInfo; that
 * call's Me branch runs ShowMeInfo, which stores the per-round state (m_mePlayer, m_isWin, coin
 * values) that ShowReward and the button logic read afterwards. SetGameAgainValid asks the
 * personal-room, cup-room and bankruptcy handlers in that order, and the first one that returns
 * true owns the button. Otherwise it may arm a 3-second auto-next sequence and a server-deadline
 * countdown. The flags canBackToHall and isEnd, the auto-next sequence and the timer are shared by
 * the leave, continue and countdown paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Spine.Unity;
using Spine;

/// <summary>
/// The view is a Normal UIView with no mode action and no collider. Per-round state lives in fields
/// that InitView and ShowMeInfo overwrite on every Active call rather than in new objects.
/// </summary>
public class ResultView : UIView {
	/// <summary>
	/// Numeric suffix of the clip now playing, starting at 1; OnComplete raises it to chain clips
	/// such as "Win_1" then "Win_2".
	/// </summary>
	private int m_curAniChildIndex = 1;
	/// <summary>
	/// ChangeBtnAgainState adds the skill coin to this value before it rebuilds the play-again
	/// button.
	/// </summary>
	private int m_myCoin = 0;// 记录我的金币，用于重新发送好友等操作
	/// <summary>
	/// Its sign picks the win or lose wording in ShowMeInfo, and ShowSkillRegalView passes it on
	/// unchanged.
	/// </summary>
	private int m_myResultCoin = 0;// 游戏输赢结果
	/// <summary>
	/// Set from B2TableUtil.IsWin in ShowMeInfo; it picks skill type 1 (win) or 2 (lose), the title
	/// node and the win or lose role animation.
	/// </summary>
	private bool m_isWin = false;// 是否胜利
	/// <summary>
	/// Kept so that ChangeBtnAgainState can rebuild the button with the same next-round flag the
	/// server sent.
	/// </summary>
	private bool m_requestNext = false;// 是否有下一局
	private Transform m_nodeRole;// 显示角色图片
	private Spine.Unity.SkeletonGraphic m_roleSkeleton;
	/// <summary>
	/// Holds the exact delegate added to the skeleton's Complete event, so that RemoveTrackEntry
	/// can unsubscribe it; otherwise each new clip would add one more OnComplete handler.
	/// </summary>
	Spine.AnimationState.TrackEntryDelegate m_trackEntry = null;
	private Image m_imgMeBg;// 区分标题
	private Image m_imgMeBg2;// 区分标题
	private ResultItemView m_me;
	private Text m_txtCoin;
	private Transform m_boxContent;// 奖励宝箱
	private Transform m_boxTemplate;
	private TButton m_btnTreasure;// 宝箱按钮
	/// <summary>
	/// Shows the total multiplier built in ShowResultInfo.
	/// </summary>
	private TextMeshProUGUI m_txtMultNum;
	private Text revengeSuccessTex;
	private Text revengeFailedTex;

	private ResultItemView m_pos2;
	private ResultItemView m_pos3;
	private ResultItemView m_pos4;

	// 右上角的倒计时节点
	private Transform m_clockNode;
	// 右上角的倒计时
	private TextMeshProUGUI m_clock;
	// 倒计时辅助工具
	private TimerHelper m_TimerHelper;

	// 再次游戏按钮
	private TButton m_btnGameAgain;
	private TextMeshProUGUI m_txtGameAgain;
	/// <summary>
	/// Null when no auto-next is pending; StopAutoGameSchedule kills it and the completion callback
	/// clears it itself.
	/// </summary>
	private Sequence m_autoGameSeq;// 自动下一局
	/// <summary>
	/// Set to false when the auto-next sequence fires, which makes OnClickLeave ignore clicks;
	/// InitView and the countdown's end set it back to true.
	/// </summary>
	private bool canBackToHall = true;// 是否可以返回大厅

	// 获胜节点
	private Transform m_winNode;
	// 失败节点
	private Transform m_failNode;
	// 相机特效节点
	private Transform m_photoEfx;
	// 技能名称
	private TextMeshProUGUI m_txtSkill;
	// 使用技能
	private TButton m_btnSkill;
	// 技能图标
	private Image m_imgSkillIcon;

	// 开宝箱节点
	private Transform m_nodeTreasure;
	// 开宝箱内容
	private Transform m_treasureContent;
	// 开宝箱模板
	private Transform m_itemTemplate;
	// 展示邀请信息的标志
	private bool m_showInviteNotice = false;

	private Image m_imgExp;// 经验图片

	/// <summary>
	/// Players of the latest result; IsSelfBankruptcy and GetEndRoomType scan it by uid.
	/// </summary>
	private List<AllMovePlayer> m_allPlayers = null;
	/// <summary>
	/// Set in ShowMeInfo; the reward methods and the cup-room leave path read it, so it must be set
	/// before ShowReward runs.
	/// </summary>
	private AllMovePlayer m_mePlayer = null;

	/// <summary>
	/// The two commands are registered here so that the notifications sent in Awake and Hide have
	/// handlers bound to these names.
	/// </summary>
	public ResultView() : base(UIType.Normal, UIMode.DoNothing, UICollider.None) {
		UIPath = PathUtil.GetGameUIPath("UI_Result2");
		AppFacade.Instance.RegisterCommand("COMMAND_B2TBALE_ROUND_RESULT", typeof(ResultViewCommand));
		AppFacade.Instance.RegisterCommand("COMMAND_CLOSE_B2TABLE_ROUND_RESULT", typeof(ResultViewDestoryCommand));
	}

	public override void Awake(GameObject go) {
		base.Awake(go);
		go.AddComponent<ScreenSafeAreaAdapter>();
		BindWidgets();
		// Sent only after BindWidgets, so a handler that receives this view finds its widget
		// fields already set.
		AppFacade.Instance.SendNotification("COMMAND_B2TBALE_ROUND_RESULT", this);

	}

	/// <summary>
	/// Each lookup is by child name under this view or under the shared template root. The four
	/// seat panels reuse a ResultItemView already on the object or add one, then get Initwidget and
	/// a fixed seat: Me, Next, Face and Front.
	/// </summary>
	private void BindWidgets() {
		m_winNode = GoHelper.Get<Transform>(this.transform, "node_title_win");
		m_failNode = GoHelper.Get<Transform>(this.transform, "node_title_lose");

		Transform nodeMiddle = GoHelper.Get<Transform>(this.transform, "node_result");
		revengeSuccessTex = nodeMiddle.Find("img_bg_me_2/revenge_success").GetComponent<Text>();
		revengeFailedTex = nodeMiddle.Find("img_bg_me_2/revenge_failed").GetComponent<Text>();
		
		m_nodeRole = GoHelper.Get<Transform>(this.transform, "node_role");

		var imgMeBg2Go = GoHelper.GetGo(nodeMiddle, "img_bg_me_2");
		// The panel ends up with a ResultItemView either way, so Initwidget and SetSite below
		// always have a target.
		m_me = imgMeBg2Go.GetComponent<ResultItemView>();
		if (m_me == null) {
			m_me = GoHelper.Add<ResultItemView>(imgMeBg2Go);
		}
		m_me.Initwidget();
		m_me.SetSite(enTableSite.Me);
		
		m_imgMeBg = GoHelper.Get<Image>(this.transform, "img_bg_me_1");
		m_imgMeBg2 = GoHelper.Get<Image>(m_imgMeBg, "img_bg_2");
		m_txtCoin = GoHelper.Get<Text>(m_imgMeBg, "txt_win_num");

		m_boxContent = GoHelper.Get<Transform>(m_imgMeBg, "reward_box");
		// Both templates come from varBridge.ViewTemplateRoot and are cloned for each reward row.
		// The templates themselves are never parented here.
		m_boxTemplate = GoHelper.Get<Transform>(varBridge.ViewTemplateRoot, "reward_item_temp");
		m_btnTreasure = GoHelper.Get<TButton>(m_imgMeBg, "btn_tresure");
		m_txtMultNum = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_multiple_num");
		// Only opens the treasure panel; ShowReward decides whether this button is visible at all.
		m_btnTreasure.onClick.AddListener(()=>m_nodeTreasure.gameObject.SetActive(true));
		
		var imgPos2Go = GoHelper.GetGo(nodeMiddle, "img_bg_other_1");
		m_pos2 = imgPos2Go.GetComponent<ResultItemView>();
		if (m_pos2 == null) {
			m_pos2 = GoHelper.Add<ResultItemView>(imgPos2Go);
		}
		m_pos2.Initwidget();
		m_pos2.SetSite(enTableSite.Next);

		var imgPos3Go = GoHelper.GetGo(nodeMiddle, "img_bg_other_2");
		m_pos3 = imgPos3Go.GetComponent<ResultItemView>();
		if (m_pos3 == null) {
			m_pos3 = GoHelper.Add<ResultItemView>(imgPos3Go);
		}
		m_pos3.Initwidget();
		m_pos3.SetSite(enTableSite.Face);

		var imgPos4Go = GoHelper.GetGo(nodeMiddle, "img_bg_other_3");
		m_pos4 = imgPos4Go.GetComponent<ResultItemView>();
		if (m_pos4 == null) {
			m_pos4 = GoHelper.Add<ResultItemView>(imgPos4Go);
		}
		m_pos4.Initwidget();
		m_pos4.SetSite(enTableSite.Front);

		m_clockNode = GoHelper.Get<Transform>(this.transform, "img_bg_countdown");
		m_clock = GoHelper.Get<TextMeshProUGUI>(m_clockNode, "txt_countdown");

		m_btnGameAgain = GoHelper.Get<TButton>(this.transform, "btn_again_1");
		m_txtGameAgain = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_again_1");

		var btnNoGameAgain = GoHelper.Get<TButton>(this.transform, "btn_again_2");
		// The second play-again button is always hidden; only btn_again_1 is wired up.
		btnNoGameAgain.gameObject.SetActive(false);

		var backBtn = GoHelper.Get<TButton>(this.transform, "btn_back");
		// Listeners are cleared first so that leaving is the only action on the back button.
		backBtn.onClick.RemoveAllListeners();
		backBtn.onClick.AddListener(OnClickLeave);

		m_btnSkill = GoHelper.Get<TButton>(this.transform, "btn_skill");
		m_txtSkill = GoHelper.Get<TextMeshProUGUI>(m_btnSkill, "txt_skill_name");
		m_imgSkillIcon = GoHelper.Get<Image>(m_btnSkill, "img_icon_skill");
		// The skill type follows the round outcome, 1 if won and 2 if lost. When the config has a
		// skill for that type and level, the auto-next sequence is killed first so the table does
		// not move on while the use request is out, then the request is sent and the button
		// hidden. With no skill found, a red tip is shown and the button stays.
		m_btnSkill.onClick.AddListener(() => {
			var skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
			var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
			var skillType = m_isWin ? 1 : 2;
			var skillInfo = skillProxy.GetInfo(skillType);	
			var skill = servCfgProxy.Cfg.skill.GetSkill(skillInfo.typeId, skillInfo.level);
			if (skill != null) {
				StopAutoGameSchedule();
				skillProxy.SkillUseReq(m_isWin ? 1 : 2);
				m_btnSkill.gameObject.SetActive(false);
			} else {
				TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_skill_user_over"), 0);
			} 
		});

		m_nodeTreasure = GoHelper.Get<Transform>(this.transform, "node_treasure");
		m_treasureContent = GoHelper.Get<Transform>(m_nodeTreasure, "content_treasure_info");
		m_itemTemplate = GoHelper.Get<Transform>(varBridge.ViewTemplateRoot, "item_treasure");
		var treasureMaskBtn = GoHelper.Get<TButton>(this.transform, "img_treasure_mask");
		// Tapping the mask closes the treasure panel that m_btnTreasure opens.
		treasureMaskBtn.onClick.AddListener(() => {
			m_nodeTreasure.gameObject.SetActive(false);
		});

		var shareBtn = GoHelper.Get<TButton>(this.transform, "btn_share");
		// The share button is optional in the prefab, so it is wired only when found.
		if (shareBtn != null) {
			shareBtn.onClick.AddListener(OnClickShare);
		}
		m_imgExp = GoHelper.Get<Image>(this.transform, "img_exp");
	}

	/// <summary>
	/// Ignored while canBackToHall is false, which happens after auto-next fired. A pending invite
	/// notice comes first: the first click only opens InviteMessageView and clears the flag, so a
	/// second click is needed to leave. After that the exit path depends on the table type, and
	/// table types not listed here do nothing beyond stopping the clock and the auto-next sequence.
	/// </summary>
	private void OnClickLeave() {
		if (canBackToHall == false) {
			return;
		}
		// 停止倒计时
		StopClock();
		if (m_showInviteNotice) {
			m_showInviteNotice = false;
			SingletonMonoBehaviour<UIMgr>.Instance.Show<InviteMessageView>();
			return;
		}
		StopAutoGameSchedule();
		switch (MgrHelper.Table.GetTableType()) {
			case TableType.ClassicsRoom:
				AppFacade.Instance.SendNotification("VIEW_B2_RESULT_GO_HALL");
				this.Hide();
				break;
			case TableType.CupRoom:
				// 判断自己是否破产
				var isSelfBankruptcy = m_mePlayer != null && m_mePlayer.result.isBankruptcy;
				SceneUtil.GameCupGotoHall(isSelfBankruptcy);
				this.Hide();
				break;
			case TableType.PersonaRoom:
				var personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
				// An ended room goes straight to the hall. Otherwise the room is exited first, and
				// the hall notification and Hide run only inside the exit callback.
				if (personalTableProxy.GetIsEndRoom()) {
					SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
					this.Hide();
				} else {
					var personalMediator = AppFacade.Instance.RetrieveMediator("PersonalTableMediator") as PersonalTableMediator;
					personalMediator.ExitPersonRoom(() => {
						AppFacade.Instance.SendNotification("VIEW_B2_RESULT_GO_HALL");
						this.Hide();
					});
				}
				break;
		}
	}

	/// <summary>
	/// ShowRole runs after InitView, so it uses the m_isWin value of this round's result.
	/// </summary>
	public override void Active() {
		base.Active();
		InitView();
		ShowRole();
	}

	public override void Refresh() {
		base.Refresh();
	}

	public override void Hide() {
		// Passes true to the base hide and then sends the close command with this view as payload.
		base.Hide(true);
		AppFacade.Instance.SendNotification("COMMAND_CLOSE_B2TABLE_ROUND_RESULT", this);
	}

	/// <summary>
	/// The first pass takes the local player's result string; it stays empty if no player sits at
	/// Me. "win" and "draw" get background set 1/2, and any other value, empty included, gets 7/6.
	/// The skill button shows only in classic rooms when the result is not a draw. The second pass
	/// routes each player to its seat panel, and only the Me seat gets multipliers.
	/// </summary>
	public void ShowResultInfo(AllMovedRes res) {
		Debug.Log("------ OnInitView");
		string result = string.Empty;
		m_allPlayers = res.players;
		foreach (var item in m_allPlayers) {
			var site = MgrHelper.Table.GetPlayerSite(item.player);
			if (site == enTableSite.Me) {
				result = item.result.result;
				break;
			}
		}
		if (result == "win" || result == "draw") {
			m_imgMeBg.sprite = AtlasUtil.GetTableMiniIcon("bg_result_1");
			m_imgMeBg2.sprite = AtlasUtil.GetTableMiniIcon("bg_result_2");
		} else {
			m_imgMeBg.sprite = AtlasUtil.GetTableMiniIcon("bg_result_7");
			m_imgMeBg2.sprite = AtlasUtil.GetTableMiniIcon("bg_result_6");
		}
		if (MgrHelper.Table.GetTableType() == TableType.ClassicsRoom && result != "draw") {
			m_btnSkill.gameObject.SetActive(true);
		} else {
			m_btnSkill.gameObject.SetActive(false);
		}
		foreach (var item in m_allPlayers) {
			var site = MgrHelper.Table.GetPlayerSite(item.player);
			Debug.LogFormat("name = {0}, site = {1}", item.profile.name, site);
			switch (site) {
				case enTableSite.Face:
					m_pos3.Data = item;
					m_pos3.SetUserInfo(result, item, 0, 0);
					break;
				case enTableSite.Front:
					m_pos4.Data = item;
					m_pos4.SetUserInfo(result, item, 0, 0);
					break;
				case enTableSite.Me:
					// Example: a talent multiple of 2 and a random multiple with effectNum 1 and
					// multiple 3 give randMulp 3, so sumMultiple is 2 + 3 + 1 = 6, which is shown
					// on m_txtMultNum.
					var sumMulp = res.multiple.GetTalentSkillMultiple();
					var randMulpTemp = res.multiple.randomMultiple;
					var randMulp = randMulpTemp.effectNum * randMulpTemp.multiple;
					m_me.Data = item;
					var sumMultiple = sumMulp + randMulp + 1;
					// ShowMeInfo runs before m_me.SetUserInfo and sets m_mePlayer and m_isWin,
					// which later steps in InitView depend on.
					ShowMeInfo(item, res.requestNext, res.requestNextDateline, sumMultiple);
					m_me.SetUserInfo(result, item, sumMulp, randMulp);
					break;
				case enTableSite.Next:
					m_pos2.Data = item;
					m_pos2.SetUserInfo(result, item, 0, 0);
					break;
			}
		}
	}

	// 显示技能报纸
	public void ShowSkillRegalView() {
		// The ResultCoin is built inside the callback, so it takes m_isWin and m_myResultCoin as
		// they are when the reply arrives, not when the call is made.
		var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		userProxy.SendMeImportantInfo(() => {
			ResultCoin resultCoin = new ResultCoin();
			resultCoin.isWin = m_isWin;
			resultCoin.coin = m_myResultCoin;
			SingletonMonoBehaviour<UIMgr>.Instance.Show<SkillRegalView>(resultCoin);
		});
	}

	// 每局结束初始化一次界面
	private void InitView() {
		// Resets the per-round flags and hides the revenge texts before the new result is drawn,
		// so nothing from the previous round stays visible.
		AppFacade.Instance.SendNotification("VIEW_B2TABLE_RESULT_INIT");
		canBackToHall = true;
		revengeSuccessTex.gameObject.SetActive(false);
		revengeFailedTex.gameObject.SetActive(false);
		m_showInviteNotice = false;
		if (m_photoEfx != null) {
			m_photoEfx.gameObject.SetActive(false);
		}
		MgrHelper.Sound.PlayCommonEffect(101);
		var res = Data as AllMovedRes;

		// This must come before ShowReward at the end of this method, because ShowReward reads
		// m_mePlayer, which is set only through ShowResultInfo's Me branch.
		ShowResultInfo(res);
		PopupHelper.Popup(this, GoHelper.Get<Transform>(this.transform, "node_content"), true);
		var personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
		// With invites pending, the invite view opens after 2 seconds. Until then the flag makes
		// OnClickLeave open it at once instead of leaving.
		if (personalTableProxy.InviteMessages.Count > 0) {
			m_showInviteNotice = true;
			var sequence = DOTween.Sequence();
			sequence.AppendInterval(2);
			sequence.OnComplete(() => {
				SingletonMonoBehaviour<UIMgr>.Instance.Show<InviteMessageView>();
				m_showInviteNotice = false;
			});
		}
		
		// In a personal room the player states are refreshed and the local ready state is cleared
		// for the next round.
		if (MgrHelper.Table.GetTableType() == TableType.PersonaRoom) {
			var personalMediator = AppFacade.Instance.RetrieveMediator("PersonalTableMediator") as PersonalTableMediator;
			personalMediator.UpdateUserState();
			personalTableProxy.SetPlayerReadyState(false);
		}
		// The treasure panel starts closed each round and opens only from m_btnTreasure.
		m_nodeTreasure.gameObject.SetActive(false);
		ShowReward();
	}

	// 显示自己
	private void ShowMeInfo(AllMovePlayer player, bool requestNext, int requestNextDateline, int sumMultiple) {
		// Caches the values that ChangeBtnAgainState and ShowSkillRegalView reuse later, then
		// builds the play-again button from the coin, bankruptcy and next-round values.
		m_mePlayer = player;
		m_myCoin = player.profile.coin;
		m_myResultCoin = player.result.currency;
		m_requestNext = requestNext;
		SetGameAgainValid(m_myCoin, player.result.isBankruptcy, requestNext, requestNextDateline);

		// 显示技能
		m_isWin = B2TableUtil.IsWin(player);
		m_winNode.gameObject.SetActive(m_isWin);
		m_failNode.gameObject.SetActive(!m_isWin);
		var text = m_isWin ? I18nCfg.GetI18n("txt_skill_name1") : I18nCfg.GetI18n("txt_skill_name2");
		UIHelper.SetText(m_txtSkill, text);
		m_imgSkillIcon.sprite = AtlasUtil.GetItemIcon("icon_skill_" + (m_isWin ? "1" : "2"));
		RevengeResult(player);
		// The unit label defaults to coin. Score-type personal rooms and every cup room use
		// integral, and the cup final stage overrides that with txt_birkin.
		var titleStr = I18nCfg.GetI18n("txt_coin");
		var myTable = MgrHelper.Table.GetTableType();
		if (myTable == TableType.PersonaRoom) {
			var personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
			if (personalTableProxy.isScoerRoom(personalTableProxy.GetRoomType())) {
				titleStr = I18nCfg.GetI18n("txt_integral");
			}
		} else if (myTable == TableType.CupRoom) {
			titleStr = I18nCfg.GetI18n("txt_integral");
			var cupProxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
			if (cupProxy.m_cupRaceStage == enCupRaceStage.FinalRace) {
				titleStr = I18nCfg.GetI18n("txt_birkin");
			}
		}
		CommonTableProxy commonTableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
		// Zero counts as a win. A negative result shows its absolute value with the lose text, so
		// -250 becomes the lose label followed by "250" and the unit.
		if (m_myResultCoin >= 0) {
			var txt1 = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_win"),m_myResultCoin.ToString());
			var txt2 = MultLanguageUtil.Append(txt1,titleStr);
			UIHelper.SetText(m_txtCoin, txt2);
		} else {
			var txt1 = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_lose"),Mathf.Abs(m_myResultCoin).ToString());
			var txt2 = MultLanguageUtil.Append(txt1,titleStr);
			UIHelper.SetText(m_txtCoin, txt2);
		}

		UIHelper.SetText(m_txtMultNum, sumMultiple.ToString());
		ShowRole();
	}

	/// <summary>
	/// Clears the role node, creates the role object for the user's configured role, places it at a
	/// fixed local offset and finds its SkeletonGraphic by the animator name. It then drops the
	/// previous Complete handler and starts the win or lose clip chain.
	/// </summary>
	private void ShowRole() {
		GoHelper.ClearChild(m_nodeRole);
		var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		var roleAnimator = RoleCfg.GetRole(userProxy.UserInfo.role).animator;
		GameObject roleGo = PathUtil.GetRole(roleAnimator);
		roleGo.transform.SetParent(m_nodeRole);
		roleGo.transform.localPosition = new Vector3(-3, -246, 0);
		roleGo.transform.localScale = Vector3.one;
		m_roleSkeleton = GoHelper.Get<SkeletonGraphic>(roleGo.transform, roleAnimator);
		RemoveTrackEntry();

		var showType = m_isWin ? B2TableRoleAniType.Win : B2TableRoleAniType.Lose;
		PlayAnimator((int)showType);
	}

	private void RemoveTrackEntry() {
		if (m_trackEntry != null) {
			m_roleSkeleton.AnimationState.Complete -= m_trackEntry;
			m_trackEntry = null;
		}
	}

	private int m_curAniIndex;

	/// <summary>
	/// Builds "&lt;base&gt;_&lt;suffix&gt;" from m_curAniIndex, which must lie between 0 and 3 to
	/// index the four base names, and m_curAniChildIndex.
	/// </summary>
	string GetAnimateName() {
		var aniNames = new string[] {
			"Idle",
			"Hi",
			"Win",
			"Lose",
		};
		var str = aniNames[m_curAniIndex] + "_" + m_curAniChildIndex;
		return str;
	}

	/// <summary>
	/// The index is reduced modulo 4 and 0 is mapped to 1, so "Idle" is never picked here: 4 gives
	/// 0 and then 1, which is "Hi_1", and 6 gives 2, which is "Win_1". The clip plays once, and the
	/// Complete handler is swapped for a fresh one that chains the next suffix.
	/// </summary>
	void PlayAnimator(int curAniIndex) {
		m_curAniChildIndex = 1;
		m_curAniIndex = curAniIndex;
		m_curAniIndex = m_curAniIndex % 4;
		if (m_curAniIndex == 0) {
			m_curAniIndex = 1;
		}
		var aniName = GetAnimateName();
		m_roleSkeleton.AnimationState.SetAnimation(0, aniName, false);
		this.RemoveTrackEntry();
		m_trackEntry = (TrackEntry trackEntry) => {
			this.OnComplete(trackEntry);
		};
		m_roleSkeleton.AnimationState.Complete += m_trackEntry;
	}

	/// <summary>
	/// Tries the next suffix after each finished clip. If that clip does not exist in the skeleton
	/// data, the suffix steps back and the last clip loops with no handler attached; otherwise the
	/// next clip plays once and the handler is re-added. Example: with Win_1 and Win_2 present and
	/// no Win_3, the view plays Win_1, then Win_2, then loops Win_2.
	/// </summary>
	void OnComplete(TrackEntry trackEntry) {
		this.m_curAniChildIndex += 1;
		var aniName = GetAnimateName();
		if (m_roleSkeleton.Skeleton.Data.FindAnimation(aniName) == null) {
			this.m_curAniChildIndex -= 1;
			m_roleSkeleton.AnimationState.SetAnimation(0, GetAnimateName(), true);
			this.RemoveTrackEntry();
		} else {
			m_roleSkeleton.AnimationState.SetAnimation(0, aniName, false);
			this.RemoveTrackEntry();
			m_trackEntry = (TrackEntry entry) => {
				this.OnComplete(entry);
			};
			m_roleSkeleton.AnimationState.Complete += m_trackEntry;
		}
	}

	/// <summary>
	/// Rebuilds the box strip with one icon per reward source: the normal reward, the lucky-skill
	/// reward and, if present, the type_2 treasure reward.
	/// </summary>
	private void ShowBox() {
		GoHelper.ClearChild(m_boxContent);
		ShowRewardBox(m_mePlayer.result.reward);
		ShowRewardBox(m_mePlayer.result.luckySkillReward);
		TreasureResult treasure = m_mePlayer.result.treasure;
		if (treasure != null && treasure.type_2 != null) {
			ShowRewardBox(treasure.type_2.reward);
		}
	}

	/// <summary>
	/// Counts box-type entries, not their quantities, and uses the type id of the last box found
	/// for the icon. Example: entries with box ids 101, 101 and 102 give one icon for 102 labelled
	/// "X3". A list with no boxes adds nothing.
	/// </summary>
	private void ShowRewardBox(List<RewardCfgVo> reward) {
		int boxNum = 0;
		int boxType = 0;
		foreach (var rewardVo in reward) {
			var itemType = ItemUtil.GetItemType(rewardVo.type_id.ToString());
			if (itemType == enItemType.enItemType_Box) {
				boxType = rewardVo.type_id;
				boxNum += 1;
			}
		}
		if (boxNum > 0) {
			var itemGeneralVo = ItemUtil.GetItemGeneralVo(boxType.ToString());
			var boxItem = UnityEngine.Object.Instantiate(m_boxTemplate);
			boxItem.gameObject.SetActive(true);
			boxItem.transform.SetParent(m_boxContent);
			boxItem.transform.localScale = Vector3.one;

			var imgIcon = boxItem.GetComponent<Image>();
			var txtBoxNum = GoHelper.Get<TextMeshProUGUI>(boxItem, "txt_box_num");
			imgIcon.sprite = itemGeneralVo.GetIconSprite();
			UIHelper.SetText(txtBoxNum, "X" + boxNum.ToString());
		}
	}

	/// <summary>
	/// Returns an empty dictionary when there is no treasure. Otherwise it has at most a "coin" key
	/// from type_1 and an "exp" key from type_3, which ShowTreasure turns into rows.
	/// </summary>
	private Dictionary<string, int> GetTreasureReward() {
		Dictionary<string, int> list = new Dictionary<string, int>();
		if (m_mePlayer.result.treasure == null) {
			return list;
		} 
		if (m_mePlayer.result.treasure.type_1 != null) {
			list.Add("coin", m_mePlayer.result.treasure.type_1.coin);
		}
		if (m_mePlayer.result.treasure.type_3 != null) {
			list.Add("exp", m_mePlayer.result.treasure.type_3.exp);
		}
		return list;
	}

	// 显示宝箱
	private void ShowTreasure() {
		// Opens the panel before it is filled, and each call clears the old rows first.
		m_nodeTreasure.gameObject.SetActive(true);

		GoHelper.ClearChild(m_treasureContent);
		var treasureReward = GetTreasureReward();
		Image imgLine = null;
		foreach(KeyValuePair<string, int> entry in treasureReward) {
			var itemTransform = GameObject.Instantiate(m_itemTemplate);
			itemTransform.gameObject.SetActive(true);
			itemTransform.transform.SetParent(m_treasureContent);
			itemTransform.transform.localScale = Vector3.one;
			var imgBox = GoHelper.Get<Image>(itemTransform, "img_treasure");
			var txtExplan = GoHelper.Get<Text>(itemTransform, "txt_explan_treasure");
			imgLine = GoHelper.Get<Image>(itemTransform, "img_line_treasure");
			if (entry.Key == "coin") {
				imgBox.sprite = AtlasUtil.GetItemMiniIcon("img_coin");
				var content = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_gain_coin"), entry.Value.ToString());
				UIHelper.SetText(txtExplan, content);
			} 
			else if (entry.Key == "exp") {
				imgBox.sprite = AtlasUtil.GetTableMiniIcon("exp");
				var content = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_gain_exp"), entry.Value.ToString());
				UIHelper.SetText(txtExplan, content);
			}
		}
		// imgLine ends up as the divider of the last row created, so hiding it removes the
		// trailing line under the final entry; it stays null when there are no rows.
		if (imgLine != null) {
			imgLine.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Merges the normal, lucky-skill and type_2 treasure rewards and adds currency entries for
	/// treasure coin (type_id 1) and exp (type_id 3). Currency rewards become rows in the treasure
	/// panel, and every other reward goes into the box strip next to the coin text.
	/// </summary>
	private void ShowReward() {
		GoHelper.ClearChild(m_treasureContent);
		GoHelper.ClearChild(m_boxContent);
		List<RewardCfgVo> resultListerRewardVo = new List<RewardCfgVo>();
		resultListerRewardVo.AddRange(m_mePlayer.result.reward);
		resultListerRewardVo.AddRange(m_mePlayer.result.luckySkillReward);
		TreasureResult treasure = m_mePlayer.result.treasure;
		if (treasure != null && treasure.type_2 != null) {
			resultListerRewardVo.AddRange(treasure.type_2.reward);
		}
		if (treasure != null && treasure.type_1 != null) {
			// The treasure coin is wrapped as a currency RewardCfgVo so that it takes the same row
			// path as any other currency reward.
			RewardCfgVo rewardVo = new RewardCfgVo();
			rewardVo.type = "currency";
			rewardVo.type_id = 1;
			rewardVo.quantity = m_mePlayer.result.treasure.type_1.coin;
			resultListerRewardVo.Add(rewardVo);
		}
		if (treasure != null && treasure.type_3 != null) {
			RewardCfgVo rewardVo = new RewardCfgVo();
			rewardVo.type = "currency";
			rewardVo.type_id = 3;
			rewardVo.quantity = treasure.type_3.exp;
			resultListerRewardVo.Add(rewardVo);
		}
		Image imgLine = null;
		for (int i = 0; i < resultListerRewardVo.Count; i++) {
			var rewardVo = resultListerRewardVo[i];
			var itemGeneralVo = ItemUtil.GetItemGeneralVo(rewardVo);
			if (itemGeneralVo.RewardType == "currency") {
				var itemTransform = GameObject.Instantiate(m_itemTemplate);
				itemTransform.gameObject.SetActive(true);
				itemTransform.transform.SetParent(m_treasureContent);
				itemTransform.transform.localScale = Vector3.one;
				var imgBg = GoHelper.Get<Image>(itemTransform, "img_bg_treasure");
				var imgBox = GoHelper.Get<Image>(itemTransform, "img_treasure");
				var txtExplan = GoHelper.Get<Text>(itemTransform, "txt_explan_treasure");
				imgLine = GoHelper.Get<Image>(itemTransform, "img_line_treasure");
				var type_id = rewardVo.type_id;
				// 如果宝物存在，则应为随机宝物品质
				var quaIndex = 1;

				// 兼容老奖励
				TreasureProxy treasureProxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
				ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
				// If the type id matches an equipped treasure, its rarity from the treasure config
				// picks the quality background and the treasure sprite; otherwise the item's own
				// icon is used.
				TreasureEquipInfo equipInfo = treasureProxy.GetEquipInfo(type_id);
				if (equipInfo != null) {
					TreasureInfo oldTreasureInfo = treasureProxy.GetTreasureInfoByTreasureId(equipInfo.treasure.treasureId);
					oldTreasureInfo.treasureTypeId = equipInfo.treasure.treasureTypeId;
					TreasureItemCfgVo oldTreasureItemCfgVo = servCfgProxy.Cfg.treasure.GetTreasureItem(oldTreasureInfo.treasureTypeId);
					quaIndex = oldTreasureItemCfgVo.rarity;
					imgBg.sprite = AtlasUtil.GetCommonImage("img_quality_color" + quaIndex);
					imgBox.sprite = TreasureCfg.GetTreasureSprite(type_id, quaIndex);
				}
				else {
					imgBox.sprite = itemGeneralVo.GetIconSprite();
				}

				LanguageVo content = null;
				// Type id 1 uses the coin text, 2 the gem text and 3 the exp text. Any other
				// currency id leaves content null.
				if (rewardVo.type_id == 1) {
					content = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_gain_coin"), rewardVo.quantity.ToString());
				} else if (rewardVo.type_id == 2) {
					content = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_gain_gem"), rewardVo.quantity.ToString());
				} else if (rewardVo.type_id == 3) {
					content = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_gain_exp"), rewardVo.quantity.ToString());
				}
				UIHelper.SetText(txtExplan, content);
			} else {
				var itemTransform = GameObject.Instantiate(m_boxTemplate);
				itemTransform.gameObject.SetActive(true);
				itemTransform.transform.SetParent(m_boxContent);
				itemTransform.transform.localScale = Vector3.one;

				var titleNode = GoHelper.Get<Transform>(itemTransform, "pan_tile");
				var imgIcon = GoHelper.Get<Image>(itemTransform, "img_icon");
				var txtBoxNum = GoHelper.Get<TextMeshProUGUI>(itemTransform, "txt_box_num");
				// A title reward puts its title object under pan_tile and hides the icon and
				// count. Other rewards show their icon and "X" plus the quantity and hide the
				// title node.
				if (itemGeneralVo.RewardType == "title") {
					var titleGo = itemGeneralVo.GetTitle();
					titleGo.transform.SetParent(titleNode);
					titleGo.transform.localPosition = Vector3.one;
					titleGo.transform.localScale = Vector3.one;
					imgIcon.gameObject.SetActive(false);
					txtBoxNum.gameObject.SetActive(false);
					
				} else {
					var vo = ItemUtil.GetItemGeneralVo(rewardVo.type_id.ToString());
					imgIcon.sprite = vo.GetIconSprite();
					UIHelper.SetText(txtBoxNum, "X" + rewardVo.quantity.ToString());
					titleNode.gameObject.SetActive(false);
				}
			}
		}
		// imgLine is non-null only if at least one currency row was created, so the treasure
		// button shows only when the panel has content.
		if (imgLine != null) {
			imgLine.gameObject.SetActive(false);
			m_btnTreasure.gameObject.SetActive(true);
		} else {
			m_btnTreasure.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 技能使用成功的刷新方法
	/// </summary>
	private void ChangeBtnAgainState() {
		var skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
		// The button is rebuilt with the skill coin added, bankruptcy forced to false and a
		// deadline of 0, so no new countdown starts and any running clock is left alone.
		SetGameAgainValid(m_myCoin + skillProxy.GetCoin(), false, m_requestNext, 0);
	}

	/// <summary>
	/// True once the round cannot simply continue; it keeps the clock hidden in the no-deadline
	/// branch of SetGameAgainValid.
	/// </summary>
	private bool isEnd = false;
	// 房间已结束
	public void OnRoomEnd() {
		// Only the label changes here when not bankrupt. When bankrupt, a leave listener is added
		// to whatever listeners the button already has.
		SetClockZero();
		if (IsSelfBankruptcy() == false) {
			isEnd = true;
			UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_game_rematching"));
		} else {
			UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_black_hall"));
			m_btnGameAgain.onClick.AddListener(() => OnClickLeave());
		}
	}

	// 如果输了就触发复仇失败，如果赢了就触发复仇成功
	private void RevengeResult(AllMovePlayer player) {
		// Applies only in classic rooms when the first entry in enemys has the local user's uid;
		// the tip then follows this round's win or loss.
		if (MgrHelper.Table.GetTableType() == TableType.ClassicsRoom) {
			var commonTableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
			if (commonTableProxy.enemys.Count > 0) {
				var enem = commonTableProxy.enemys[0];
				var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
				if (userProxy.UserInfo.uid == enem.uid) {
					if (B2TableUtil.IsWin(player)) {
						Debug.Log("復仇成功");
						TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_fight_success"), 0);
					} else  {
						Debug.Log("復仇失败");
						TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_fight_failed"), 0);
					}
				}
			}
		}
	}

	private void SetClockZero() {
		// Hides the countdown and resets its text to the value for 0 seconds.
		m_clockNode.gameObject.SetActive(false);
		UIHelper.SetText(m_clock, ResultUtil.GetGameContinueText(0));
	}

	private void StopClock() {
		// When a timer was started, it is stopped and dropped so that its callbacks cannot fire
		// later; the clock is hidden in either case.
		if (m_TimerHelper) {
			m_TimerHelper.StopClock();
			m_TimerHelper = null;
			UIHelper.SetText(m_clock, ResultUtil.GetGameContinueText(0));
		}
		SetClockZero();
	}

	// 停止自动开下一局的倒计时
	private void StopAutoGameSchedule() {
		if (m_autoGameSeq != null) {
			// Kill(false) does not run the sequence's OnComplete, so the queued continue
			// notifications are never sent.
			m_autoGameSeq.Kill(false);
			m_autoGameSeq = null;
		}
	}

	// 开始下一局
	private void GameContinue() {
		// Sends the same two notifications as GameRematching.
		AppFacade.Instance.SendNotification("VIEW_BT_TABLE_ON_CLICK_CONTINUE");
		AppFacade.Instance.SendNotification("VIEW_B2TABLE_ROUND_RESULT_INIT");
	}

	// 4人重新匹配
	private void GameRematching() {
		AppFacade.Instance.SendNotification("VIEW_BT_TABLE_ON_CLICK_CONTINUE");
		AppFacade.Instance.SendNotification("VIEW_B2TABLE_ROUND_RESULT_INIT");
	}

	// 设置再来一局按钮
	private void SetGameAgainValid(int curCoin, bool isBankruptcy, bool requestNext, int requestNextDateline) {
		Debug.Log($" -------- SetGameAgainValid");
		Image btnImg = m_btnGameAgain.GetComponent<Image>();
		// Listeners are cleared first, so exactly one of the handlers below owns the click. The
		// personal-room, cup-room and bankruptcy checks are tried in that order, and the first
		// that returns true ends the setup.
		m_btnGameAgain.onClick.RemoveAllListeners();
		// 如果是私有房,可以看到再来一次
		if (IsPersonalRoom(requestNext, btnImg, curCoin)) {
			return;
		}

		// 如果是杯赛房
		if (IsCupRoom(requestNext, isBankruptcy, btnImg)) {
			return;
		}
		// 如果是破产,变灰按钮,返回大厅
		if (IsBankruptcy(btnImg, curCoin)) {
			return;
		}
		if (btnImg != null) {
			btnImg.material = null;
		}
		var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		// The 3-second auto-next is set up before the requestNext check, so it is armed in both
		// branches below. When it fires, leaving is blocked until the countdown ends.
		if (userProxy.UserInfo.autoNextGame) {
			StopAutoGameSchedule();
			m_autoGameSeq = DOTween.Sequence();
			m_autoGameSeq.AppendInterval(3);
			m_autoGameSeq.OnComplete(() => {
				m_autoGameSeq = null;
				canBackToHall = false;
				AppFacade.Instance.SendNotification("VIEW_BT_TABLE_ON_CLICK_CONTINUE");
				AppFacade.Instance.SendNotification("VIEW_B2TABLE_ROUND_RESULT_INIT");
			});
		}
		// 如果游戏结束，结算界面倒计时消失，同时展示返回大厅
		if (requestNext == false) {
			SetClockZero();
			if (IsSelfBankruptcy() == false) {
				isEnd = true;
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_game_rematching"));
				m_btnGameAgain.onClick.AddListener(() => {
					StopAutoGameSchedule();
					GameRematching();
				});
			} else {
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_black_hall"));
				m_btnGameAgain.onClick.AddListener(() => {
					StopAutoGameSchedule();
					OnClickLeave();
				});
			}
		} else {
			// nowTime is the last second the timer reported, and it is 0 before any countdown has
			// ticked.
			m_clock.text = nowTime.ToString();

			if (requestNextDateline > 0) {
				// Seconds left until the server deadline, kept between 1 and 60. A deadline 30 s
				// ahead gives 30, one already passed gives 1, and one 200 s ahead gives 60.
				int clocktime = requestNextDateline - TJTimeMgr.Instance.GetServerTime();
				clocktime = Mathf.Min(60, Mathf.Max(1, clocktime));
				Debug.LogFormat("clock = {0}, requestNextDateline = {1}, curTime = {2}", clocktime, requestNextDateline, TJTimeMgr.Instance.GetServerTime());
				AddClock(clocktime);
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_game_continue"));
				isEnd = false;
			}
			else if (IsSelfBankruptcy() == true) {
				m_clockNode.gameObject.SetActive(false);
			}
			else {
				m_clockNode.gameObject.SetActive(isEnd ? false : true);
			}
			// A click stops both the countdown and the auto-next before it continues, or leaves if
			// the player is bankrupt.
			m_btnGameAgain.onClick.AddListener(() => {
				StopClock();
				StopAutoGameSchedule();
				if (IsSelfBankruptcy() == false) {
					GameContinue();
				} else {
					OnClickLeave();
				}
			});
		}
	}

	// 是否是私有房
	private bool IsPersonalRoom(bool requestNext, Image btnImg, int curCoin) {
		var commonMediator = AppFacade.Instance.RetrieveMediator("CommonTableMediator") as CommonTableMediator;
		if (MgrHelper.Table.GetTableType() == TableType.PersonaRoom) {
			var lobbyProxy = AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
			var zone = lobbyProxy.GetQuickZone(curCoin);
			if (zone == enZoneId.None) {
				btnImg.material = PathUtil.GetGrayMaterial();
			} else {
				btnImg.material = null;
			}
			m_clockNode.gameObject.SetActive(false);
			if (IsSelfBankruptcy() == false) {
				isEnd = true;
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_game_continue"));
			} else {
				btnImg.material = null;
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_black_hall"));
			}

			m_btnGameAgain.onClick.AddListener(() => {
				if (requestNext) {
					PlayMediator mediator = AppFacade.Instance.RetrieveMediator("PlayMediator") as PlayMediator;
					mediator.EndPlayerClock();
					if (IsSelfBankruptcy()) {
						OnClickLeave();
					} else {
						GoToGame();
					}
				} else {
					var txt = string.Empty;
					var endRoomType = GetEndRoomType();
					if (endRoomType == EndRoomType.HostSelfBankruptcy) {
						txt = I18nCfg.GetI18nWithLang("txt_self_room_bankrruptcy");
					} else if (endRoomType == EndRoomType.HostOtherBankruptcy) {
						txt = I18nCfg.GetI18nWithLang("txt_room_bankrruptcy");
					} else if (endRoomType == EndRoomType.Bankruptcy) {
						txt = I18nCfg.GetI18nWithLang("txt_poker_result_btn_bankrupt");
					} else {
						txt = I18nCfg.GetI18nWithLang("txt_room_play_limit");
					}
					var callback = new MessageBoxCallback();
					callback.middleName = I18nCfg.GetI18nWithLang("txt_sure");
					callback.content = txt;
					callback.middleBtnCb = () => {
						SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
					}; 
					SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(callback);
				}
			});
			return true;
		}
		return false;
	}

	// 是否是杯赛房
	private bool IsCupRoom(bool requestNext, bool isBankruptcy, Image btnImg) {
		// The clock is hidden before the room-type check, so it is also hidden for every non-cup
		// room that reaches the later steps.
		SetClockZero();
		if (MgrHelper.Table.GetTableType() == TableType.CupRoom) {
			btnImg.material = null;
			var cupProxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
			var isLastRaceEnd = cupProxy.IsLastRaceEnd();
			// The player rejoins the race queue only when not bankrupt and the last race has not
			// ended; otherwise the button leads back to the hall.
			if (isBankruptcy == false && isLastRaceEnd == false) {
				m_btnGameAgain.onClick.RemoveAllListeners();
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_game_rematching"));
				m_btnGameAgain.onClick.AddListener(() => {
					var cupProxyTemp = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
					cupProxyTemp.RaceQueueReq();
				});
			} else {
				m_btnGameAgain.onClick.RemoveAllListeners();
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_black_hall"));
				m_btnGameAgain.onClick.AddListener(() => {
					OnClickLeave();
				});
			}
			return true;
		} 
		return false;
	}

	// 去游戏房间
	private void GoToGame() {
		CommonTableMediator commonTableMediator = AppFacade.Instance.RetrieveMediator("CommonTableMediator") as CommonTableMediator;
		// The table's exit button is turned back on before the continue notifications are sent.
		commonTableMediator.SetExitBtnActive(true);
		AppFacade.Instance.SendNotification("VIEW_BT_TABLE_ON_CLICK_CONTINUE");
		AppFacade.Instance.SendNotification("VIEW_B2TABLE_ROUND_RESULT_INIT");
	}

	// 是否已经破产
	private bool IsBankruptcy(Image btnImg, int curCoin) {
		LobbyProxy lobbyProxy = AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
		// A coin balance with no matching quick zone is handled as bankruptcy: the label switches
		// to back-to-hall and a click leaves.
		var zone = lobbyProxy.GetQuickZone(curCoin);
		if (zone == enZoneId.None) {
			if (btnImg) {
				btnImg.material = PathUtil.GetGrayMaterial();
			}
			SetClockZero();
			btnImg.material = null;
			UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_black_hall"));
			m_btnGameAgain.onClick.AddListener(() => OnClickLeave());
			return true;
		}
		return false;
	}

	// 获取房间结束类型
	private EndRoomType GetEndRoomType() {
		// A bankrupt host decides the result and stops the scan: HostSelfBankruptcy if the host is
		// the local user, else HostOtherBankruptcy. A bankrupt local non-host gives Bankruptcy,
		// but the scan goes on, so a bankrupt host listed later still wins. With nobody bankrupt
		// the result is Normal.
		EndRoomType roomEndType = EndRoomType.Normal;
		var personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
		var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		foreach (var item in m_allPlayers) {
			if (item.result.isBankruptcy == true) {
				if (item.profile.uid == personalTableProxy.GetHostUid()) {
					if (item.profile.uid == userProxy.UserInfo.uid) {
						roomEndType = EndRoomType.HostSelfBankruptcy;
					} else {
						roomEndType = EndRoomType.HostOtherBankruptcy;
					}
					break;
				} else {
					if (item.profile.uid == userProxy.UserInfo.uid) {
						roomEndType = EndRoomType.Bankruptcy;
					}
				}
			}
		}
		return roomEndType;
	}
	// 结果界面是否破产了
	private bool IsSelfBankruptcy() {
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		// Stops at the first player with the local uid and returns that player's bankruptcy flag.
		// Returns false when the local player is missing.
		foreach(var item in m_allPlayers) {
			if (item.profile.uid == userProxy.UserInfo.uid) {
				if (item.result.isBankruptcy == true) {
					return true;
				} else {
					break;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Updated on every timer tick and read by SetGameAgainValid as the clock text.
	/// </summary>
	private int nowTime;
	// 添加倒计时
	private void AddClock(int clocktime) {
		// Shows the clock, then reuses a TimerHelper on the clock text or adds one, and starts it
		// at clocktime seconds. Each tick stores and shows the remaining seconds. When time runs
		// out, the clock is hidden, isEnd is set, the listeners are replaced with rematch or
		// leave, and canBackToHall goes back to true, which undoes the block set by auto-next.
		m_clockNode.gameObject.SetActive(true);
		m_TimerHelper = m_clock.GetComponent<TimerHelper>();
		if (m_TimerHelper == null) {
			m_TimerHelper = m_clock.gameObject.AddComponent<TimerHelper>();
		}
		m_TimerHelper.SetFormatType(enTimerFormatType.Second_TextMeshPro);
		m_TimerHelper.SetBegin(clocktime, true);
		m_TimerHelper.SecondCallback = new TimerSecondCallback((int time) => {
			nowTime = time;
			UIHelper.SetText(m_clock, ResultUtil.GetGameContinueText(time));
		});
		m_TimerHelper.OverCallback = new TimerCallback(() => {
			SetClockZero();
			isEnd = true;
			m_btnGameAgain.onClick.RemoveAllListeners();
			if (IsSelfBankruptcy() == false) {
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_game_rematching"));
				m_btnGameAgain.onClick.AddListener(() => GameRematching());
			} else {
				UIHelper.SetText(m_txtGameAgain, I18nCfg.GetI18n("txt_poker_result_black_hall"));
				m_btnGameAgain.onClick.AddListener(() => OnClickLeave());
			}
			canBackToHall = true;
		});
	}

	/// <summary>
	/// Shows the photo effect, if it exists, for 0.3 seconds, then hides it and calls the share
	/// message.
	/// </summary>
	private void OnClickShare() {
		Debug.Log("OnClickShare");
		if (m_photoEfx != null) {
			m_photoEfx.gameObject.SetActive(true);
		}
		var sequence = DOTween.Sequence();
		sequence.AppendInterval(0.3f);
		sequence.OnComplete(() => {
			if (m_photoEfx != null) {
				m_photoEfx.gameObject.SetActive(false);
			}
			ElvoBexBridgingMgr.Instance.ShareMessage();
		});
	}

	/// <summary>
	/// Overridden with an empty body, so the back key does nothing while this view is open.
	/// </summary>
	public override void OnkeyDownBack() { }
}
