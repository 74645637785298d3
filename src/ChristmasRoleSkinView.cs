/*
 * Shows a popup of up to six item icons taken from the money tree's item formulas. Awake binds the
 * icon buttons once. Each Active reads LimitActivityProxy.MoneyTreeInfo, sets every icon's sprite
 * and click handler from the formula materials, and hooks the info button to open the explain view
 * for this screen. Hide fades pan_content out and runs the base hide only after the fade.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChristmasRoleSkinView : UIView
{
	public ChristmasRoleSkinView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
	{
		UIName = "UI_ChristmasRoleSkin";
		UIPath = PathUtil.GetUIPath(UIName);
	}

	/// <summary>
	/// Filled by BindWidgets in order img_icon_1 to img_icon_6, so index i is slot i+1.
	/// </summary>
	List<TButton> m_icons = new List<TButton>();

	public override void Awake(GameObject go)
	{
		base.Awake(go);

		BindWidgets();
	}

	private void BindWidgets()
	{
		m_icons.Clear();
		for (int i = 1; i <= 6; i++)
		{
			m_icons.Add(GoHelper.Get<TButton>(transform, string.Format("img_icon_{0}", i), false));
		}
	}

	public override void Active()
	{
		base.Active();

		SingletonMonoBehaviour<UIMgr>.Instance.Close<UITopView>();
		PopupHelper.Popup(this, transform.Find("pan_content"), true);
		TButton ifo = GoHelper.Get<TButton>(transform, "img_ifo", false);
		ifo.onClick.RemoveAllListeners();
		ifo.onClick.AddListener(() =>
		{
			SingletonMonoBehaviour<UIMgr>.Instance.Show<MoneyTreeExplainView>(enExplainViewType.ChristmasRoleSkinView);
		});

		var limitActivityProxy = AppFacade.Instance.RetrieveProxy(LimitActivityProxy.NAME) as LimitActivityProxy;
		var itemFormulas = limitActivityProxy.MoneyTreeInfo.itemFormulas;
		// Materials map to icons by their index inside each formula, so any later formula rewrites
		// the same slots' listeners and sprites.
		foreach (var item in itemFormulas)
		{
			for (int i = 0; i < item.materials.Count; i++)
			{
				Debug.Log("__________" + item.materials[i]);
				// cfg is declared inside the loop, so each click lambda captures its own item
				// config rather than the last one.
				ItemGeneralVo cfg = ItemUtil.GetItemGeneralVo(item.materials[i].ToString());
				TButton temp = m_icons[i];
				temp.onClick.RemoveAllListeners();
				temp.onClick.AddListener(() =>
				{
					DetailViewUtil.Open(new RewardVo("item", int.Parse(cfg.Id), 1));
				});

				if (m_icons[i] != null)
				{
					Debug.LogFormat("index : {0}__________name:{1}", i, m_icons[i].name);
					Image icon = GoHelper.Get<Image>(m_icons[i].transform, "icon_shard_1", false);
					icon.sprite = cfg.GetIconSprite();
				}
			}
		}
	}

	public override void Refresh()
	{
		base.Refresh();
	}

	public override void Hide()
	{
		PopupHelper.Fade(this, transform.Find("pan_content"), () =>
		{
			base.Hide();
		});
	}
}
