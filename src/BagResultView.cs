/*
 * Reward-result slot. It is filled from its own properties instead of a BagItemData, so the caller
 * sets Name, Icon, Desc, Num, Rarity and Type before Start runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BagResultView : BagItemView {
	public LanguageVo Name { get; set; }
	public Sprite Icon { get; set; }
	public LanguageVo Desc { get; set; }
	public int Num { get; set; }
	public enQuality Rarity { get; set; }

	public string Type { get; set; }

	public override LanguageVo GetOperatorText()
	{
		return new LanguageVo();
	}

    /// <summary>
    /// Start does not call the base InitView, so there is no Data check, no use button wiring and
    /// no operator label.
    /// </summary>
    protected override void Start()
    {
		m_name = GoHelper.Get<Text>(transform, "txt_gmk");
		if (!m_name)
		{
			Debug.Log("BagItemView Error, name_text lost : txt_gmk");
		}
		m_desc = GoHelper.Get<Text>(transform, "txt_desc");
		if (!m_desc)
		{
			Debug.Log("BagItemView Error, desc_text lost : txt_desc");
		}
		setName (Name, ItemConst.getColor (Rarity));
		m_num = GoHelper.Get<Text>(transform, "txt_num");
		if (m_num != null)
			UIHelper.SetText(m_num, Num.ToString());
		SetBg (Rarity);
		setDesc (Desc);
		var icon = GoHelper.Get<Image>(transform, "img_dj_gmk");
		// A "title" reward shows its icon in the title image under img_item_bg and hides the
		// regular icon.
		if (Type == "title")
		{
			icon.gameObject.SetActive(false);
			var icon2 = GoHelper.Find<Image>(transform, "img_item_bg/img_play_title");
			icon2.gameObject.SetActive(true);
			icon2.sprite = Icon;
		}
		// The regular icon gets the sprite in every case, even when it was hidden above.
		icon.sprite = Icon;
    }

    public override void OnClickUseBtn()
    {
    }

    public sealed override bool CanUse()
    {
        return true;
    }
}
