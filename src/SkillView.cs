/*
 * Runs the skill screen, which has a recycling list of skill rows and two sub-panels loaded on
 * demand: one upgrades a single skill and one resets all skills. Awake posts the command
 * notification and binds the main widgets. Active hides both panels and, on the first open, posts
 * the full-update notification; on later opens it asks the skill proxy to refresh. ShowUpgradePan
 * stores the chosen type in m_curTypeId, which ShowCurUpgradeInfo, DealEffect and the upgrade
 * button all read. Coin costs apply a talent discount counted in ten-thousandths.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class SkillView : UIView
{
	/// <summary>
	/// Registers SkillViewCommand under COMMAND_SKILL when the view is built, so the notification
	/// sent in Awake has a handler.
	/// </summary>
	public SkillView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
	{
		UIName = "UI_Skill";
		UIPath = PathUtil.GetUIPath(UIName);

		AppFacade.Instance.RegisterCommand("COMMAND_SKILL", typeof(SkillViewCommand));
	}

	Transform m_content;
	ScrollDynamicContent m_contentDynamic;
	TextMeshProUGUI m_txtSkillPointLeft;

	Transform m_upgradePan;
	Transform m_nodeContent1;
	Transform m_nodeContent2;
	Image m_skillIcon;
	Transform m_particle;
	TextMeshProUGUI m_txtSkillName;
	Text m_txtSkillDesc;
	Text m_txtUseDay;
	TextMeshProUGUI m_txtUseNum;
	TextMeshProUGUI m_txtUseAfterNum;
	Text m_txtUseAdd;
	TextMeshProUGUI m_txtCurEarm;
	TextMeshProUGUI m_txtNextEarm;
	TextMeshProUGUI m_txtSkillPoint;
	TButton m_btnUpgrade;
	TextMeshProUGUI m_txtUpgrade;
	Text m_txtCoinCost;
	TextMeshProUGUI m_coinRemainNum;

	Transform m_resetPan;
	Text m_txtFreeDesc;
	Text m_txtResetCost;
	TextMeshProUGUI m_txtRemainCoin;

	/// <summary>
	/// Multiplier for the effect of skill types above 3 in DealEffect; for example, effect 2 shows
	/// as 60.
	/// </summary>
	private int Minute = 30;
	/// <summary>
	/// Stays true until the first Active call, which then posts the full-update notification
	/// instead of asking the proxy to refresh.
	/// </summary>
	private bool m_isFirstOpen = true;
	/// <summary>
	/// Type id of the skill in the upgrade panel; ShowUpgradePan sets it before any of its readers
	/// run.
	/// </summary>
	int m_curTypeId;
	/// <summary>
	/// Kept so that a new upgrade effect can kill a hide timer that is still pending.
	/// </summary>
	Sequence m_seq;
	public void ShowAllSkill()
	{
		SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
		// The row callback captures this list, so rows bind to this snapshot until ShowAllSkill
		// runs again.
		List<SkillInfo> list = skillProxy.GetAllInfos();

		m_contentDynamic.initItemView = delegate (int nIndex, Transform item)
		{
			if (nIndex < 0 || nIndex >= list.Count)
			{
				Debug.Log("ScrollDynamicContent bug #1");
				return;
			}

			SkillItemView itemView = item.GetComponent<SkillItemView>();
			if (itemView == null)
			{
				// Widgets are bound once, when a row first gets its SkillItemView; recycled rows
				// reuse that binding.
				itemView = item.gameObject.AddComponent<SkillItemView>();
				itemView.BindWidgets();
			}

			itemView.Info = list[nIndex];
			itemView.InitView();
		};
		m_contentDynamic.Init(list.Count, false);

		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		UIHelper.SetText(m_txtSkillPointLeft, userProxy.UserInfo.skillPoint.ToString());
		UIHelper.SetText(m_txtRemainCoin, skillProxy.GetRemainCoin().ToString());
	}

	public void ShowCurUpgradeInfo(bool needShowEffect)
	{
		// Does nothing while the panel is unloaded or hidden, so only a visible panel is redrawn.
		if (m_upgradePan == null
			|| m_upgradePan.gameObject.activeSelf == false)
		{
			return;
		}

		SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
		TalentEffect talentEffect = roleProxy.GetTalentEffect();

		SkillInfo skillInfo = skillProxy.GetInfo(m_curTypeId);
		int level = skillInfo.level;
		SkillServInfo skillCfgInfo = servCfgProxy.Cfg.skill.GetSkill(m_curTypeId, level);
		// The next-level config supplies the cost and the after-upgrade values.
		SkillServInfo nextSkillCfgInfo = servCfgProxy.Cfg.skill.GetSkill(m_curTypeId, level + 1);

		// At the top level there is no next config, so the panel closes instead of offering an
		// upgrade.
		if (nextSkillCfgInfo == null)
		{
			SetUpgradePanActive(false);
			return;
		}

		LanguageVo skillName = I18nCfg.GetI18n("txt_skill_name" + m_curTypeId);
		m_skillIcon.sprite = MgrHelper.Atlas.LoadAtlasSprite("Atlas/UI/Comm/ui_bag_item", "icon_skill_" + m_curTypeId);
		UIHelper.SetText(m_txtSkillName, MultLanguageUtil.AppendStr(skillName, " Lv." + level));
		LanguageVo str6 = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_skill_up_content"), nextSkillCfgInfo.skill_point.ToString());
		UIHelper.SetText(m_txtSkillDesc, str6);
		DealEffect(m_curTypeId, level);

		// The discount is in ten-thousandths and the result is rounded up. Example: coin 999 with
		// skillCoin 1500 gives 999 × 0.85 = 849.15, shown as 850.
		double num = Math.Ceiling(nextSkillCfgInfo.coin * (1 - (talentEffect.skillCoin / 10000d)));
		UIHelper.SetText(m_txtSkillPoint, userProxy.UserInfo.skillPoint.ToString());
		UIHelper.SetText(m_txtCoinCost, num.ToString());
		UIHelper.SetText(m_coinRemainNum, skillProxy.GetRemainCoin().ToString());

		// A true needShowEffect switches the button to the repeat label and plays the particle;
		// ShowUpgradePan passes false.
		UIHelper.SetText(m_txtUpgrade,
			(needShowEffect ? I18nCfg.GetI18n("txt_skill_up_lv_again") : I18nCfg.GetI18n("txt_skill_up_lv")));
		SetParticleActive(needShowEffect);
	}

	public void SetUpgradePanActive(bool isActive)
	{
		if (m_upgradePan != null)
		{
			m_upgradePan.gameObject.SetActive(isActive);
		}
	}

	public void SetParticleActive(bool isActive)
	{
		// The particle is turned off here and on again at the end. Any pending hide timer is
		// killed first, so only the newest 2-second timer hides it.
		if (isActive)
		{
			m_particle.gameObject.SetActive(false);
			if (m_seq != null)
			{
				m_seq.Kill(false);
			}

			m_seq = DOTween.Sequence();
			m_seq.AppendInterval(2);
			m_seq.OnComplete(delegate ()
			{
				m_particle.gameObject.SetActive(false);
			});
		}
		m_particle.gameObject.SetActive(isActive);
	}

	public void SetResetPanActive(bool isActive)
	{
		if (m_resetPan != null)
		{
			m_resetPan.gameObject.SetActive(isActive);
		}
	}

	public void ShowUpgradePan(int typeId, int level)
	{
		m_curTypeId = typeId;
		// The panel prefab is loaded once and then reused. It copies this view's anchored
		// position, size and scale so it lies over the view, and its widgets and button listeners
		// are bound only on this first load.
		if (m_upgradePan == null)
		{
			var path = PathUtil.GetUIPath("UI_SkillUp");
			m_upgradePan = PathUtil.GetAb2Obj<GameObject>(path).transform;
			m_upgradePan.SetParent(transform);
			m_upgradePan.localScale = Vector3.one;
			m_upgradePan.localPosition = Vector3.zero;
			Vector3 lastPosition = transform.GetComponent<RectTransform>().anchoredPosition;
			Vector2 lastSizeDelta = transform.GetComponent<RectTransform>().sizeDelta;
			Vector3 lastScale = transform.GetComponent<RectTransform>().localScale;
			m_upgradePan.GetComponent<RectTransform>().anchoredPosition = lastPosition;
			m_upgradePan.GetComponent<RectTransform>().sizeDelta = lastSizeDelta;
			m_upgradePan.GetComponent<RectTransform>().localScale = lastScale;

			BindUpgradePanWidgets();
		}

		// Must come before ShowCurUpgradeInfo, which returns early while the panel is inactive.
		SetUpgradePanActive(true);
		ShowCurUpgradeInfo(false);
	}

	private void DealEffect(int typeId, int level)
	{
		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		SkillServInfo skillCfgInfo = servCfgProxy.Cfg.skill.GetSkill(typeId, level);
		int itemType = typeId;
		int number = 0;
		int effect = 0;
		if (skillCfgInfo != null)
		{
			number = skillCfgInfo.number;
			effect = skillCfgInfo.effect;
		}

		// Repeats the top-level check, so DealEffect also closes the panel when it is called on
		// its own.
		SkillServInfo nextSkillCfgInfo = servCfgProxy.Cfg.skill.GetSkill(typeId, level + 1);
		if (nextSkillCfgInfo == null)
		{
			SetUpgradePanActive(false);
			return;
		}

		// Types 1 and 2 show use counts and a percent effect. Type 3 shows box counts in both
		// rows. Higher types show the effect multiplied by Minute.
		if (itemType <= 2)
		{
			m_nodeContent1.gameObject.SetActive(true);
			UIHelper.SetText(m_txtUseDay, I18nCfg.GetI18n("txt_skill_day_use_num"));
			UIHelper.SetText(m_txtUseNum, number.ToString());
			UIHelper.SetText(m_txtUseAfterNum, nextSkillCfgInfo.number.ToString());

			var str = new LanguageVo[2] { I18nCfg.GetI18n("txt_skill_add_coin"), I18nCfg.GetI18n("txt_skill_reduce_coin") };
			// Type 1 picks the add-coin label and type 2 picks the reduce-coin label.
			UIHelper.SetText(m_txtUseAdd, str[itemType - 1]);
			UIHelper.SetText(m_txtCurEarm, effect.ToString() + "%");
			UIHelper.SetText(m_txtNextEarm, nextSkillCfgInfo.effect.ToString() + "%");
		}
		else if (itemType == 3)
		{
			m_nodeContent1.gameObject.SetActive(false);
			UIHelper.SetText(m_txtUseDay, I18nCfg.GetI18n("txt_skill_get_box_num"));
			UIHelper.SetText(m_txtUseAdd, I18nCfg.GetI18n("txt_skill_day_effect_num"));
			UIHelper.SetText(m_txtUseNum, number.ToString());
			UIHelper.SetText(m_txtUseAfterNum, nextSkillCfgInfo.number.ToString());
			UIHelper.SetText(m_txtCurEarm, number.ToString());
			UIHelper.SetText(m_txtNextEarm, nextSkillCfgInfo.number.ToString());
		}
		else
		{
			m_nodeContent1.gameObject.SetActive(false);
			UIHelper.SetText(m_txtUseAdd, I18nCfg.GetI18n("txt_skill_desc" + itemType));
			UIHelper.SetText(m_txtCurEarm, (effect * Minute).ToString());
			UIHelper.SetText(m_txtNextEarm, (nextSkillCfgInfo.effect * Minute).ToString());
		}
	}

	private void BindUpgradePanWidgets()
	{
		m_nodeContent1 = GoHelper.Get<Transform>(m_upgradePan, "node_content_1");
		m_nodeContent2 = GoHelper.Get<Transform>(m_upgradePan, "node_content_2");
		m_skillIcon = GoHelper.Get<Image>(m_upgradePan, "img_icon_skill");
		m_particle = GoHelper.Get<Transform>(m_upgradePan, "par_Charge");
		m_txtSkillName = GoHelper.Get<TextMeshProUGUI>(m_upgradePan, "txt_name_skill");
		m_txtSkillDesc = GoHelper.Get<Text>(m_upgradePan, "txt_ask");
		m_txtUseDay = GoHelper.Get<Text>(m_upgradePan, "txt_use_day");
		m_txtUseNum = GoHelper.Get<TextMeshProUGUI>(m_upgradePan, "txt_use_befor");
		m_txtUseAfterNum = GoHelper.Get<TextMeshProUGUI>(m_upgradePan, "txt_use_after");
		m_txtUseAdd = GoHelper.Get<Text>(m_upgradePan, "txt_add");
		m_txtCurEarm = GoHelper.Get<TextMeshProUGUI>(m_upgradePan, "txt_befor_num");
		m_txtNextEarm = GoHelper.Get<TextMeshProUGUI>(m_upgradePan, "txt_after_num");
		m_txtSkillPoint = GoHelper.Get<TextMeshProUGUI>(m_upgradePan, "txt_last_num");
		m_txtCoinCost = GoHelper.Get<Text>(m_upgradePan, "txt_coin_num");
		m_coinRemainNum = m_upgradePan.Find("node_content/group/coin_remain/txt_num").GetComponent<TextMeshProUGUI>();

		m_btnUpgrade = GoHelper.Get<TButton>(m_upgradePan, "btn_upgrade");
		m_txtUpgrade = GoHelper.Get<TextMeshProUGUI>(m_btnUpgrade, "txt_upgrade");
		// If skill coins and user coins together fall short of the discounted cost, the coin
		// top-up view opens and retries the upgrade through the action.
		m_btnUpgrade.onClick.AddListener(delegate ()
		{
			SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
			UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
			ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

			SkillInfo skillInfo = skillProxy.GetInfo(m_curTypeId);
			int level = skillInfo.level;
			SkillServInfo nextSkillCfgInfo = servCfgProxy.Cfg.skill.GetSkill(m_curTypeId, level + 1);

			if (nextSkillCfgInfo != null)
			{
				RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
				TalentEffect talentEffect = roleProxy.GetTalentEffect();
				// Rounded up and then cast to int, which matches the cost shown in the panel.
				int cost = (int)Math.Ceiling(nextSkillCfgInfo.coin * (1 - (talentEffect.skillCoin / 10000d)));
				var coinNum = skillProxy.GetRemainCoin() + userProxy.UserInfo.coin;
				if (coinNum >= cost)
				{
					skillProxy.SkillUpgradeReq(m_curTypeId);
				}
				else
				{
					// The action reads m_curTypeId when it runs, not when it is created, so it
					// upgrades whichever skill is current at that moment.
					Action action = delegate ()
					{
						skillProxy.SkillUpgradeReq(m_curTypeId);
					};
					CoinFill data = new CoinFill(cost, coinNum, action);
					SingletonMonoBehaviour<UIMgr>.Instance.Show<CoinLessView>(data);
				}
			}
		});
		var btnClose = GoHelper.Get<TButton>(m_upgradePan, "btn_close");
		btnClose.onClick.AddListener(delegate ()
		{
			SetUpgradePanActive(false);
		});
	}

	private void ShowResetPan()
	{
		// Loaded and positioned once, in the same way as the upgrade panel; later calls only
		// refresh its text.
		if (m_resetPan == null)
		{
			var path = PathUtil.GetUIPath("UI_SkilReset");
			m_resetPan = PathUtil.GetAb2Obj<GameObject>(path).transform;
			m_resetPan.SetParent(transform);
			m_resetPan.localScale = Vector3.one;
			m_resetPan.localPosition = Vector3.zero;
			Vector3 lastPosition = transform.GetComponent<RectTransform>().anchoredPosition;
			Vector2 lastSizeDelta = transform.GetComponent<RectTransform>().sizeDelta;
			Vector3 lastScale = transform.GetComponent<RectTransform>().localScale;
			m_resetPan.GetComponent<RectTransform>().anchoredPosition = lastPosition;
			m_resetPan.GetComponent<RectTransform>().sizeDelta = lastSizeDelta;
			m_resetPan.GetComponent<RectTransform>().localScale = lastScale;

			BindResetPanWidgets();
		}

		SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;

		SetResetPanActive(true);
		// A gem cost of 0 shows the free label instead of a number.
		if (skillProxy.GetCostGem() == 0)
		{
			UIHelper.SetText(m_txtResetCost, I18nCfg.GetI18n("txt_free"));
		}
		else
		{
			UIHelper.SetText(m_txtResetCost, skillProxy.GetCostGem().ToString());
		}

		// 明天X点后的格式化提示
		var dt = TimeHelper.GetLocalDateTimeFromUtc(skillProxy.GetNextResfreshDataline());
		// The next refresh time, converted to local time, supplies a weekday key and an hour. For
		// example, a Friday refresh at 5 formats with txt_friday and 5.
		var week = dt.DayOfWeek;
		var str1 = I18nCfg.GetI18n("txt_skill_reset_content");
		LanguageVo str2 = null;
		switch (week)
		{
			case DayOfWeek.Sunday:
				str2 = I18nCfg.GetI18n("txt_sunday");
				break;

			case DayOfWeek.Monday:
				str2 = I18nCfg.GetI18n("txt_monday");
				break;

			case DayOfWeek.Tuesday:
				str2 = I18nCfg.GetI18n("txt_tuesday");
				break;

			case DayOfWeek.Wednesday:
				str2 = I18nCfg.GetI18n("txt_wednesday");
				break;

			case DayOfWeek.Thursday:
				str2 = I18nCfg.GetI18n("txt_thursday");
				break;

			case DayOfWeek.Friday:
				str2 = I18nCfg.GetI18n("txt_friday");
				break;

			case DayOfWeek.Saturday:
				str2 = I18nCfg.GetI18n("txt_saturday");
				break;

			default:
				break;
		}
		var str3 = MultLanguageUtil.Format(str1, str2, dt.Hour);
		UIHelper.SetText(m_txtFreeDesc, str3);
	}

	private void BindResetPanWidgets()
	{
		m_txtFreeDesc = GoHelper.Get<Text>(m_resetPan, "txt_free");
		m_txtResetCost = GoHelper.Get<Text>(m_resetPan, "txt_gem_num");
		var btnClose = GoHelper.Get<TButton>(m_resetPan, "btn_close");
		btnClose.onClick.AddListener(delegate ()
		{
			SetResetPanActive(false);
		});
		var btnCancel = GoHelper.Get<TButton>(m_resetPan, "btn_cancel");
		btnCancel.onClick.AddListener(delegate ()
		{
			SetResetPanActive(false);
		});
		var text = GoHelper.Get<TButton>(m_resetPan, "btn_reset");
		text.onClick.AddListener(delegate ()
		{
			SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
			// When every skill is at level 0, nothing is sent and a green tip appears. Otherwise
			// the gem balance must cover GetCostGem, or a red tip appears.
			if (skillProxy.isAllZeroLv())
			{
				TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_no_skill_tips"), 0);
			}
			else
			{
				UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
				if (userProxy.UserInfo.gem >= skillProxy.GetCostGem())
				{
					skillProxy.SkillResetReq();
				}
				else
				{
					TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough"), 0);
				}
			}
		});
	}

	private void SetSkillDesc(Text text, int typeId, int number, int effect)
	{
		// Zero number and effect pick the type's level-0 text. Types 1 and 2 format number and
		// effect, type 3 formats 1 and number, and higher types append the effect value.
		if (number == 0 && effect == 0)
		{
			UIHelper.SetText(text, I18nCfg.GetI18n("txt_skill_desc_0_" + typeId));
			return;
		}

		if (typeId <= 2)
		{
			UIHelper.SetText(text, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_skill_desc" + typeId), number, effect));
		}
		else if (typeId == 3)
		{
			UIHelper.SetText(text, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_skill_desc" + typeId), 1, number));
		}
		else
		{
			UIHelper.SetText(text, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_skill_desc" + typeId), effect.ToString()));
		}
	}

	/// <summary>
	/// GameObject被第一次激活时初始化号
	/// </summary>
	public override void Awake(GameObject go)
	{
		AppFacade.Instance.SendNotification("COMMAND_SKILL", this);	//这个注册监听必须写在 base.Awake(go) 函数上面，不然如果在base.Awake(go)之后注册则因为UI无法被激活而无法获取notify
		base.Awake(go);

		BindWidgets();
	}

	private void BindWidgets()
	{
		m_content = GoHelper.Get<Transform>(this.transform, "content_skill");
		m_contentDynamic = m_content.GetComponent<ScrollDynamicContent>();
		// The main screen's skill-point and remaining-coin texts are found by fixed child paths;
		// ShowAllSkill fills them.
		m_txtSkillPointLeft = transform.Find("node_content/skill_point/txt_last_num").GetComponent<TextMeshProUGUI>();
		Transform coinRemain = transform.Find("node_content/txt_coin_remain");
		m_txtRemainCoin = coinRemain.Find("content/txt_remain_num").GetComponent<TextMeshProUGUI>();
		var btnClose = GoHelper.Get<TButton>(this.transform, "btn_colse");
		btnClose.onClick.AddListener(delegate ()
		{
			Hide();
		});

		var btnReset = GoHelper.Get<TButton>(this.transform, "btn_reset");
		btnReset.onClick.AddListener(delegate ()
		{
			ShowResetPan();
		});
	}

	/// <summary>
	/// Active与Awake均为GameObject第一次被激活是先后调用的，但是Active只情况下每次激活GameObject都会调用
	/// </summary>
	public override void Active()
	{
		base.Active();
		// Both sub-panels start hidden on every activation.
		SetUpgradePanActive(false);
		SetResetPanActive(false);

		// The first open posts the full-update notification; later opens ask the skill proxy to
		// fetch skill info again.
		if (m_isFirstOpen)
		{
			m_isFirstOpen = false;
			AppFacade.Instance.SendNotification("VIEW_SKILL_UPDATE_ALL_INFO");
		}
		else
		{
			SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
			skillProxy.SkillInfoReq();
		}
	}

	/// <summary>
	/// 更新主界面
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
	}

	public override void Hide()
	{
		base.Hide();
		// Sub-panels are hidden along with the view, so reopening it does not show an old panel.
		SetUpgradePanActive(false);
		SetResetPanActive(false);
	}
}
