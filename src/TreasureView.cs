/*
 * Drives a Unity treasure screen with three tabs: a scrolling bag list, quality (rarity) upgrading
 * and level upgrading, each acting on one of three equip slots. Awake binds widgets by child name
 * and hooks the listeners. Active asks TreasureProxy for data and resets the attribute rows when
 * it arrives. m_currIndex (the selected slot type, 0 when nothing is equipped) and m_currTab are
 * the shared state that ShowCurrInfo rebuilds the slot icons, tab content, arrows and counts from.
 * Upgrade clicks check gem or coin balances, send requests through TreasureProxy, and use
 * m_isRunAction and m_mask to ignore further clicks while an attempt is playing out.
 */
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class TreasureView : UIView
{
	/// <summary>
	/// Parent for the player's role model; ShowRole clears its children before adding a new one.
	/// </summary>
	private Transform m_nodeRole;
	//左上角图标，显示宝物总数量
	private TextMeshProUGUI m_txtTreasureNum;
	//左上角图标，显示宝物总数量
	private TextMeshProUGUI m_txtTreasureNum2;
	/// <summary>
	/// The three tab toggles. OnToggleQuality and OnToggleLv switch m_togTreasure back on when no
	/// slot is selected, so the bag tab is the fallback.
	/// </summary>
	private UnityEngine.UI.Toggle m_togTreasure;
	private UnityEngine.UI.Toggle m_togQuality;
	private UnityEngine.UI.Toggle m_togLv;
	//宝物包面板
	private Transform m_treasurePan;
	//没有宝物的界面
	private Transform m_nodeNothing;
	/// <summary>
	/// Two preview lines for the attributes of a fully upgraded treasure. SetPreviewContent fills
	/// them by attribute position, either with each attribute or with a random-attribute
	/// placeholder when there are none.
	/// </summary>
	private UnityEngine.UI.Text[] m_txtPreviewAttrArray = new UnityEngine.UI.Text[2];
	/// <summary>
	/// Fourteen step icons in the pre-advance panel. ShowQualitySoph gives each one a rarity sprite
	/// by index range: 0–1, 2–4, 5–8, 9–12 and 13, which matches the item counts of the five
	/// quality rows.
	/// </summary>
	private UnityEngine.UI.Image[] m_itemImg = new UnityEngine.UI.Image[14];
	/// <summary>
	/// One entry per quality row, built in BindQualityWidgets from the green, blue, purple, orange
	/// and red nodes. Each entry holds a row light and the row's sub-level items, and
	/// SetImgQualityActive sets which of them are lit.
	/// </summary>
	private TreasureQualityPan[] m_treasureQuality = new TreasureQualityPan[5];
	/// <summary>
	/// Two attribute rows shown after advancement. ResetPanAttr stores the ExAttr each row
	/// displays, so GetLockAttrType can return the type of the row that is currently locked.
	/// </summary>
	private List<AttrStruct> m_attrList = new List<AttrStruct>();
	/// <summary>
	/// Live clone of m_aniTemplate parented to the common icon. RemoveAni destroys it and sets it
	/// to null, and PlayAni(string) does nothing while it is null.
	/// </summary>
	private Animator m_curAnim;
	/// <summary>
	/// Hidden prefab that SetAniValidVisible clones. It is moved under ViewTemplateRoot at bind
	/// time so it stays out of the visible panel.
	/// </summary>
	private Animator m_aniTemplate;
	//图标的背景，装备格子
	private UnityEngine.UI.Image[] m_iconBg = new UnityEngine.UI.Image[3];
	//三阶段面板
	private Transform m_commonPan;
	//属性界面
	private Transform m_panAttrPop;
	private UnityEngine.UI.Text m_txtAttrPop;
	//左右箭头按钮
	private Transform m_leftArrow;
	private Transform m_rightArrow;
	//已满级图片
	private UnityEngine.UI.Image m_imgFull;
	/// <summary>
	/// Reassigned on every ShowCommonInfo call. SetAniValidVisible parents the upgrade animation
	/// under it, so it must be set before any animation is created.
	/// </summary>
	private UnityEngine.UI.Image m_imgCommonIconBG;
	private TButton m_btnProtect;
	private UnityEngine.UI.Toggle m_togProtect;
	private TextMeshProUGUI m_txtProtectCost;
	private Transform m_panProtectInfo;
	//预览属性面板
	private TButton m_btnPreview;
	private TextMeshProUGUI m_txtTitlePreview;
	private Transform m_panPreview;
	private Transform m_panPreviewBg;
	private Transform m_panPreviewAttr;
	private UnityEngine.UI.Image m_imgGridPreview;
	private UnityEngine.UI.Image m_imgIconPreview;
	private UnityEngine.UI.Image m_imgAdvancedPreview;
	private TextMeshProUGUI m_txtLvPreview;
	private TextMeshProUGUI m_txtNamePreview;
	private UnityEngine.UI.Text m_txtExplainPreview;
	private UnityEngine.UI.Text m_txtProbPreview;
	private TextMeshProUGUI m_txtNumPreview;
	private UnityEngine.UI.Image m_imgArrowPreview;

	#region 品质面板资源
	private Transform m_qualityPan;
	private Transform m_qualityBg1;
	private Transform m_qualityBg2;
	private Transform m_panPreAdvance;
	private Transform m_panAdvancing;
	private UnityEngine.UI.Image m_imgAdvancing;
	private Transform m_advanceingEff;
	private Transform m_panAfterAdvance;
	private Transform m_panEffAttr;
	private Transform m_effAttrTemplate;
	private Animator m_animatorAnvance;
	/// <summary>
	/// Selected slot type, 1–3, or 0 when no slot holds a treasure. It is the key for GetEquipInfo
	/// and for every cost lookup. ShowAllEquipTreasure corrects it when the slot it points to is
	/// empty.
	/// </summary>
	private int m_currIndex = 0;
	private TextMeshProUGUI m_txtAttrExpend;
	private TextMeshProUGUI m_txtAttrGemExpend;
	private TextMeshProUGUI m_txtLockAttrGemCost;
	private TextMeshProUGUI m_txtTreasureExpend;
	private TextMeshProUGUI m_txtGemExpend;
	private TButton m_btnQualityTreasure;
	private TButton m_btnQualityGem;
	/*************进阶所需要的材料*************/
	//宝物材料
	private Transform m_panTreasureTips;
	//钻石材料
	private Transform m_panGemTips;
	private TextMeshProUGUI m_txtTreasureBagNum;
	private TextMeshProUGUI m_txtBagNum;
	private Transform m_panSlider;
	private Slider m_slider;
	//文字图层
	private Transform m_sliderPercent;
	//成功面板
	private Transform m_panSuccess;
	//和panFail一样
	private Transform m_panFailed;
	//显示的文字
	private UnityEngine.UI.Image m_imgSuccess;
	//和imgSuccess一样
	private UnityEngine.UI.Image m_imgFailed;
	//播放动约阻挡按钮事件面板
	private Transform m_mask;
	#endregion


	#region 强化面板资源
	private Transform m_lvPan;
	//强化行动条
	private UnityEngine.UI.Image m_imgPro;
	//强化等级
	private TextMeshProUGUI m_txtLv;
	//强化需要消耗的铜钱
	private TextMeshProUGUI m_txtCost;
	//铜钱强化
	private TButton m_btnLvCoin;
	#endregion

	/// <summary>
	/// Tab last shown with equipped treasure. ShowInfo leaves it unchanged when it falls back to
	/// the bag tab.
	/// </summary>
	private TreasureTab m_currTab;
	/// <summary>
	/// Timer that clears m_isRunAction 0.8 s after a result animation. PlayAni kills it before
	/// starting a new one, so only the latest animation's timer runs.
	/// </summary>
	private Sequence m_seq;
	/// <summary>
	/// Server time taken at the last PlayAni call; read through GetLastTime.
	/// </summary>
	private int m_lastTime;
	/// <summary>
	/// While true, the upgrade handlers that check it ignore clicks. PlayAni sets it. It is cleared
	/// by m_seq's callback, by SetRunAction(false) or by Active.
	/// </summary>
	private bool m_isRunAction = false;
	/// <summary>
	/// Endlessly looping sequence whose update ticks move the slider toward m_maxProcess. It is
	/// null whenever no slider run is in progress.
	/// </summary>
	private Sequence m_seq2;
	/// <summary>
	/// Slider value the current run stops at, computed by ShowMaskProcess.
	/// </summary>
	private float m_maxProcess;
	/// <summary>
	/// Picks which result panel Process shows once the slider reaches its target.
	/// </summary>
	private bool m_isSuccess = false;
	/// <summary>
	/// Scale denominator for the slider. A success-mask value of 40 maps to a full bar before the
	/// fixed offset is added.
	/// </summary>
	private float m_maxRuling = 40f;

	private static MessageBoxLeftBtnCallback bff;
	private static MessageBoxRightBtnCallback bfg;

	///新版的宝物滚动面板
	private ScrollDynamicContent wrapContent;
	private ScrollRect scroll;
	/// <summary>
	/// Bag contents padded with empty TreasureInfo placeholders by ShowTreasureBag, so the grid
	/// always ends on full rows.
	/// </summary>
	private List<TreasureInfo> treasureItemList = new List<TreasureInfo>();

	/// <summary>
	/// Registers TreasureViewCommand under "COMMAND_TREASURE" at construction. Awake later sends
	/// that notification with this view, so registration has to happen first.
	/// </summary>
	public TreasureView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal) 
	{
		UIName = "UI_Treasure";
		UIPath = PathUtil.GetUIPath(UIName);
		AppFacade.Instance.RegisterCommand("COMMAND_TREASURE", typeof(TreasureViewCommand));
	}

	/// <summary>
	/// The order matters. ShowAllEquipTreasure can move m_currIndex to a filled slot, and ShowInfo,
	/// DealWithArrow and ShowTreasureNum all read the corrected value.
	/// </summary>
	public void ShowCurrInfo()
	{
		this.ShowAllEquipTreasure();
		this.ShowInfo(m_currTab);
		this.DealWithArrow();
		this.ShowTreasureNum();
	}

	/// <summary>
	/// Redraws the attribute rows with the row of the given attribute type shown as locked.
	/// </summary>
	public void LockAttr(int attrType)
	{
		this.ResetPanAttr(attrType);
	}

	//0是初始化，其他的是属性ID
	public void ResetPanAttr(int attrType)
	{
		// Returns early when the selected slot has no equip record. Otherwise both rows are hidden
		// first, so a treasure that is not advanced (exLevel 0) or has one attribute leaves the
		// unused rows hidden. Row i shows attribute i, so at most two attributes are expected.
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		var equipInfo = proxy.GetEquipInfo(m_currIndex);
		if(equipInfo == null)
		{
			return;
		}
		TreasureInfo info = equipInfo.treasure;
		m_attrList[0].m_pan.gameObject.SetActive(false);
		m_attrList[1].m_pan.gameObject.SetActive(false);
		if(info.exLevel > 0)
		{
			for(int i = 0; i < info.attr.Count; ++i)
			{
				AttrStruct attrStruct = m_attrList[i];
				Transform pan = attrStruct.m_pan;
				UnityEngine.UI.Image imgLock = attrStruct.m_imgLock;
				UnityEngine.UI.Text txtAttr = attrStruct.m_txtContent;
				TButton btnLock = attrStruct.m_btnLock;
				TButton btnCancel = attrStruct.m_btnCancel;

				ExAttr attr = info.attr[i];
				LanguageVo text = TreasureCfg.GetAttr(attr.attrType);
				//吧宝物的属性记录下来，用来确认属性
				attrStruct.attr = attr;
				pan.gameObject.SetActive(true);
				UIHelper.SetText(txtAttr, MultLanguageUtil.Format(text, attr.attrValue));
				Debug.Log(MultLanguageUtil.Get(text) + attr.attrValue);
				// The matching row gets the lock icon and cancel button, and the other rows get a
				// lock button. Passing 0 matches no row as long as attribute types are non-zero,
				// so every row comes out unlocked.
				if(attrType == attr.attrType)
				{
					imgLock.gameObject.SetActive(true);
					btnLock.gameObject.SetActive(false);
					btnCancel.gameObject.SetActive(true);
				}
				else
				{
					imgLock.gameObject.SetActive(false);
					btnLock.gameObject.SetActive(true);
					btnCancel.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Maps the enum to an animator state name. UpgradeNormal first replaces the animator instance
	/// with a fresh clone, so the start animation always begins on a new object.
	/// </summary>
	public void PlayAni(TreasureAni ani)
	{
		if(TreasureAni.UpgradeNormal == ani)
		{
			SetAniValidVisible(true);
			//播放宝物彩光的动画
			this.PlayAni("Anim_Treasure_upgrade_on");
		}
		else if(TreasureAni.UpgradeSucced == ani)
		{
			this.PlayAni("Anim_Treasure_upgrade_succeed");
		}
		else if(TreasureAni.UpgradeFail == ani)
		{
			this.PlayAni("Anim_Treasure_upgrade_fail");
		}
		else if(TreasureAni.UpgradeUnchange == ani)
		{
			this.PlayAni("Anim_Treasure_upgrade_unchang");
		} 
		else if(ani == TreasureAni.UpgradeOn)
		{
			this.PlayAni("Anim_Treasure_upgrade_on");
		}
		this.m_lastTime = TJTimeMgr.Instance.GetServerTime();

		// Result animations start a 0.8 s timer that clears the click guard. UpgradeNormal skips
		// it, so after a start animation the guard stays on until a result animation,
		// SetRunAction(false) or Active clears it.
		if(ani != TreasureAni.UpgradeNormal)
		{
			if(m_seq != null)
			{
				m_seq.Kill(false);
			}
			m_seq = DOTween.Sequence();
			m_seq.AppendInterval(0.8f);
			m_seq.OnComplete(
			                delegate ()
			                {
				m_isRunAction = false;
			});
		}

		m_isRunAction = true;
	}

	public int GetLastTime()
	{
		return m_lastTime;
	}

	/// <summary>
	/// Instantiates the model named by the user's role config under m_nodeRole, at local origin and
	/// unit scale.
	/// </summary>
	public void ShowRole()
	{
		UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		GoHelper.ClearChild(m_nodeRole);
		GameObject role = PathUtil.GetRole(RoleCfg.GetRole(proxy.UserInfo.role).animator);
		role.transform.SetParent(m_nodeRole);
		role.transform.localPosition = Vector3.zero;
		role.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Runs after a successful advancement. It spawns a 2.5× clone of the attribute effect and
	/// hides its panel after 1.2 s. It then rebuilds the screen and unlocks all attribute rows.
	/// After a 0.03 s delay, so the after-advance panel has been switched on by the rebuild, it
	/// plays that panel's advanced animation.
	/// </summary>
	public void ShowAdvanceEff()
	{
		GoHelper.ClearChild(m_panEffAttr);
		m_panEffAttr.gameObject.SetActive(true);
		Transform temp = UnityEngine.Object.Instantiate(m_effAttrTemplate);
		temp.SetParent(m_panEffAttr);
		temp.localPosition = Vector3.zero;
		temp.localScale = new Vector3(2.5f, 2.5f, 2.5f);
		temp.gameObject.SetActive(true);

		Sequence seq1 = DOTween.Sequence();
		seq1.AppendInterval(1.2f);
		seq1.OnComplete(
			delegate ()
			{
				m_panEffAttr.gameObject.SetActive(false);
			});

		this.ShowCurrInfo();

		this.ResetPanAttr(0);

		Sequence seq2 = DOTween.Sequence();
		seq2.AppendInterval(0.03f);
		seq2.OnComplete(
			delegate ()
			{
				m_animatorAnvance.Play("Anim_Treasure_advanced_on");
			});
	}

	/// <summary>
	/// Plays "UI_shine_2" once, without looping, on track 0 of both attribute-row skeletons.
	/// </summary>
	public void ShowAnvanceSpohEff()
	{
		foreach(var attr in m_attrList)
		{
			var skeleton = attr.m_skeleton;
			skeleton.AnimationState.SetAnimation(0, "UI_shine_2", false);
		}
	}

	//新滚动视图的更新回调
	private void OnInitializeItem(int dataIndex, Transform trans)
	{
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureProxy treasureProxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;

		if(dataIndex < 0 || dataIndex > treasureItemList.Count)
		{
			return;
		}

		TreasureViewItem treasureItem = trans.GetComponent<TreasureViewItem>();
		treasureItem.Init(treasureItemList[dataIndex]);
	}

	/// <summary>
	/// Assumes GetEquipList returns at least three records ordered by slot type. It redraws each
	/// slot icon and remembers the first slot type that holds a treasure.
	/// </summary>
	private void ShowAllEquipTreasure()
	{
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		List<TreasureEquipInfo> equipList = proxy.GetEquipList();
		int  i = 0;
		int typeEquip = 0;
		//显示装备的宝物
		for(i = 0; i < 3; ++i)
		{
			var equipInfo = equipList[i];			
			this.ShowEquipTreasureInfo(equipInfo.type);
			if(equipInfo.treasure != null)
			{
				if(typeEquip == 0)
				{
					typeEquip = equipInfo.type;
				}
			}
		}

		// Selection rule: with nothing equipped the selection is 0. If the selection is 0 or
		// points to an empty slot, it moves to the first filled slot. Example: slot 1 empty, slots
		// 2 and 3 filled, selection 1 becomes 2.
		if(typeEquip == 0)
		{
			m_currIndex = 0;
		}
		else
		{
			if(m_currIndex == 0)
			{
				m_currIndex = typeEquip;
			} 
			else if(equipList[m_currIndex - 1].treasure == null)
			{
				m_currIndex = typeEquip;
			}
		}
	}
	//显示选中图片
	private void ShowSelImage(int type)
	{
		for(int i = 0; i < 3; ++i)
		{
			UnityEngine.UI.Image img = GoHelper.Find<UnityEngine.UI.Image>(m_iconBg[i].transform, "img_selected");
			img.gameObject.SetActive(i == type - 1);
		}
	}
	//显示宝物信息
	private void ShowEquipTreasureInfo(int type)
	{
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;
		TreasureEquipInfo info = proxy.GetEquipInfo(type);
		UnityEngine.UI.Image parentIcon = m_iconBg[type - 1];
		UnityEngine.UI.Image imgBgNot = GoHelper.Find<UnityEngine.UI.Image>(parentIcon.transform, "bg_not");
		UnityEngine.UI.Image imgBgLv = GoHelper.Find<UnityEngine.UI.Image>(parentIcon.transform, "img_bg_lv_" + type);
		UnityEngine.UI.Image imgIcon = GoHelper.Find<UnityEngine.UI.Image>(parentIcon.transform, "img_icon_" + type);
		UnityEngine.UI.Image imgAdvance = GoHelper.Find<UnityEngine.UI.Image>(parentIcon.transform, "img_icon_advanced");
		TextMeshProUGUI txtName = GoHelper.Find<TextMeshProUGUI>(parentIcon.transform, "txt_name_equip_" + type);
		TextMeshProUGUI txtLv = GoHelper.Find<TextMeshProUGUI>(imgBgLv.transform, "txt_lv_num_" + type);
		TButton btnSel = parentIcon.GetComponent<TButton>();
		imgBgNot.gameObject.SetActive(info.treasure == null);
		imgBgLv.gameObject.SetActive(!(info.treasure == null));
		imgAdvance.gameObject.SetActive(false);

		// Listeners are removed first because this runs on every refresh; otherwise each refresh
		// would stack another handler.
		btnSel.onClick.RemoveAllListeners();
		TreasureVo vo = TreasureCfg.GetTreasureByType(type);
		if(info.treasure != null)
		{
			TreasureInfo treasureInfo = proxy.GetTreasureInfoByTreasureId(info.treasure.treasureId);
			// Copies the type id from the equip record onto the bag record before using it for the
			// config lookup.
			treasureInfo.treasureTypeId = info.treasure.treasureTypeId;
			TreasureItemCfgVo treasureItemCfgVo = cfg.GetTreasureItem(treasureInfo.treasureTypeId);
			// Local copy of the slot type for the click closure.
			int t = type;
			parentIcon.sprite = AtlasUtil.GetCommonImage("img_quality_color" + treasureItemCfgVo.rarity);
			imgIcon.sprite = TreasureCfg.GetTreasureSprite(type, treasureItemCfgVo.rarity);
			imgIcon.material = null;
			parentIcon.material = null;
			imgAdvance.gameObject.SetActive(info.treasure.exLevel > 0);
			txtLv.text = info.level.ToString();
			//添加按钮事件
			btnSel.onClick.AddListener(
			                delegate ()
			                {
				// The closure uses info as it was at the last refresh. It selects this slot and
				// rebuilds the screen. In the bag tab it then opens the detail view for a
				// SelfEquip TreasureData; in the quality tab it unlocks the attribute rows.
				m_currIndex = t;
				TreasureData data = new TreasureData();
				data.vo = new TreasureEquipInfo();
				data.vo.level = info.level;
				data.vo.treasure = info.treasure;
				data.openFrom = enTreasureOpenFrom.SelfEquip;
				data.vo.type = info.type;
				ShowCurrInfo();
				if(m_currTab == TreasureTab.TreasureBag)
				{
					DetailViewUtil.Open(data);
				}
				else if(m_currTab == TreasureTab.QualitySoph)
				{
					ResetPanAttr(0);
				}
			});
		}
		else
		{
			parentIcon.sprite = AtlasUtil.GetCommonImage("img_quality_color1");
			imgIcon.sprite = TreasureCfg.GetTreasureSprite(type, 1);
			imgIcon.material = PathUtil.GetGrayMaterial();
			parentIcon.material = PathUtil.GetGrayMaterial();
		}
		UIHelper.SetText(txtName, TreasureCfg.GetName(vo));
	}

	//根据当前分页既当前top，显示不同的部分
	private void ShowInfo(TreasureTab tab)
	{
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;

		if(proxy.HasEquip())
		{
			m_currTab = tab;
		}
		else
		{
			m_togTreasure.isOn = true;
			tab = TreasureTab.TreasureBag;
		}

		if(tab == TreasureTab.TreasureBag)
		{
			this.ShowTreasureBag();
		} 
		else if(tab == TreasureTab.QualitySoph)
		{
			this.ShowQualitySoph();
		}
		else
		{
			this.ShowLvSoph();
		}

		this.ShowSelImage(m_currIndex);
	}

	/// <summary>
	/// Copies the bag list and pads it so the grid shows at least 4 rows and its last row is full.
	/// Example with 5 per line: 7 treasures need 20−7=13 blanks, giving 20 entries. 23 treasures
	/// give 23%5=3, so 2 blanks are added for 25.
	/// </summary>
	private void ShowTreasureBag()
	{
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureProxy treasureProxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;

		treasureItemList = new List<TreasureInfo>(treasureProxy.GetTreasureList());

		int maxLine = wrapContent.maxPerLine;
		int size = 4;
		int needNum = size * maxLine - treasureItemList.Count;
		if (needNum > 0)
		{
			treasureItemList.AddRange(AddTreasureEmptyInfo(needNum));
		}
		else
		{
			int res = treasureItemList.Count % maxLine;
			if (res != 0)
			{
				treasureItemList.AddRange(AddTreasureEmptyInfo(maxLine - res));
			}
		}

		wrapContent.initItemView = this.OnInitializeItem;
		wrapContent.Init(treasureItemList.Count, false);
		// The empty-state node and the grid depend on the real list length, not the padded one.
		m_nodeNothing.gameObject.SetActive(treasureProxy.GetTreasureList().Count == 0);
		wrapContent.gameObject.SetActive(!(treasureProxy.GetTreasureList().Count == 0));
	}

	/// <summary>
	/// Builds emptyNum default TreasureInfo placeholders; zero or a negative count returns an empty
	/// list.
	/// </summary>
	private List<TreasureInfo> AddTreasureEmptyInfo(int emptyNum)
	{
		List<TreasureInfo> treasureInfoList = new List<TreasureInfo>();
		for (int i = 0; i < emptyNum; i++)
		{
			TreasureInfo treasureInfo = new TreasureInfo();
			treasureInfoList.Add(treasureInfo);
		}
		return treasureInfoList;
	}

	//设置进度条显示的最大值，max
	private void SetSuccessMask(int faildTimes, int successMask)
	{
		//设置0
		m_slider.value = 0;
		RectTransform rectTransform = m_slider.GetComponent<RectTransform>();
		Vector3 pos = m_sliderPercent.localPosition;
		// From 6 failures on, the 0.4 term is the larger one, so the marker stops moving down.
		// With mask 20 it stays at 8.
		float max = Math.Max( 0.4f * successMask, (1f - 0.1f * faildTimes) * successMask);
		max = Math.Max(2f, max);  
		m_sliderPercent.localPosition = new Vector3(rectTransform.sizeDelta.x * (max / m_maxRuling + 0.16666667f), pos.y, pos.z);      
	}

	/// <summary>
	/// Recomputes the marker base the same way as SetSuccessMask and picks a random offset r of 3,
	/// 4 or 5, since Random.Range with ints excludes the upper bound.
	/// </summary>
	public void ShowMaskProcess(bool success)
	{
		//先隐藏
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		var equipInfo = proxy.GetEquipInfo(m_currIndex);
		TreasureInfo info = proxy.GetTreasureInfoByTreasureId(equipInfo.treasure.treasureId);
		int max = cfg.GetSuccessMask(info.treasureTypeId);
		int times = proxy.GetRarityRefreshFailedTimes(info.treasureTypeId);
		float mask = Math.Max(0.4f * max, (1f - 0.1f * times) * max);
		m_slider.value = 0;
		mask = Math.Max(2f, mask);
		int ruling;
		//为了进度条走起来随机，显示随机值，成功则增加，失败则减少
		if(success)
		{
			ruling = UnityEngine.Random.Range(3,6);
			m_maxProcess = Math.Min(mask + ruling, m_maxRuling) / m_maxRuling + 0.16666667f;          
		}
		else
		{
			ruling = UnityEngine.Random.Range(3,6);
			m_maxProcess = Math.Max(mask - ruling, 1f) / m_maxRuling + 0.2f;
		}
		m_isSuccess = success;
		this.ActiveProcess();
	}

	//自动滚动
	private void ActiveProcess()
	{
		this.KillSequence();

		if(m_seq2 == null)
		{
			m_panSuccess.gameObject.SetActive(false);
			m_panFailed.gameObject.SetActive(false);  
			m_seq2 = DOTween.Sequence();
			m_seq2.SetLoops(-1);
			//用来刷新
			m_seq2.OnUpdate(
			                delegate ()
			                {
				this.Process();
			});
		}
	}

	//自动播放进度条
	private void KillSequence()
	{
		// If a loop was running, it is killed and dropped, and any result panel Process just
		// showed stays visible. Only when no loop was running are both result panels hidden.
		if(m_seq2 != null)
		{
			m_seq2.Kill(false);
			m_seq2 = null;
		}
		else
		{
			m_panSuccess.gameObject.SetActive(false);
			m_panFailed.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each update adds 30% of the target, capped at the target, so the bar fills in four ticks
	/// (0.3, 0.6, 0.9, 1.0 of the target). The speed depends on frame rate, not time.
	/// </summary>
	private void Process()
	{
		float increase = 0.3f * m_maxProcess;
		m_slider.value = Math.Min(m_slider.value + increase, m_maxProcess);
		if(m_slider.value >= m_maxProcess)
		{
			// At the target it shows the success or failure panel and moves that panel's text
			// image to the marker position. It then stops the loop, which leaves the panel
			// visible.
			m_panSuccess.gameObject.SetActive(m_isSuccess);
			m_panFailed.gameObject.SetActive(!m_isSuccess);
			m_imgSuccess.transform.localPosition = m_sliderPercent.localPosition;
			m_imgFailed.transform.localPosition = m_sliderPercent.localPosition;
			this.KillSequence();
		}
	}

	private int getPages(int itemCount)
	{
		int result = 0;
		if(itemCount > 0)
		{
			result = itemCount /5;
			if(itemCount % 5 != 0)
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// The protection info button and the protection toggle are always shown or hidden together.
	/// </summary>
	private void SetProtectSophActive(bool isActive)
	{
		m_btnProtect.gameObject.SetActive(isActive);
		m_togProtect.gameObject.SetActive(isActive);
	}

	//显示品质界面
	private void ShowQualitySoph()
	{
		this.ShowCommonInfo();
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		TreasureEquipInfo equipInfo = proxy.GetEquipInfo(m_currIndex);
		TreasureInfo info = proxy.GetTreasureInfoByTreasureId(equipInfo.treasure.treasureId);
		TreasureItemCfgVo cfgItem = cfg.GetTreasureItem(info.treasureTypeId);
		TreasureItemCfgVo nextCfg = cfg.GetNextQualityTreasureItem(m_currIndex, cfgItem.rarity, cfgItem.sub_rarity);

		for(int i = 0; i < m_itemImg.Length; i++)
		{
			if (i <= 1)
			{
				m_itemImg[i].sprite = TreasureCfg.GetTreasureSprite(cfgItem.type_id, 1);
			} 
			else if (i <= 4)
			{
				m_itemImg[i].sprite = TreasureCfg.GetTreasureSprite(cfgItem.type_id, 2);
			}
			else if (i <= 8)
			{
				m_itemImg[i].sprite = TreasureCfg.GetTreasureSprite(cfgItem.type_id, 3);
			}
			else if (i <= 12)
			{
				m_itemImg[i].sprite = TreasureCfg.GetTreasureSprite(cfgItem.type_id, 4);
			}
			else
			{
				m_itemImg[i].sprite = TreasureCfg.GetTreasureSprite(cfgItem.type_id, 5);
			}
		}
		// Below maximum quality, the treasure and gem refresh buttons are shown, and the gem price
		// is looked up with 0 times and false.
		if(nextCfg != null)
		{
			m_btnQualityTreasure.gameObject.SetActive(true);
			m_btnQualityGem.gameObject.SetActive(true);
			m_imgFull.gameObject.SetActive(false);
			UIHelper.SetText(m_txtTreasureExpend, I18nCfg.GetI18n("txt_treasure_cost_one"));
			int gemCost = cfg.GetGemCost(m_currIndex, equipInfo.treasure.treasureTypeId, 0, false);
			m_txtGemExpend.text = gemCost.ToString();
		}
		else
		{
			// At maximum quality, the evolve gem price uses the recorded evolve gem times and
			// true, the lock-attribute cost is shown, and the advancing panel gets the current
			// rarity icon.
			int gemCost = cfg.GetGemCost(m_currIndex, equipInfo.treasure.treasureTypeId, equipInfo.evolveRarityGemTimes, true);
			int attrGemCost = cfg.GetLockAttrGemCost(m_currIndex);
			LanguageVo text = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_lock_attr_soph"), attrGemCost);
			m_txtAttrGemExpend.text = gemCost.ToString();
			UIHelper.SetText(m_txtLockAttrGemCost, text);
			m_btnQualityTreasure.gameObject.SetActive(false);
			m_btnQualityGem.gameObject.SetActive(false);
			m_imgFull.gameObject.SetActive(true);
			m_imgAdvancing.sprite = TreasureCfg.GetTreasureSprite(cfgItem.type_id, cfgItem.rarity);
		}
		// Places the success marker, hides protection, lights the quality rows and picks panels.
		// It then stops any leftover slider run, which also hides the result panels when nothing
		// was running.
		int max = cfg.GetSuccessMask(info.treasureTypeId);
		int times = proxy.GetRarityRefreshFailedTimes(info.treasureTypeId);
		this.SetSuccessMask(times, max);
		this.SetProtectSophActive(false);
		m_imgFull.gameObject.SetActive(false);
		this.SetImgQualityActive(cfgItem.rarity, cfgItem.sub_rarity);
		this.DealWithQualityPan(equipInfo.treasure, nextCfg == null);
		this.KillSequence();
	}

	/// <summary>
	/// The pre-advance panel shows only while exLevel is 0, and the after-advance panel only after
	/// that. Material tips and the slider appear only below maximum quality.
	/// </summary>
	private void DealWithQualityPan(TreasureInfo info, bool isMaxQuality)
	{
		m_panPreAdvance.gameObject.SetActive(info.exLevel == 0);
		m_panTreasureTips.gameObject.SetActive(!isMaxQuality);
		m_panGemTips.gameObject.SetActive(!isMaxQuality);
		m_panSlider.gameObject.SetActive(!isMaxQuality);
		m_panAfterAdvance.gameObject.SetActive(!(info.exLevel == 0));
		// At maximum quality, the advance panel, backgrounds and preview button stay visible only
		// until the treasure is advanced. Below maximum quality, the advance panel is hidden and
		// the preview button is shown.
		if(isMaxQuality)
		{
			m_panAdvancing.gameObject.SetActive(info.exLevel == 0);
			this.SetQualityBgVisible(info.exLevel == 0);
			m_btnPreview.gameObject.SetActive(info.exLevel == 0);
		}
		else
		{
			this.SetQualityBgVisible(true);
			m_panAdvancing.gameObject.SetActive(false);
			m_btnPreview.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Writes the slot's preview description and then flips the popup's visibility, so repeated
	/// clicks open and close it.
	/// </summary>
	private void ShowPanAttrPop()
	{
		LanguageVo text = TreasureCfg.GetPreViewDesc(m_currIndex);
		UIHelper.SetText(m_txtAttrPop, text);
		m_panAttrPop.gameObject.SetActive(!(this.m_panAttrPop.gameObject.activeSelf));
	}

	/// <summary>
	/// Returns the stored attribute type of the first visible row whose lock icon is on, or 0 when
	/// nothing is locked. The result depends on ResetPanAttr having stored each row's ExAttr and on
	/// the lock-button state set by BindBtnLockListener.
	/// </summary>
	private int GetLockAttrType()
	{
		for(int i = 0; i < m_attrList.Count; i++)
		{
			AttrStruct attrStruct = m_attrList[i];
			Transform pan = attrStruct.m_pan;
			UnityEngine.UI.Image img2 = attrStruct.m_imgLock;
			if(pan.gameObject.activeSelf && img2.gameObject.activeSelf)
			{
				return attrStruct.attr.attrType;
			}
		}
		return 0;
	}

	private void SetQualityBgVisible(bool isActive)
	{
		this.m_qualityBg1.gameObject.SetActive(isActive);
		this.m_qualityBg2.gameObject.SetActive(isActive);
	}

	//显示强化界面
	private void ShowLvSoph()
	{
		this.ShowCommonInfo();
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		TreasureEquipInfo equipInfo = proxy.GetEquipInfo(m_currIndex);
		TreasureInfo info = proxy.GetTreasureInfoByTreasureId(equipInfo.treasure.treasureId);
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureItemCfgVo cfgVo = servProxy.Cfg.treasure.GetTreasureItem(info.treasureTypeId);
		int cost = servProxy.Cfg.treasure.GetCoinCost(m_currIndex, equipInfo.level);

		m_txtLv.text = equipInfo.level.ToString();
		// The float cast avoids integer division. Example: level 15 of 30 gives 0.5, where integer
		// division would give 0.
		m_imgPro.fillAmount = (float)equipInfo.level / servProxy.Cfg.treasure.GetMaxLv(m_currIndex);
		m_btnPreview.gameObject.SetActive(!(cost==-1));
		
		if (cost != -1)
		{
			m_txtCost.text = cost.ToString();
			m_btnLvCoin.gameObject.SetActive(true);
			m_imgFull.gameObject.SetActive(false);
			this.SetProtectSophActive(true);
		}
		else
		{
			//已满级
			m_btnLvCoin.gameObject.SetActive(false);
			m_imgFull.gameObject.SetActive(true);
			this.SetProtectSophActive(false);        
		}
	}

	/// <summary>
	/// Looks up its widgets under m_commonPan on every call, and stores the icon background that
	/// the upgrade animation is parented under.
	/// </summary>
	private void ShowCommonInfo()
	{
		m_imgCommonIconBG = GoHelper.Get<UnityEngine.UI.Image>(m_commonPan, "img_bg_icon");
		UnityEngine.UI.Image imgIcon = GoHelper.Get<UnityEngine.UI.Image>(m_imgCommonIconBG, "img_icon");
		UnityEngine.UI.Image imgIconAdvance = GoHelper.Find<UnityEngine.UI.Image>(m_imgCommonIconBG.transform, "img_icon_advanced");
		TextMeshProUGUI txtLv = GoHelper.Get<TextMeshProUGUI>(m_commonPan, "txt_lv_num");
		TextMeshProUGUI txtName = GoHelper.Get<TextMeshProUGUI>(m_commonPan, "txt_name_treasure");
		UnityEngine.UI.Text txtDesc = GoHelper.Get<UnityEngine.UI.Text>(m_commonPan, "txt_treasure_explan");
		UnityEngine.UI.Text txtProb = GoHelper.Get<UnityEngine.UI.Text>(m_commonPan, "txt_Probability");
		TextMeshProUGUI txtNum = GoHelper.Get<TextMeshProUGUI>(m_commonPan, "txt_num");

		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		TreasureEquipInfo equipInfo = proxy.GetEquipInfo(m_currIndex);
		TreasureInfo info = proxy.GetTreasureInfoByTreasureId(equipInfo.treasure.treasureId);
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;
		TreasureItemCfgVo reCfg =  servProxy.Cfg.treasure.GetTreasureItem(info.treasureTypeId);
		TreasureVo treasureVo = TreasureCfg.GetTreasureByType(reCfg.type_id);
		int level = equipInfo.level;
		int min = 0;
		int max = 0;
		LanguageVo str = new LanguageVo();
		// The protection price is looked up with the Quality refresh type in the quality tab and
		// the Attri type otherwise.
		RefreshType refreshType = m_currTab == TreasureTab.QualitySoph ? RefreshType.Quality : RefreshType.Attri;
		int protectSophCost = cfg.GetProtectGemCost(equipInfo.treasure.treasureTypeId, m_currIndex, equipInfo.level, refreshType);
		var text = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_soph_protect"), protectSophCost);
		UIHelper.SetText(m_txtProtectCost, text);
		int iconRil = -1;
		// Uses the evolved effect chance once the treasure has been advanced.
		int iconID = equipInfo.treasure.exLevel == 0 ? reCfg.effect_chance : reCfg.evolve.effect_chance;
		//铜钱
		if (reCfg.type_id == 1)
		{
			var box = servProxy.Cfg.treasure.GetType1(level);
			min = box.coin_min;
			max = box.coin_max;
			str = I18nCfg.GetI18n("txt_coin_num2");
			iconRil = 49;
		}
		//道具
		else if (reCfg.type_id == 2)
		{
			TreasureMaxMin minMax = TreasureCfg.GetMaxMin(treasureVo, level);
			min = minMax.min;
			max = minMax.max;
			str = I18nCfg.GetI18n("txt_item_value");
			iconRil = 15;
		}
		//exp
		else
		{
			TreasureEquipVo3 evo = servProxy.Cfg.treasure.GetType3(level);
			min = evo.exp_min;
			max = evo.exp_max;
			str = I18nCfg.GetI18n("txt_exp");
		}
		LanguageVo strNumber = new LanguageVo();
		if(iconRil != -1)
		{
			strNumber = MultLanguageUtil.Format(new LanguageVo("：<size=30><sprite={0}></size><color=#ce6d19>{1}-{2}</color>", string.Empty, string.Empty, string.Empty), iconRil, min, max);
		}
		else
		{
			strNumber = MultLanguageUtil.Format(new LanguageVo("：<color=#ce6d19>{0}-{1}</color>", string.Empty, string.Empty, string.Empty), min, max);
		}
		LanguageVo result = MultLanguageUtil.Append(str, strNumber);
		UIHelper.SetText(txtNum, result);
		m_imgCommonIconBG.sprite = AtlasUtil.GetCommonImage("img_quality_color" + reCfg.rarity);
		imgIcon.sprite = TreasureCfg.GetTreasureSprite(reCfg.type_id, reCfg.rarity);
		imgIconAdvance.gameObject.SetActive(equipInfo.treasure.exLevel > 0);
		UIHelper.SetText(txtName, TreasureCfg.GetName(treasureVo));
		txtLv.text = level.ToString();
		UIHelper.SetText(txtDesc, TreasureCfg.GetDesc(treasureVo));
		// The chance is divided by 100 in integer arithmetic. Example: 2550 is shown as 25.
		UIHelper.SetText(txtProb, I18nCfg.GetI18n("txt_probability"), iconID / 100);
		this.SetPreviewContent();
	}

	/// <summary>
	/// Fills the preview panel for the current tab. In the level tab at maximum level only the
	/// title is set, and the rest of the panel keeps its earlier content.
	/// </summary>
	private void SetPreviewContent()
	{
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		var equipInfo = proxy.GetEquipInfo(m_currIndex);
		TreasureInfo info = proxy.GetTreasureInfoByTreasureId(equipInfo.treasure.treasureId);
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		var cfg = servProxy.Cfg.treasure;
		var reCfg = servProxy.Cfg.treasure.GetTreasureItem(info.treasureTypeId);
		var treasureVo = TreasureCfg.GetTreasureByType(reCfg.type_id);
		int level = 1;
		int min = 0;
		int max = 0;
		LanguageVo str = new LanguageVo();
		if(equipInfo != null)
		{
			level = equipInfo.level;
		}

		var itemCfg = cfg.GetTreasureItem(info.treasureTypeId);
		var nextItemCfg = cfg.GetNextQualityTreasureItem(m_currIndex, itemCfg.rarity, itemCfg.sub_rarity);
		int cost = servProxy.Cfg.treasure.GetCoinCost(m_currIndex, equipInfo.level);
		if(m_currTab == TreasureTab.LvSoph && cost == -1)
		{
			UIHelper.SetText(m_txtTitlePreview, I18nCfg.GetI18n("txt_lv_preview"));
			return;
		}
		RefreshType refreshType = m_currTab == TreasureTab.QualitySoph ? RefreshType.Quality : RefreshType.Attri;
		RectTransform rect = m_panPreviewBg.GetComponent<RectTransform>();
		// The background height is reset to 266 on every call, so a 377-high layout from an
		// earlier maximum-quality preview does not carry over.
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, 266);
		if(m_currTab == TreasureTab.QualitySoph)
		{
			int itemID = itemCfg.id;
			// Below maximum quality, the preview shows the next quality item. At maximum quality
			// it shows the current item with its attributes, or two random-attribute placeholders,
			// on a taller background.
			if(nextItemCfg != null)
			{

				UIHelper.SetText(m_txtTitlePreview, I18nCfg.GetI18n("txt_soph_preview"));
				m_panPreviewAttr.gameObject.SetActive(false);
				itemID = nextItemCfg.id;
			}
			else
			{
				UIHelper.SetText(m_txtTitlePreview, I18nCfg.GetI18n("txt_rarity_preview"));
				m_panPreviewAttr.gameObject.SetActive(true);
				if(equipInfo.treasure.attr.Count == 0)
				{
					m_txtPreviewAttrArray[0].gameObject.SetActive(true);
					m_txtPreviewAttrArray[1].gameObject.SetActive(true);
					UIHelper.SetText(m_txtPreviewAttrArray[0], I18nCfg.GetI18n("txt_random_attr"));
					UIHelper.SetText(m_txtPreviewAttrArray[1], I18nCfg.GetI18n("txt_random_attr"));
				}
				else
				{
					m_txtPreviewAttrArray[0].gameObject.SetActive(false);
					m_txtPreviewAttrArray[1].gameObject.SetActive(false);
					for(int i = 0; i < equipInfo.treasure.attr.Count; i++)
					{
						ExAttr attr = equipInfo.treasure.attr[i];
						LanguageVo text = MultLanguageUtil.Format(TreasureCfg.GetAttr(attr.attrType), attr.attrValue);
						m_txtPreviewAttrArray[i].gameObject.SetActive(true);
						UIHelper.SetText(m_txtPreviewAttrArray[i], text);
					}
				}
				rect.sizeDelta = new Vector2(rect.sizeDelta.x, 377);
			}
			itemCfg = servProxy.Cfg.treasure.GetTreasureItem(itemID);
			treasureVo = TreasureCfg.GetTreasureByType(itemCfg.type_id);
		}
		else
		{
			// The level tab previews the next level of the same item.
			level++;
			UIHelper.SetText(m_txtTitlePreview, I18nCfg.GetI18n("txt_lv_preview"));
			m_panPreviewAttr.gameObject.SetActive(false);
		}
		m_imgArrowPreview.gameObject.SetActive(m_currTab == TreasureTab.QualitySoph ? true : false);
		int iconRil = -1;
		//铜钱
		if (itemCfg.type_id == 1)
		{
			var box = servProxy.Cfg.treasure.GetType1(level);
			min = box.coin_min;
			max = box.coin_max;
			str = I18nCfg.GetI18n("txt_coin_num2");
			iconRil = 49;
		}
		//道具
		else if (itemCfg.type_id == 2)
		{
			var maxMin = TreasureCfg.GetMaxMin(treasureVo, level);
			min = maxMin.min;
			max = maxMin.max;
			str = I18nCfg.GetI18n("txt_item_value");
			iconRil = 15;
		}
		//exp
		else
		{
			var evo = servProxy.Cfg.treasure.GetType3(level);
			min = evo.exp_min;
			max = evo.exp_max;
			str = I18nCfg.GetI18n("txt_exp");
		}
		LanguageVo strNumber = new LanguageVo();
		if(iconRil != -1)
		{
			strNumber =  MultLanguageUtil.Format(new LanguageVo("：<size=30><sprite={0}></size><color=#ce6d19>{1}-{2}</color>", string.Empty, string.Empty, string.Empty), iconRil, min, max);
		}
		else
		{
			strNumber =  MultLanguageUtil.Format(new LanguageVo("：<color=#ce6d19>{0}-{1}</color>", string.Empty, string.Empty, string.Empty), min, max);
		}
		LanguageVo result = MultLanguageUtil.Append(str, strNumber);
		// The level preview adds an extra sprite tag after the range text.
		if(m_currTab == TreasureTab.LvSoph)
		{
			result = MultLanguageUtil.Append(result, new LanguageVo("<sprite=57>", string.Empty, string.Empty, string.Empty));
		}
		UIHelper.SetText(m_txtNumPreview, result);
		int iconID = itemCfg.effect_chance;
		m_imgAdvancedPreview.gameObject.SetActive(false);
		// The advanced icon and the evolved chance appear only when the item is at maximum quality
		// and either the quality tab is open or the treasure is already advanced.
		if(nextItemCfg == null)
		{
			if (m_currTab == TreasureTab.QualitySoph || equipInfo.treasure.exLevel > 0)
			{
				iconID = itemCfg.evolve.effect_chance;
				m_imgAdvancedPreview.gameObject.SetActive(true);
			}
		}
		m_imgGridPreview.sprite = AtlasUtil.GetCommonImage("img_quality_color" + itemCfg.rarity);
		m_imgIconPreview.sprite = TreasureCfg.GetTreasureSprite(itemCfg.type_id, itemCfg.rarity);
		UIHelper.SetText(m_txtNamePreview, TreasureCfg.GetName(treasureVo));
		m_txtLvPreview.text = level.ToString();
		UIHelper.SetText(m_txtExplainPreview, TreasureCfg.GetDesc(treasureVo));
		UIHelper.SetText(m_txtProbPreview, I18nCfg.GetI18n("txt_probability"), iconID / 100);      
	}

	/// <summary>
	/// Quality tab: the gem price of a refresh below maximum quality, with 0 times and false. Level
	/// tab: the coin price at the slot's level, which is -1 at maximum level. Any other tab: 0. The
	/// config lookup uses m_currIndex, and callers pass m_currIndex as type.
	/// </summary>
	private int GetSophCost(TreasureTab tab, int  type)
	{
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		TreasureEquipInfo equipInfo = proxy.GetEquipInfo(type);
		int level = 1;
		if(equipInfo != null)
		{
			level = equipInfo.level;
		}

		if(tab == TreasureTab.QualitySoph)
		{
			TreasureInfo info = proxy.GetTreasureInfoByTreasureId(equipInfo.treasure.treasureId);
			TreasureItemCfgVo cfgVo = cfg.GetTreasureItem(info.treasureTypeId);
			return cfg.GetGemCost(m_currIndex,equipInfo.treasure.treasureTypeId,0,false);
		}
		else if(tab == TreasureTab.LvSoph)
		{
			int cost = cfg.GetCoinCost(m_currIndex, level);
			return cost;
		}
		return 0;
	}

	/// <summary>
	/// Returns the gem price of protection for the tab's refresh type, Quality or Attri. An
	/// equipped treasure is required because its type id is read.
	/// </summary>
	private int GetProtectCost(TreasureTab tab, int type)
	{
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;

		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		TreasureEquipInfo equipInfo = proxy.GetEquipInfo(type);
		int level = 1;
		if(equipInfo != null)
		{
			level = equipInfo.level;
		}

		RefreshType refreshType = tab == TreasureTab.QualitySoph ? RefreshType.Quality : RefreshType.Attri;
		var gemCost = cfg.GetProtectGemCost(equipInfo.treasure.treasureTypeId, m_currIndex, equipInfo.level, refreshType);
		return gemCost;
	}

	//根据宝物槽处理箭头
	private void DealWithArrow()
	{
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		var first = proxy.GetEquipInfo(m_currIndex - 1);
		var second = proxy.GetEquipInfo(m_currIndex + 1);
		
		if(first == null || first.treasure == null)
		{
			first = proxy.GetEquipInfo(m_currIndex - 2);
		}

		if(second == null || second.treasure == null )
		{
			second = proxy.GetEquipInfo(m_currIndex + 2);
		}

		if(first == null || first.treasure == null)
		{
			m_leftArrow.gameObject.SetActive(false);
		}
		else
		{
			m_leftArrow.gameObject.SetActive(true);
		}

		if(second == null || second.treasure == null)
		{
			m_rightArrow.gameObject.SetActive(false);
		}
		else
		{
			m_rightArrow.gameObject.SetActive(true);
		}
	}

	//显示宝物数量
	private void ShowTreasureNum()
	{
		// Both top labels get the same total count. The quality panel shows the bag count for the
		// selected slot, and the after-advance panel shows the total bag size.
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		List<TreasureInfo> list = proxy.GetTreasureList();

		var text = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_treasure"), list.Count);
		UIHelper.SetText(m_txtTreasureNum, text);
		UIHelper.SetText(m_txtTreasureNum2, text);
		int bagNum = proxy.GetBagCount(m_currIndex);
		UIHelper.SetText(m_txtTreasureBagNum, bagNum + I18nCfg.GetI18nWithLang("txt_piece"));
		bagNum = proxy.GetTreasureList().Count;
		UIHelper.SetText(m_txtBagNum, bagNum + I18nCfg.GetI18nWithLang("txt_piece"));
	}


	private TreasureQuality GetTreasureQuality(int quality)
	{
		TreasureQuality tq = new TreasureQuality();
		//绿
		if(quality >= 1 && quality <= 2)
		{
			tq.quality = 1;
			tq.index = quality;
		}
		//蓝
		else if(quality >= 3 && quality <= 5)
		{
			tq.quality = 2;
			tq.index = quality - 2;
		}
		//紫
		else if(quality >= 6 && quality <= 9)
		{
			tq.quality = 3;
			tq.index = quality - 5;
		}
		//橙
		else if(quality >= 10 && quality <= 13)
		{
			tq.quality = 4;
			tq.index = quality - 9;
		}
		//红
		else if(quality == 14)
		{
			tq.quality = 5;
			tq.index = 1;
		}
		return tq;
	}


	/// <summary>
	/// Rows below the rarity are fully lit and rows above it are dark. In the current row, items up
	/// to subRarity are lit and the rest masked. The row light turns on when every item is lit or
	/// the row has no items, which is the case for the red row.
	/// </summary>
	private void SetImgQualityActive(int rarity, int subRarity)
	{
		for (int i = 0; i < 5; i++)
		{
			TreasureQualityPan treasureQuality = m_treasureQuality[i];
			//将小于品质的都激活
			//所有的框都lighrt
			if (i + 1 < rarity)
			{
				treasureQuality.m_imgLight.gameObject.SetActive(true);
				foreach(Transform trans in treasureQuality.m_contentList)
				{
					UnityEngine.UI.Image img = GoHelper.Find<UnityEngine.UI.Image>(trans, "img_light");
					UnityEngine.UI.Image img2 = GoHelper.Find<UnityEngine.UI.Image>(trans, "img_mask");
					img.gameObject.SetActive(true);
					img2.gameObject.SetActive(false);
				}
			}
			else if (i + 1 == rarity)
			{
				for (int j = 0; j < treasureQuality.m_contentList.Count; j++)
				{
					Transform trans = treasureQuality.m_contentList[j];
					UnityEngine.UI.Image img = GoHelper.Find<UnityEngine.UI.Image>(trans, "img_light");
					UnityEngine.UI.Image img2 = GoHelper.Find<UnityEngine.UI.Image>(trans, "img_mask");
					img.gameObject.SetActive((j + 1) <= subRarity);
					img2.gameObject.SetActive((j + 1) > subRarity);
				}
				int size = treasureQuality.m_contentList.Count;
				treasureQuality.m_imgLight.gameObject.SetActive(size == 0 || size == subRarity);
			}
			else
			{
				treasureQuality.m_imgLight.gameObject.SetActive(false);
				foreach(Transform trans in treasureQuality.m_contentList)
				{
					UnityEngine.UI.Image img = GoHelper.Find<UnityEngine.UI.Image>(trans, "img_light");
					UnityEngine.UI.Image img2 = GoHelper.Find<UnityEngine.UI.Image>(trans, "img_mask");
					img.gameObject.SetActive(false);
					img2.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Restarts the state from time 0 on any layer (-1), and Update(0) shows its first frame at
	/// once. The TimerHelper component is reused when present. Its OverCallback hides m_mask, which
	/// the upgrade clicks turn on.
	/// </summary>
	private void PlayAni(string aniName)
	{
		if(m_curAnim != null)
		{
			m_curAnim.PlayInFixedTime(aniName, -1, 0);
			m_curAnim.Update(0);

			TimerHelper timer = m_curAnim.transform.gameObject.GetComponent<TimerHelper>();
			if(timer == null)
			{
				timer = m_curAnim.transform.gameObject.AddComponent<TimerHelper>();
			}
			timer.SetBegin(2, true);
			timer.OverCallback = new TimerCallback(
				delegate() {
					m_mask.gameObject.SetActive(false);
				});
		}
	}

	/// <summary>
	/// Destroys the live animation clone and clears the reference, so PlayAni(string) skips until a
	/// new clone exists.
	/// </summary>
	private void RemoveAni()
	{
		if(m_curAnim != null)
		{
			Object.DestroyObject(m_curAnim.gameObject);
			m_curAnim = null;
		}
	}

	/// <summary>
	/// true replaces any existing clone with a fresh copy of the template at the common icon's
	/// origin; false only removes it.
	/// </summary>
	private void SetAniValidVisible(bool valid)
	{
		if(valid)
		{
			RemoveAni();
			m_curAnim = Object.Instantiate(m_aniTemplate);
			m_curAnim.gameObject.SetActive(true);
			m_curAnim.transform.SetParent(m_imgCommonIconBG.transform);
			m_curAnim.transform.localPosition = Vector3.zero;
			m_curAnim.transform.localScale = Vector3.one;
		}
		else
		{
			RemoveAni();
		}
	}

	//宝石不够，提示充值
	private void ShowGemNotEnoughBox()
	{
		// The left button does nothing extra; the right button opens the store on its purchase
		// tab.
		MessageBoxCallback callback = new MessageBoxCallback();
		callback.content = I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough_goto_bug");
		callback.leftBtnCb = delegate()
		{
		};
		callback.rightBtnCb = delegate()
		{
			SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Purchase);
		};
		SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(callback);
	}

	//以下是按钮事件点击处理
	//宝物界面
	private void OnToggleBag(bool isOn)
	{
		if(isOn)
		{
			this.m_commonPan.gameObject.SetActive(false);
			this.m_qualityPan.gameObject.SetActive(false);
			this.m_lvPan.gameObject.SetActive(false);
			this.ShowInfo(TreasureTab.TreasureBag);
			this.m_panEffAttr.gameObject.SetActive(false);
			GoHelper.ClearChild(this.m_panEffAttr);
		}
	}

	private void OnToggleQuality(bool isOn)
	{
		// Without a selected slot it switches back to the bag toggle. The tip appears only on the
		// call where this toggle turns on, so a later turn-off call through the same branch stays
		// silent.
		if(m_currIndex == 0)
		{
			this.m_togTreasure.isOn = true;
			if(isOn == true)
			{
				TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_treasure_spoh_not"));
			}
			return;
		}

		if(isOn)
		{
			// Removes the upgrade animation clone, shows the common panel, draws the quality tab,
			// unlocks the attribute rows and clears leftover effects.
			SetAniValidVisible(false);
			this.m_commonPan.gameObject.SetActive(true);
			this.m_lvPan.gameObject.SetActive(false);
			this.ShowInfo(TreasureTab.QualitySoph);
			this.ResetPanAttr(0);
			this.m_panEffAttr.gameObject.SetActive(false);
			GoHelper.ClearChild(this.m_panEffAttr);
		}
	}

	/// <summary>
	/// Same guard as OnToggleQuality. When it passes, the level tab is drawn with the quality panel
	/// hidden.
	/// </summary>
	private void OnToggleLv(bool isOn)
	{
		if(m_currIndex == 0)
		{
			this.m_togTreasure.isOn = true;
			if(isOn  == true)
			{
				TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_treasure_spoh_not"));
			}
			return;
		}

		if(isOn)
		{
			SetAniValidVisible(false);
			this.m_commonPan.gameObject.SetActive(true);
			this.m_qualityPan.gameObject.SetActive(false);
			this.ShowInfo(TreasureTab.LvSoph);
			this.m_panEffAttr.gameObject.SetActive(false);
			GoHelper.ClearChild(this.m_panEffAttr);
		}
	}

	//公共三个层级界面
	private void OnClickBtnPreview()
	{
		// The preview content is already filled by SetPreviewContent during the last
		// ShowCommonInfo.
		m_panPreview.gameObject.SetActive(true);
	}

	private void OnClickBuy()
	{
		// Button on the empty-bag node; opens the store on its item tab.
		SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreView>(enStoreTab.Item);
	}

	//左箭头位移
	private void OnClickLeftArrow()
	{
		// Uses the same one-then-two step search as DealWithArrow. The selection stays put when no
		// filled slot is found, but the screen is still rebuilt and the attribute rows unlocked.
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		int step = 1;
		TreasureEquipInfo info = proxy.GetEquipInfo(m_currIndex - step);
		if(info == null || info.treasure == null)
		{
			step = 2;
			info = proxy.GetEquipInfo(m_currIndex - step);
		}

		if(info != null && info.treasure != null)
		{
			m_currIndex -= step;
		}
			
		this.ShowCurrInfo();
		this.ResetPanAttr(0);
	}

	private void OnClickRightArrow()
	{
		// Mirror of OnClickLeftArrow toward higher slot types.
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		int step = 1;
		TreasureEquipInfo info = proxy.GetEquipInfo(m_currIndex + step);
		if(info == null || info.treasure == null)
		{
			step = 2;
			info = proxy.GetEquipInfo(m_currIndex + step);
		}

		if(info != null && info.treasure != null)
		{
			m_currIndex += step;
		}

		this.ShowCurrInfo();
		this.ResetPanAttr(0);
	}
	//品质强化
	//进阶之后过度
	private void OnClickAdvance()
	{		
		// At least one maximum-quality treasure must exist, per GetMaxQualityTreasures(1). The
		// QualificationView then gets the slot, the equipped treasure id and zeros for the other
		// two fields.
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		var equipInfo = proxy.GetEquipInfo(m_currIndex);
		TreasureItemCfgVo cfgVo = cfg.GetTreasureItem(equipInfo.treasure.treasureTypeId);
		int needCount = 1;
		var list = proxy.GetMaxQualityTreasures(needCount);
		//已经满品质的宝物至少要有一个
		if(list.Count < needCount)
		{
			TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_advance_not_enough_num"));
			return;
		}
		QualificationStruct data = new QualificationStruct(m_currIndex, equipInfo.treasure.treasureId, 0, 0);
		SingletonMonoBehaviour<UIMgr>.Instance.Show<QualificationView>(data);
	}
	//是否要item保护
	private void OnToggleProtect(bool isOn)
	{
		// Turning protection on checks its gem price against the balance. When gems are short, the
		// recharge box opens and the toggle is switched back off, which calls this again with
		// false and skips the check. The click sound plays on both calls.
		UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		if(isOn)
		{	
			int cost = this.GetProtectCost(m_currTab, m_currIndex);
			if(cost > proxy.UserInfo.gem)
			{
				this.ShowGemNotEnoughBox();
				m_togProtect.isOn = false;
			}		
		}
		MgrHelper.Sound.PlayOnClick();
	}

	//宝物刷新按钮事件
	private void OnClickQualityTreasureSoph()
	{
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;

		if(this.m_isRunAction)
		{
			return;
		}
		var info = proxy.GetEquipInfo(m_currIndex);
		var item = proxy.GetLowQuality(m_currIndex);
		if(item != null)
		{
			int gem = this.GetProtectCost(TreasureTab.QualitySoph, m_currIndex);
			if(m_togProtect.isOn && gem > user.UserInfo.gem)
			{
				this.ShowGemNotEnoughBox();
				m_togProtect.isOn = false;
				return;
			}
			
			var cfgItem = cfg.GetTreasureItem(item.treasureTypeId);
			// A material of rarity 5 opens the confirmation view, carrying the material id and the
			// protect flag, instead of sending the request.
			if(cfgItem.rarity == 5)
			{
				QualificationStruct data = new QualificationStruct(m_currIndex, info.treasure.treasureId, item.treasureId, m_togProtect.isOn ? 1 : 0);
				SingletonMonoBehaviour<UIMgr>.Instance.Show<QualificationView>(data);
				return;
			}
			
			// The mask blocks input until PlayAni's timer callback hides it. The refresh request
			// goes out with the material id and the protect flag, followed by the start animation.
			this.m_mask.gameObject.SetActive(true);
			
			proxy.TreasureRefreshRatityReq(item.treasureId, info.treasure.treasureId, m_togProtect.isOn);
			this.PlayAni(TreasureAni.UpgradeNormal);
		}
		else
		{
			TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_treasure_nothing"));
		}
	}
	//材料刷新按钮事件
	private void OnClickQualityGemSoph()
	{
		TreasureProxy treasureProxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		if(this.m_isRunAction)
		{
			return;
		}

		// The total is the refresh gem price plus protection when the toggle is on. Example: 50 +
		// 20 = 70 against a balance of 60 opens the recharge box and turns protection off.
		TreasureEquipInfo info = treasureProxy.GetEquipInfo(m_currIndex);
		int cost = GetSophCost(TreasureTab.QualitySoph, m_currIndex);
		cost += m_togProtect.isOn ? GetProtectCost(TreasureTab.QualitySoph, m_currIndex) : 0;
		if(userProxy.UserInfo.gem >= cost)
		{
			this.m_mask.gameObject.SetActive(true);
			// Material id 0 marks a gem-paid refresh in this request.
			treasureProxy.TreasureRefreshRatityReq(0, info.treasure.treasureId, m_togProtect.isOn);
			this.PlayAni(TreasureAni.UpgradeNormal);
		}
		else
		{
			m_togProtect.isOn = false;
			this.ShowGemNotEnoughBox();
		}
	}
	//属性进阶按钮事件
	private void OnClickAttrTreasureSoph()
	{
		if(this.m_isRunAction)
		{
			return;
		}
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;

		// Attribute refresh paid with a material from GetLowQuality(0). The lock price is checked
		// against gems only when a row is locked.
		TreasureEquipInfo vo = proxy.GetEquipInfo(m_currIndex);

		TreasureInfo item = proxy.GetLowQuality(0);
		if(item != null)
		{
			int gem = cfg.GetLockAttrGemCost(m_currIndex);
			int lockType = GetLockAttrType();
			if(lockType > 0 && gem > user.UserInfo.gem)
			{
				this.ShowGemNotEnoughBox();
				return;
			}

			var cfgItem = cfg.GetTreasureItem(item.treasureTypeId);
			// A material of rarity 5 opens the confirmation view with the lock type instead of
			// sending.
			if(cfgItem.rarity == 5)
			{
				QualificationStruct data = new QualificationStruct(m_currIndex, vo.treasure.treasureId, 0, lockType);
				SingletonMonoBehaviour<UIMgr>.Instance.Show<QualificationView>(data);
				return;
			}

			// This path sets the guard with no mask and no start animation. It sends a
			// material-paid request (false) with the single material id and the lock type.
			this.SetRunAction(true);
			var refreasonItem = new List<int>();
			refreasonItem.Add(item.treasureId);
			proxy.EvolvementRefreshReq(vo.treasure.treasureId, false, refreasonItem, lockType);
		}
		else
		{
			TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_treasure_nothing"));
		}
	}
	//宝石进阶属性按钮事件
	private void OnClickAttrGemSoph()
	{
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
		TreasureCfgVo cfg = servProxy.Cfg.treasure;

		TreasureEquipInfo vo = proxy.GetEquipInfo(m_currIndex);

		// The price is the evolve gem cost, plus the lock-attribute price when a row is locked.
		// Example: 100 + 30 needs 130 gems. The request is then sent as gem-paid (true) with no
		// materials.
		int cost = cfg.GetGemCost(m_currIndex, vo.treasure.treasureTypeId, vo.evolveRarityGemTimes, true);
		int lockType = GetLockAttrType();
		if (lockType > 0)
		{
			cost += cfg.GetLockAttrGemCost(m_currIndex);
		}
		if(user.UserInfo.gem < cost)
		{
			this.ShowGemNotEnoughBox();
		}
		else
		{
			proxy.EvolvementRefreshReq(vo.treasure.treasureId, true, null, lockType);
		}
	}

	//属性预览
	private void OnClickAttrPreview()
	{
		this.ShowPanAttrPop();
	}

	//强化铜钱
	private void OnClickLvSoph()
	{
		// Ignored while an attempt is running. The protection price is checked against gems on its
		// own first, and a shortfall turns protection off and opens the recharge box.
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		UserProxy user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		if(m_isRunAction)
		{
			return;
		}

		TreasureEquipInfo info = proxy.GetEquipInfo(m_currIndex);
		int cost = GetSophCost(TreasureTab.LvSoph, m_currIndex);
		int protect = m_togProtect.isOn ? GetProtectCost(TreasureTab.LvSoph, m_currIndex) : 0;
		if(protect > user.UserInfo.gem)
		{
			m_togProtect.isOn = false;
			this.ShowGemNotEnoughBox();
			return;
		}

		// With enough coins the level request is sent right away with the protect flag, and the
		// start animation plays.
		if(user.UserInfo.coin >= cost)
		{
			proxy.TreasureRefreshLevelReq(info.type, m_togProtect.isOn);
			this.PlayAni(TreasureAni.UpgradeNormal);
		}
		else
		{
			ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
			// The coin shortfall is converted to gems, rounded up. Example: cost 1000, coins 350
			// and 100 coins per gem give a shortfall of 650, so 6 gems with 50 left over, rounded
			// up to 7. The exchange rate must be non-zero.
			int per = servProxy.Cfg.Store.gem2coin;
			int deltaCoin = cost - user.UserInfo.coin;
			int gem = deltaCoin / per;
			if(deltaCoin % per != 0)
			{
				gem++;
			}
			// The converted gems plus protection must fit the gem balance. Otherwise the
			// CoinLessView gets the full cost and a callback that sends the level request and
			// plays the animation.
			if(gem + protect > user.UserInfo.gem)
			{
				TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_tips_coin_not_enough_goto_buy"));
				return;
			}

			Action callback = delegate ()
			{
				proxy.TreasureRefreshLevelReq(info.type, m_togProtect.isOn);
				this.PlayAni(TreasureAni.UpgradeNormal);
			};

			SingletonMonoBehaviour<UIMgr>.Instance.Show<CoinLessView>(new CoinFill(cost, callback));
		}
	}

	public override void Awake(GameObject go)
	{
		// Sends COMMAND_TREASURE with this view before base.Awake, adds the safe-area adapter, and
		// then binds the widgets.
		AppFacade.Instance.SendNotification("COMMAND_TREASURE", this);
		base.Awake(go);

		go.AddComponent<ScreenSafeAreaAdapter>();

		this.BindTreasureWidgets();
	}

	#region Bind Widgets

	/// <summary>
	/// Binds the role node and the three tab toggles, with their value-changed handlers.
	/// </summary>
	private void BindToggleWidgets()
	{
		m_nodeRole = GoHelper.Get<Transform>(transform, "img_role");
		m_togTreasure = GoHelper.Get<Toggle>(transform, "tog_treasure");
		m_txtTreasureNum = GoHelper.Get<TextMeshProUGUI>(m_togTreasure, "txt_treasure_1");
		//是按钮是tab的情况下
		m_txtTreasureNum2 = GoHelper.Find<TextMeshProUGUI>(m_togTreasure.transform, "img_treasure_2/txt_treasure_2");
		m_togTreasure.onValueChanged.AddListener(OnToggleBag);

		m_togQuality = GoHelper.Get<Toggle>(transform, "tog_quality");
		m_togQuality.onValueChanged.AddListener(OnToggleQuality);

		m_togLv = GoHelper.Get<Toggle>(transform, "tog_lv");
		m_togLv.onValueChanged.AddListener(OnToggleLv);
	}

	private void BindBagWidgets()
	{
		// Starts the grid with 0 items; ShowTreasureBag fills it later. The empty-state node
		// starts hidden.
		m_treasurePan = GoHelper.Get<Transform>(transform, "node_bag");
		m_nodeNothing = GoHelper.Get<Transform>(transform, "node_nothing");
		wrapContent = GoHelper.Get<ScrollDynamicContent>(m_treasurePan,"content_treasure");
		//设置滚动列表
		wrapContent.Init(0, false);
		TButton btnBuy = GoHelper.Get<TButton>(m_nodeNothing, "btn_buy");
		btnBuy.onClick.AddListener(OnClickBuy);
		m_nodeNothing.gameObject.SetActive(false);
	}

	private void BindCommonWidgets()
	{
		// The mask starts hidden and is shown by the upgrade clicks. This method must run before
		// BindQualityWidgets, which adds listeners to m_togProtect and m_btnProtect.
		m_mask = GoHelper.Get<Transform>(transform, "mask_bg");
		m_mask.gameObject.SetActive(false);
		m_commonPan = GoHelper.Get<Transform>(transform, "node_common");
		m_panAttrPop = GoHelper.Get<Transform>(transform, "attributes_pop");
		m_txtAttrPop = GoHelper.Get<UnityEngine.UI.Text>(m_panAttrPop, "txt_treasure_explan");
		m_leftArrow = GoHelper.Get<Transform>(transform, "btn_left");
		m_rightArrow = GoHelper.Get<Transform>(transform, "btn_right");
		m_aniTemplate = GoHelper.Get<Animator>(m_commonPan, "par_upgrade");
		m_aniTemplate.gameObject.SetActive(false);
		// The template is moved under ViewTemplateRoot and hidden so that only clones are shown.
		m_aniTemplate.transform.SetParent(this.varBridge.ViewTemplateRoot);
		m_imgFull = GoHelper.Get<UnityEngine.UI.Image>(m_commonPan, "img_already");
		m_panAttrPop.gameObject.SetActive(false);
		m_btnProtect = GoHelper.Get<TButton>(m_commonPan, "btn_protection_info");
		m_togProtect = GoHelper.Get<Toggle>(m_commonPan, "tog_protection");
		m_txtProtectCost = GoHelper.Get<TextMeshProUGUI>(m_togProtect, "txt_protection");

		TButton btn = m_leftArrow.GetComponent<TButton>();
		btn.onClick.AddListener(OnClickLeftArrow);

		btn = GoHelper.Get<TButton>(m_panAttrPop, "btn_attrpop_close");
		btn.onClick.AddListener(
			delegate ()
			{
				m_panAttrPop.gameObject.SetActive(false);
			});

		btn = m_rightArrow.GetComponent<TButton>();
		btn.onClick.AddListener(OnClickRightArrow);

		m_panProtectInfo = GoHelper.Get<Transform>(transform, "protection_info");

		btn = GoHelper.Get<TButton>(m_panProtectInfo, "btn_protection_close");
		btn.onClick.AddListener(
			delegate ()
			{
				m_panProtectInfo.gameObject.SetActive(false);
			});

		m_panProtectInfo.gameObject.SetActive(false);

		m_btnPreview = GoHelper.Get<TButton>(m_commonPan, "btn_preview");
		m_txtTitlePreview = GoHelper.Get<TextMeshProUGUI>(m_btnPreview.transform, "txt_prtview");
		m_panPreview = GoHelper.Get<Transform>(transform, "node_preview");
		m_panPreviewBg = GoHelper.Get<Transform>(m_panPreview, "img_bg_details");
		Transform trans5 = GoHelper.Get<Transform>(m_panPreview, "img_bg_5");

		m_panPreviewAttr = GoHelper.Get<Transform>(m_panPreview, "img_bg_6");

		m_txtPreviewAttrArray[0] = GoHelper.Get<UnityEngine.UI.Text>(m_panPreviewAttr, "txt_Probability");
		m_txtPreviewAttrArray[1] = GoHelper.Get<UnityEngine.UI.Text>(m_panPreviewAttr, "txt_Probability1");
		m_imgGridPreview = GoHelper.Get<UnityEngine.UI.Image>(m_panPreview, "img_bg_icon");
		m_imgIconPreview = GoHelper.Get<UnityEngine.UI.Image>(m_panPreview, "img_icon");
		m_imgAdvancedPreview = GoHelper.Get<UnityEngine.UI.Image>(m_panPreview, "img_icon_advanced");
		m_txtLvPreview = GoHelper.Get<TextMeshProUGUI>(m_panPreview, "txt_lv_num");
		m_txtNamePreview = GoHelper.Get<TextMeshProUGUI>(m_panPreview, "txt_name_treasure");
		m_txtExplainPreview = GoHelper.Get<UnityEngine.UI.Text>(m_panPreview, "txt_treasure_explan");
		m_txtProbPreview = GoHelper.Get<UnityEngine.UI.Text>(trans5,"txt_Probability");
		m_txtNumPreview = GoHelper.Get<TextMeshProUGUI>(trans5, "txt_num_preview");
		m_imgArrowPreview = GoHelper.Get<UnityEngine.UI.Image>(m_panPreview, "img_arrow");

		m_btnPreview.onClick.AddListener(OnClickBtnPreview);

		// Clicking the preview's background mask closes the preview. Existing listeners are
		// removed first so only this handler remains.
		btn = GoHelper.Get<TButton>(m_panPreview, "img_bg_mask");
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(
			delegate ()
			{
				m_panPreview.gameObject.SetActive(false);
			});

		m_panPreview.gameObject.SetActive(false);
	}

	private void BindQualityWidgets()
	{
		// Binds the quality tab: panels, effect template, step icons, quality rows, slider, result
		// panels, buttons and the two attribute rows.
		m_qualityPan = GoHelper.Get<Transform>(transform, "node_quality");
		m_qualityBg1 = GoHelper.Get<Transform>(m_qualityPan, "img_bg_6");
		m_qualityBg2 = GoHelper.Get<Transform>(m_qualityPan, "img_bg_tips");

		m_panPreAdvance = GoHelper.Get<Transform>(m_qualityPan, "pan_under_grade");
		m_panAdvancing = GoHelper.Get<Transform>(m_qualityPan, "pan_advanced");
		m_panAfterAdvance = GoHelper.Get<Transform>(m_qualityPan, "pan_afteradvanced");
		m_animatorAnvance = m_panAfterAdvance.GetComponent<Animator>();

		m_panEffAttr = GoHelper.Get<Transform>(m_qualityPan, "pan_eff_attibute");
		m_effAttrTemplate = GoHelper.Get<Transform>(m_panEffAttr, "eff_attribute");
		m_panEffAttr.gameObject.SetActive(false);
		m_effAttrTemplate.gameObject.SetActive(false);
		// The effect template is moved out before ClearChild, so clearing the effect panel here
		// and in later calls does not destroy it.
		m_effAttrTemplate.SetParent(this.varBridge.ViewTemplateRoot);
		GoHelper.ClearChild(m_panEffAttr);

		for(int i = 0; i < 14; i++)
		{
			m_itemImg[i] = GoHelper.Get<UnityEngine.UI.Image>(m_panPreAdvance, "img_icon" + i);
			m_itemImg[13] = GoHelper.Get<UnityEngine.UI.Image>(m_panPreAdvance, "icon_red_1");
		}

		m_imgAdvancing = GoHelper.Get<UnityEngine.UI.Image>(m_panAdvancing, "img_icon");
		m_advanceingEff = GoHelper.Get<Transform>(m_panAdvancing, "par_upgrade");

		m_advanceingEff.gameObject.SetActive(false);
		m_animatorAnvance.Play("None");

		TButton btnadvance = GoHelper.Get<TButton>(m_panAdvancing, "btn_advanced");
		btnadvance.onClick.AddListener(this.OnClickAdvance);

		m_togProtect.onValueChanged.AddListener(OnToggleProtect);

		m_btnQualityTreasure = GoHelper.Get<TButton>(m_qualityPan, "btn_treasure");
		m_btnQualityTreasure.onClick.AddListener(OnClickQualityTreasureSoph);
		m_txtTreasureExpend = GoHelper.Get<TextMeshProUGUI>(m_btnQualityTreasure, "txt_expend_num");
		m_txtTreasureBagNum = GoHelper.Get<TextMeshProUGUI>(m_qualityPan, "txt_surplus_num");

		// The green row's items are looked up under m_qualityPan itself, and the other rows' items
		// under their own node.
		Transform transQ0 = GoHelper.Get<Transform>(m_qualityPan, "node_green");
		m_treasureQuality[0] = new TreasureQualityPan();
		m_treasureQuality[0].m_imgLight = GoHelper.Get<UnityEngine.UI.Image>(transQ0, "img_light");
		var list = new List<Transform>();
		for(int i = 0; i < 2; i++)
		{
			Transform item = GoHelper.Get<Transform>(m_qualityPan, "item_" + (i + 1));
			list.Add(item);
		}
		m_treasureQuality[0].m_contentList = list;

		transQ0 = GoHelper.Get<Transform>(m_qualityPan, "node_bule");
		m_treasureQuality[1] = new TreasureQualityPan();
		m_treasureQuality[1].m_imgLight = GoHelper.Get<UnityEngine.UI.Image>(transQ0, "img_light");

		list = new List<Transform>();
		for(int i = 0; i < 3; i++)
		{
			Transform item = GoHelper.Get<Transform>(transQ0, "item_" + (i + 1));
			list.Add(item);
		}
		m_treasureQuality[1].m_contentList = list;

		transQ0 = GoHelper.Get<Transform>(m_qualityPan, "node_purple");
		m_treasureQuality[2] = new TreasureQualityPan();
		m_treasureQuality[2].m_imgLight = GoHelper.Get<UnityEngine.UI.Image>(transQ0, "img_light");

		list = new List<Transform>();
		for(int i = 0; i < 4; i++)
		{
			Transform item = GoHelper.Get<Transform>(transQ0, "item_" + (i + 1));
			list.Add(item);
		}
		m_treasureQuality[2].m_contentList = list;

		transQ0 = GoHelper.Get<Transform>(m_qualityPan, "node_orange");
		m_treasureQuality[3] = new TreasureQualityPan();
		m_treasureQuality[3].m_imgLight = GoHelper.Get<UnityEngine.UI.Image>(transQ0, "img_light");

		list = new List<Transform>();
		for(int i = 0; i < 4; i++)
		{
			Transform item = GoHelper.Get<Transform>(transQ0, "item_" + (i + 1));
			list.Add(item);
		}
		m_treasureQuality[3].m_contentList = list;

		transQ0 = GoHelper.Get<Transform>(m_qualityPan, "node_red");
		m_treasureQuality[4] = new TreasureQualityPan();
		// The red row uses a differently named light and has no sub-items, so SetImgQualityActive
		// lights it when rarity 5 is the current row.
		m_treasureQuality[4].m_imgLight = GoHelper.Get<UnityEngine.UI.Image>(transQ0, "img_light_effect1");
		//最颜色等级没有小的颜色
		m_treasureQuality[4].m_contentList = new List<Transform>();

		m_panSlider = GoHelper.Get<Transform>(transform, "node_schedule");
		m_slider = GoHelper.Get<Slider>(transform, "Slider");

		m_sliderPercent = GoHelper.Get<Transform>(m_slider.transform, "img_scale");

		m_panSuccess = GoHelper.Get<Transform>(transform, "success_treasure_tw");
		m_panFailed = GoHelper.Get<Transform>(transform, "failure_treasure_tw");
		m_imgSuccess = GoHelper.Get<UnityEngine.UI.Image>(m_panSuccess, "img_txt");
		m_imgFailed = GoHelper.Get<UnityEngine.UI.Image>(m_panFailed, "img_txt");
		m_panSuccess.gameObject.SetActive(false);
		m_panFailed.gameObject.SetActive(false);

		m_panTreasureTips = GoHelper.Get<Transform>(transform, "img_surplus_treasure");
		m_panGemTips = GoHelper.Get<Transform>(transform, "img_surplus_treasure_2");

		m_btnQualityGem = GoHelper.Get<TButton>(transform, "btn_gem");
		m_btnQualityGem.onClick.AddListener(OnClickQualityGemSoph);
		m_txtGemExpend = GoHelper.Get<TextMeshProUGUI>(m_btnQualityGem, "txt_expend_num");
		m_txtBagNum = GoHelper.Get<TextMeshProUGUI>(m_panAfterAdvance, "txt_surplus_num");

		btnadvance = GoHelper.Get<TButton>(m_panAfterAdvance, "btn_treasure");
		m_txtAttrExpend = GoHelper.Get<TextMeshProUGUI>(btnadvance.transform, "txt_expend_num");
		btnadvance.onClick.AddListener(OnClickAttrTreasureSoph);

		btnadvance = GoHelper.Get<TButton>(m_panAfterAdvance, "btn_gem");
		m_txtAttrGemExpend = GoHelper.Get<TextMeshProUGUI>(btnadvance.transform, "txt_expend_num");
		btnadvance.onClick.AddListener(OnClickAttrGemSoph);

		m_txtLockAttrGemCost = GoHelper.Get<TextMeshProUGUI>(m_panAfterAdvance, "txt_protection");

		Transform panInfo = GoHelper.Get<Transform>(transform, "locked_protection_info");;
		btnadvance = GoHelper.Get<TButton>(m_panAfterAdvance, "btn_protection_info");
		btnadvance.onClick.AddListener(
			delegate ()
			{
				panInfo.gameObject.SetActive(!panInfo.gameObject.activeSelf);
			});
		btnadvance = GoHelper.Get<TButton>(panInfo, "btn_protection_close");
		btnadvance.onClick.AddListener(
			delegate ()
			{
				panInfo.gameObject.SetActive(false);
			});
		panInfo.gameObject.SetActive(false);

		btnadvance = GoHelper.Get<TButton>(m_panAfterAdvance, "btn_property_preview");
		btnadvance.onClick.AddListener(OnClickAttrPreview);

		m_btnProtect.onClick.AddListener(
		                delegate ()
		                {
			m_panProtectInfo.gameObject.SetActive(true);
		});

		// Builds the two attribute rows from pan_attribute1 and pan_attribute2, taking each row's
		// shine skeleton from the after-advance panel.
		for(int i = 0; i < 2; i++)
		{
			Transform pan = GoHelper.Get<Transform>(transform, "pan_attribute" + (i + 1));
			UnityEngine.UI.Image img1 = GoHelper.Find<UnityEngine.UI.Image>(pan, "icon_lock");
			UnityEngine.UI.Text txtAttr = GoHelper.Find<UnityEngine.UI.Text>(pan, "txt_treasure_explan");
			TButton btnLock = GoHelper.Find<TButton>(pan, "btn_lock");
			TButton btnCancel = GoHelper.Find<TButton>(pan, "btn_cancel");
			Spine.Unity.SkeletonGraphic skeleton = GoHelper.Get<Spine.Unity.SkeletonGraphic>(m_panAfterAdvance, "eff_attribute"+(i + 1));

			AttrStruct attrStruct = new AttrStruct();
			attrStruct.m_pan = pan;
			attrStruct.m_imgLock = img1;
			attrStruct.m_txtContent = txtAttr;
			attrStruct.m_btnLock = btnLock;
			attrStruct.m_btnCancel = btnCancel;
			attrStruct.m_skeleton = skeleton;

			m_attrList.Add(attrStruct);
		}

		m_panAdvancing.gameObject.SetActive(false);
		m_panAfterAdvance.gameObject.SetActive(false);

		this.BindBtnLockListener();
	}

	/// <summary>
	/// Needs both attribute rows to exist. Locking one row unlocks the other, so at most one row is
	/// locked, and a cancel unlocks only its own row. GetLockAttrType reads this visual state.
	/// </summary>
	private void BindBtnLockListener()
	{
		AttrStruct attrStruct1 = m_attrList[0];
		UnityEngine.UI.Image imgLock1 = attrStruct1.m_imgLock;
		TButton btnLock1 = attrStruct1.m_btnLock;
		TButton btnCancel1 = attrStruct1.m_btnCancel;

		AttrStruct attrStruct2 = m_attrList[1];
		UnityEngine.UI.Image imgLock2 = attrStruct2.m_imgLock;
		TButton btnLock2 = attrStruct2.m_btnLock;
		TButton btnCancel2 = attrStruct2.m_btnCancel;

		btnLock1.onClick.AddListener(
		                delegate ()
		                {
			btnLock1.gameObject.SetActive(false);
			btnCancel1.gameObject.SetActive(true);
			imgLock1.gameObject.SetActive(true);
			btnLock2.gameObject.SetActive(true);
			btnCancel2.gameObject.SetActive(false);
			imgLock2.gameObject.SetActive(false);
		});

		btnCancel1.onClick.AddListener(
		                delegate ()
		                {
			btnLock1.gameObject.SetActive(true);
			btnCancel1.gameObject.SetActive(false);
			imgLock1.gameObject.SetActive(false);
		});

		btnLock2.onClick.AddListener(
		                delegate ()
		                {
			btnLock2.gameObject.SetActive(false);
			btnCancel2.gameObject.SetActive(true);
			imgLock2.gameObject.SetActive(true);
			btnLock1.gameObject.SetActive(true);
			btnCancel1.gameObject.SetActive(false);
			imgLock1.gameObject.SetActive(false);
		});

		btnCancel2.onClick.AddListener(
		                delegate ()
		                {
			btnLock2.gameObject.SetActive(true);
			btnCancel2.gameObject.SetActive(false);
			imgLock2.gameObject.SetActive(false);
		});
	}

	private void BindLvWidgets()
	{
		// Binds the level tab widgets. It also fills m_iconBg with the three slot icons and hides
		// their selection frames, so the slot redraw code can run only after this.
		m_lvPan = GoHelper.Get<Transform>(transform, "node_lv");
		m_imgPro = GoHelper.Get<UnityEngine.UI.Image>(m_lvPan, "img_load");
		m_txtLv = GoHelper.Get<TextMeshProUGUI>(m_lvPan, "txt_lv_num_treasure");
		m_btnLvCoin = GoHelper.Get<TButton>(m_lvPan, "btn_scrubbing");
		m_txtCost = GoHelper.Get<TextMeshProUGUI>(m_btnLvCoin, "txt_expend_num");
		m_btnLvCoin.onClick.AddListener(OnClickLvSoph);
		for (int i = 0; i < 3; i++)
		{
			m_iconBg[i] = GoHelper.Get<UnityEngine.UI.Image>(transform, "img_bg_icon_" + (i + 1));
			UnityEngine.UI.Image selImage = GoHelper.Find<UnityEngine.UI.Image>(m_iconBg[i].transform, "img_selected");
			selImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Binding order matters: common widgets come before quality widgets, which use the protection
	/// controls. All tab panels are then hidden until a tab is drawn.
	/// </summary>
	private void BindTreasureWidgets()
	{
		this.BindToggleWidgets();
		this.BindBagWidgets();
		this.BindCommonWidgets();
		this.BindQualityWidgets();
		this.BindLvWidgets();
		//先隐藏。之后弹出的时候会设置宝物背包
		this.m_commonPan.gameObject.SetActive(false);
		this.m_qualityPan.gameObject.SetActive(false);
		this.m_lvPan.gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Resets the animation clone, effect panel and click guard, and notifies the list view. It
	/// requests fresh treasure data and unlocks the attribute rows in the request callback, once
	/// the data has arrived.
	/// </summary>
	public override void Active()
	{
		base.Active();
		SetAniValidVisible(false);
		m_panEffAttr.gameObject.SetActive(false);
		m_isRunAction = false;
		AppFacade.Instance.SendNotification("VIEW_TREASURE_LIST");
		TreasureProxy proxy = AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME) as TreasureProxy;
		proxy.TreasureInfoReq(delegate ()
		{
			this.ResetPanAttr(0);
		});
		ShowRole();
	}


	public override void Refresh()
	{
		base.Refresh();
	}

	/// <summary>
	/// After hiding, it asks the hall to check its view queue.
	/// </summary>
	public override void Hide()
	{
		base.Hide();

		AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");
	}

	/// <summary>
	/// Lets outside code set or clear the click guard that the upgrade handlers check.
	/// </summary>
	public void SetRunAction(bool isRun)
	{
		this.m_isRunAction = isRun;
	}
}
