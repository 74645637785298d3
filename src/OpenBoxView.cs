/*
 * Shows the rewards of an opened box, passed in Data as a List<RewardVo>. Active lays out one
 * hidden clone of a template per reward and starts a looping DOTween sequence whose updates reveal
 * them one by one, scrolling the grid up from the third row on. The mask button becomes
 * interactable after 2.5 seconds but closes the view only once every reward is shown. Closing
 * plays the off animation, starts the treasure guide, and half a second later runs the role guide
 * and Hide, which also stops the reveal loop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;

public class OpenBoxView : UIView
{
	private Transform m_content;
	private RectTransform m_svContent;
	private Vector3 m_contentPos;
	private Vector2 m_contentSize;
	private GridLayoutGroup m_gridLayout;
	private Transform m_template;
	private TButton m_btn;

	private System.Action m_efx;

	private Animator m_ani;
	private Sequence m_seq;

	/// <summary>
	/// Reveal state, reset by ShowReward: next reward index, accumulated time, and whether every
	/// reward has been shown.
	/// </summary>
	private int m_curIndex;
	private float m_time;
	private float m_maxTime = 0.4f;
	private bool m_isCanClose;

	private List<Animator> m_aniList = new List<Animator> ();

	public int [] OpenBoxNumArray = new int [] { 1, 5, 20, 20 };
	public string [] OpenToggleName = new string [] { "tog_1", "tog_2", "tog_3", "tog_4" };

	public OpenBoxView () : base (UIType.Normal, UIMode.HideOther, UICollider.None)
	{
		UIName = "UI_Openbox";
		UIPath = PathUtil.GetUIPath (UIName);

		// Registered in the constructor, before Awake sends ui_open_box_view with this view as the
		// body.
		AppFacade.Instance.RegisterCommand ("ui_open_box_view", typeof (OpenBoxViewCommand));
		AppFacade.Instance.RegisterCommand ("ui_open_box_close_view", typeof (OpenBoxViewCloseCommand));
	}

	public override void Awake (GameObject go)
	{
		base.Awake (go);
		BindWidgets ();
		AppFacade.Instance.SendNotification ("ui_open_box_view", this);
	}

	public override void Active ()
	{
		base.Active ();
		ShowReward ();
		m_ani.Play ("Anim_open_box_on");
	}

	public override void Hide ()
	{
		base.Hide ();
		// Kills the looping reveal sequence so it stops driving UpdateTime once hidden.
		RemoveSeq ();
	}

	public void ChangeBox (string typeId)
	{
		ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo (typeId);
		Image imgBox = GoHelper.Get<Image>(transform, "img_box", false);
		Image imgBoxFx = GoHelper.Get<Image>(imgBox, "img_box_fx");
		Image imgBoxOpen = GoHelper.Get<Image>(transform, "img_box_open", false);
		imgBox.sprite = itemVo.GetIconSprite ();
		imgBoxFx.sprite = itemVo.GetIconSprite ();
	}

	private void BindWidgets ()
	{
		m_content = GoHelper.Get<Transform> (transform, "sv_icon", false);
		m_template = GoHelper.Get<Transform> (transform, "item_mini_item", false);
		m_contentPos = m_content.localPosition;
		m_svContent = m_content.GetComponent<RectTransform> ();
		m_contentSize = m_svContent.sizeDelta;
		m_gridLayout = m_content.GetComponent<GridLayoutGroup> ();
		// The template is hidden and moved out of sv_icon before that node's children are cleared,
		// and stays the source every ShowReward clones.
		m_template.gameObject.SetActive (false);
		m_template.SetParent (varBridge.ViewTemplateRoot);
		GoHelper.ClearChild (m_content);
		m_ani = transform.GetComponent<Animator> ();
		Transform mask = GoHelper.Find<Transform> (transform, "img_mask");
		m_btn = mask.GetComponent<TButton> ();
		// Starts disabled; ShowReward enables it after its 2.5 second delay.
		m_btn.interactable = false;
		m_btn.onClick.AddListener (OnClickBtn);
	}

	private void OnClickBtn ()
	{
		// Clicks before the last reward is revealed are ignored even when the button is
		// interactable.
		if (!m_isCanClose) {
			return;
		}
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy (UserProxy.NAME) as UserProxy;
		AppFacade.Instance.SendNotification ("VIEW_CURRENCY_ANIMATION", 0.01f);
		m_btn.interactable = false;

		m_ani.Play ("Anim_open_box_off");
		List<RewardVo> rewards = Data as List<RewardVo>;
		// The half-second interval lets the off animation play before the role guide and Hide; the
		// treasure guide below starts at once.
		Sequence seq = DOTween.Sequence ();
		seq.PrependInterval (.5f);
		seq.OnComplete (() => {
			//打开宝箱启用新手引导 
			GuideMgr.Instance.ShowRoleGuide (rewards);
			Hide ();
		});
		GuideMgr.Instance.ShowTreasureGuide (rewards);
	}

	private void RemoveSeq ()
	{
		if (m_seq != null) {
			m_seq.Kill (false);
			m_seq = null;
		}
	}

	private void ActiveUpdate ()
	{
		// Created once per reveal; SetLoops(-1) with no tweens keeps OnUpdate firing until
		// RemoveSeq kills it.
		if (m_seq == null) {
			m_seq = DOTween.Sequence ();
			m_seq.SetLoops (-1);
			m_seq.OnUpdate (() => {
				UpdateTime ();
			});
		}
	}

	private void UpdateTime ()
	{
		// Time grows a fixed 0.03 per update, not by frame time: from the -1.5 set in ShowReward
		// the first reward shows after about 64 updates, then one every 14 updates (14 × 0.03 =
		// 0.42 ≥ 0.4).
		m_time += 0.03f;
		if (m_time >= m_maxTime) {
			m_time = 0;
			if (m_aniList.Count > m_curIndex) {
				var item = m_aniList [m_curIndex];
				item.enabled = true;
				SetRewardActive (item.transform, true);
				NewPos (m_curIndex);
				m_curIndex++;
			} else {
				// With every reward shown, closing is allowed and the loop is stopped.
				m_isCanClose = true;
				RemoveSeq ();
			}
		}
	}

	private void ShowReward ()
	{
		GoHelper.ClearChild (m_content);
		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy (ServCfgProxy.NAME) as ServCfgProxy;
		List<RewardVo> rewardList = (List<RewardVo>) Data;
		Dictionary<Transform, RewardVo> rewardDic = new Dictionary<Transform, RewardVo> ();
		m_aniList.Clear ();
		m_curIndex = 0;
		m_time = -1.5f;
		m_isCanClose = false;
		int line = rewardList.Count / m_gridLayout.constraintCount;   //共有几行
		if (rewardList.Count <= m_gridLayout.constraintCount * 2) {
			m_svContent.sizeDelta = m_contentSize;
			m_svContent.localPosition = m_contentPos;
		} else if (rewardList.Count % m_gridLayout.constraintCount == 0) {
			m_svContent.sizeDelta = new Vector2 (0.25f, 433f + (line - 2) * m_gridLayout.cellSize.y);
			m_svContent.localPosition = new Vector3 (m_contentPos.x, m_contentPos.y - 1.2f * (line - 2) * m_gridLayout.cellSize.y / 2, 0f);
		} else {
			m_svContent.sizeDelta = new Vector2 (.25f, 433f + (line - 1) * m_gridLayout.cellSize.y);
			m_svContent.localPosition = new Vector3 (m_contentPos.x, m_contentPos.y - 1.2f * (line - 1) * m_gridLayout.cellSize.y / 2, 0f);
		}

		for (int i = 0; i < rewardList.Count; i++) {
			RewardVo vo = rewardList [i];
			ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo (vo);
			// Each clone starts with its Animator off; UpdateTime turns it on when that reward is
			// revealed.
			Transform item = Object.Instantiate (m_template);
			Animator ani = item.GetComponent<Animator> ();
			ani.enabled = false;
			m_aniList.Add (ani);
			item.SetParent (m_content);
			item.localScale = Vector3.one;
			item.gameObject.SetActive (true);
			rewardDic.Add (item, vo);

			Transform imgTitle = GoHelper.Find<Transform> (item, "img_play_title");
			Transform img = GoHelper.Find<Transform> (item, "img_fx");
			Transform node = GoHelper.Find<Transform> (item, "node_item");
			Transform fx = GoHelper.Find<Transform> (item, "fx_img");
			Image frame = GoHelper.Find<Image> (node, "frame");
			// Title rewards get their title object parented under img_play_title, and
			// SetRewardActive uses that child count to tell them apart.
			GoHelper.ClearChild (imgTitle);
			if (itemVo.RewardType == "title") {
				img.gameObject.SetActive (false);
				node.gameObject.SetActive (false);
				imgTitle.gameObject.SetActive (true);
				GameObject titleIcon = itemVo.GetTitle ();
				titleIcon.transform.parent = imgTitle;
				titleIcon.transform.localPosition = Vector3.one;
				titleIcon.transform.localScale = Vector3.one;
			} else {
				Image icon = GoHelper.Get<Image> (item, "icom", false);
				Text name = GoHelper.Get<Text> (item, "txt_item_name", false);
				TextMeshProUGUI num = GoHelper.Get<TextMeshProUGUI> (item, "num", false);
				icon.sprite = itemVo.GetIconSprite ();
				UIHelper.SetText (name, itemVo.Name);
				UIHelper.SetText (num, vo.quantity.ToString ());

				if (itemVo.RewardType == "treasure") {
					TreasureItemCfgVo treasureVo = servCfgProxy.Cfg.treasure.GetTreasureItem (vo.typeId);
					// The frame sprite name is img_quality_color followed by the treasure's
					// rarity.
					frame.sprite = AtlasUtil.GetCommonImage ("img_quality_color" + treasureVo.rarity); //框显示
				}
			}
			// Kept hidden until UpdateTime reveals it.
			SetRewardActive (item, false);
		}
		ActiveUpdate ();
		// Separate from the reveal loop: it only enables the mask button after 2.5 seconds.
		Sequence seq = DOTween.Sequence ();
		seq.PrependInterval (2.5f);
		seq.OnComplete (() => {
			m_btn.interactable = true;


		});
	}

	//newPos
	private void NewPos (int num)
	{
		// Fires at the first item of each row from the third row on: with constraintCount 5, num
		// 10 and 15 move the content up 1.2 cellSize.y, while num 5 does not, since 5 is not above
		// 9.
		if ((num + 1) % m_gridLayout.constraintCount == 1 && num > 2 * m_gridLayout.constraintCount - 1) {
			m_svContent.localPosition = new Vector3 (m_contentPos.x, m_svContent.localPosition.y + 1.2f * m_gridLayout.cellSize.y, 0);
		}
	}

	private void SetRewardActive (Transform item, bool isActive)
	{
		Transform imgTitle = GoHelper.Find<Transform> (item, "img_play_title");
		Transform img = GoHelper.Find<Transform> (item, "img_fx");
		Transform node = GoHelper.Find<Transform> (item, "node_item");
		Transform fx = GoHelper.Find<Transform> (item, "fx_img");
		imgTitle.gameObject.SetActive (isActive);
		img.gameObject.SetActive (isActive);
		node.gameObject.SetActive (isActive);
		fx.gameObject.SetActive (isActive);
		// Title rewards keep only img_play_title visible.
		if (imgTitle.childCount != 0) {
			img.gameObject.SetActive (false);
			node.gameObject.SetActive (false);
			fx.gameObject.SetActive (false);
		}
	}

	private bool IsCurrencyChange ()
	{
		// True as soon as one reward is a gem or coin; false for an empty list.
		bool isChange = false;
		ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy (ServCfgProxy.NAME) as ServCfgProxy;
		RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy (RoleProxy.NAME) as RoleProxy;
		List<RewardVo> rewardList = (List<RewardVo>) Data;
		foreach (RewardVo vo in rewardList) {
			if (ItemUtil.IsGem (vo.type, vo.typeId) || ItemUtil.IsCoin (vo.type, vo.typeId)) {
				isChange = true;
				break;
			}
		}
		return isChange;
	}
}
