/*
 * Popup that lets the player pick how many of one item to sell. Data is a KeyValuePair<string,int>
 * of type id and owned count set by whoever opens it. Active sends that pair to the mediator,
 * which calls SetItemInfo and SetSellInfo. The slider, the +/- buttons and SetSelectNum keep the
 * selected count between 1 and the owned count. The sell button reports the type id and selected
 * count, then fades the popup out.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Hall;

public class BagItemSellView : UIView
{
	Text m_itemName;
	Image m_itemIcon;
	Image m_itemBg;
	Text m_price;
	Text m_totalPrice;
	Text m_curNum;
	Text m_maxNum;
	Slider m_slider;
	Button m_btnAdd;
	Button m_btnSub;
	int m_priceValue;
	int m_numMax;
	int m_selectNum;

    public BagItemSellView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UIBagSell";
        UIPath = PathUtil.GetUIPath(UIName);
		// The commands are registered here, before Awake sends BAG_ITEM_SELL_VIEW, so that
		// notification has a command mapped to it.
		AppFacade.Instance.RegisterCommand(NotiConst.BAG_ITEM_SELL_VIEW, typeof(BagItemSellViewCommand));
		AppFacade.Instance.RegisterCommand (NotiConst.BAG_ITEM_SELL_VIEW_REMOVE, typeof(BagItemSellViewRemoveCommand));
    }
	
	public override void Awake (UnityEngine.GameObject go)
	{
		base.Awake (go);
		AppFacade.Instance.SendNotification (NotiConst.BAG_ITEM_SELL_VIEW, this);
		m_itemName = GoHelper.Get<Text> (transform, "txt_name");
		m_itemIcon = GoHelper.Get<Image> (transform, "img_icon");
		m_itemBg = GoHelper.Get<Image> (transform, "img_icon_bg");
		m_price = GoHelper.Get<Text> (transform, "txt_price");
		m_totalPrice = GoHelper.Get<Text> (transform, "txt_total_price");
		m_curNum = GoHelper.Get<Text> (transform, "txt_now");
		m_maxNum = GoHelper.Get<Text> (transform, "txt_max");
		m_slider = GoHelper.Get<Slider> (transform, "sli_num");
		m_btnAdd = GoHelper.Get<Button> (transform, "+");
		m_btnSub = GoHelper.Get<Button> (transform, "-");
		// The + and - buttons only move the slider; the slider listener added in SetSellInfo
		// updates m_selectNum and the texts. The + button caps at m_numMax and the - button floors
		// at 1, so at the bounds nothing changes.
		m_btnAdd.onClick.AddListener (() => {
			int selectNum = m_selectNum + 1;
			if (selectNum > m_numMax) {
				selectNum = m_numMax;
			}
			if (m_slider.value != selectNum) {
				m_slider.value = selectNum;
			}
		});
		m_btnSub.onClick.AddListener (() => {
			int selectNum = m_selectNum - 1;
			if (selectNum < 1) {
				selectNum = 1;
			}
			if (m_slider.value != selectNum) {
				m_slider.value = selectNum;
			}
		});
		
		var btnSell = GoHelper.Get<Button> (transform, "btn_sell");
		btnSell.onClick.AddListener(() => {
			// The type id comes from Data, but the count is the current selection rather than the
			// owned count.
			var param = (KeyValuePair<string,int>)Data;
			string typeId = param.Key;
			int sellNum = m_selectNum;
			var sendData = new KeyValuePair<string,int>(typeId,sellNum);
			AppFacade.Instance.SendNotification(NotiConst.BAG_ITEM_SELL_CLICK, sendData);
			Hide();
		});
	}
	
	public override void Active()
	{
		base.Active();
		// This cast throws unless the opener passed a KeyValuePair<string,int> as Data.
		var param = (KeyValuePair<string,int>)Data;
		AppFacade.Instance.SendNotification(NotiConst.BAG_ITEM_SELL_VIEW_INIT, param);
		PopupHelper.Popup(this, transform.Find("pan_content"), true);
	}
	
	public override void Refresh()
	{
		base.Refresh();
	}

	public override void Hide()
	{
		// base.Hide runs only in the fade callback, so the popup stays up until the fade finishes.
		PopupHelper.Fade(this, transform.Find("pan_content"), ()=>{
			base.Hide();
		});
	}

	public void SetItemInfo (LanguageVo name, Sprite icon, enQuality quanlity)
	{
		UIHelper.SetText (m_itemName, name);
		m_itemName.color = ItemConst.getColor (quanlity);
		m_itemIcon.sprite = icon;
		m_itemBg.sprite = ItemUtil.GetColorBg (quanlity);
	}

	public void SetSellInfo (int price, int num)
	{
		m_priceValue = price;
		m_numMax = num;
		UIHelper.SetText (m_price, m_priceValue.ToString ());
		UIHelper.SetText (m_maxNum, num.ToString());
		// Removing the earlier listener keeps listeners from piling up when the popup is reused,
		// and stops a stale one from firing when the value is reset to 1 below.
		m_slider.onValueChanged.RemoveAllListeners();
		m_slider.value = 1;
		m_selectNum = 1;
		m_slider.minValue = 1;
		m_slider.maxValue = m_numMax;
		m_slider.wholeNumbers = true;
		// The value is cast to int, and SetSelectNum runs only when the count actually changes.
		m_slider.onValueChanged.AddListener((value) => {
			int selectNum = (int)value;
			if (m_selectNum != selectNum) {
				SetSelectNum (selectNum);
			}
		});
	}

	public void SetSelectNum (int num)
	{
		// The count is clamped to the range 1..m_numMax. With max 5 and price 20, num 0 becomes 1
		// (total 20) and num 9 becomes 5 (total 100).
		num = Mathf.Min (m_numMax, Mathf.Max (1, num));
		m_selectNum = num;
		int payPrice = m_selectNum * m_priceValue;
		UIHelper.SetText (m_curNum, m_selectNum.ToString());
		UIHelper.SetText (m_totalPrice, payPrice.ToString());
	}
}
