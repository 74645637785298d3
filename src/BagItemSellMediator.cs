/*
 * Mediator for the sell dialog. When the view announces itself, it checks the server item config
 * for the type id and fills the view with name, icon, quality, price and owned count. When the
 * view reports a sell click, it forwards the type id and chosen count to the item proxy. Both
 * payloads are KeyValuePair<string,int> pairs of type id and count.
 */
using System.Collections.Generic;
using System.Net.Sockets;

using UnityEngine;
using UnityEngine.UI;
using Hall;

public class BagItemSellMediator : Mediator
{
    public new const string NAME = "BagItemSellMediator";
    private BagItemSellView View { get { return (BagItemSellView)base.ViewComponent; } }
    public BagItemSellMediator(BagItemSellView view) : base(NAME, view) {}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override System.Collections.Generic.IList<string> ListNotificationInterests ()
	{
		var interests = new System.Collections.Generic.List<string>();
		interests.Add(NotiConst.BAG_ITEM_SELL_VIEW_INIT);
		interests.Add(NotiConst.BAG_ITEM_SELL_CLICK);
		return interests;
	}
	
	public override void HandleNotification (INotification noti)
	{
        // Notifications that arrive while the dialog is inactive are dropped, so the dialog must
        // already be active when the init notification is sent.
        if(!View.isActive())
        {
            return;
        }

		switch (noti.Name)
		{
			case NotiConst.BAG_ITEM_SELL_VIEW_INIT:
				SetData ((KeyValuePair<string,int>)noti.Body);
				break;
			case NotiConst.BAG_ITEM_SELL_CLICK:
				OnSellClick ((KeyValuePair<string,int>)noti.Body);
				break;
		}
	}
	
	void SetData(KeyValuePair<string,int> itemData)
	{
		string typeId = itemData.Key;
		int num = itemData.Value;
		var cfgProxy = AppFacade.Instance.RetrieveProxy (ServCfgProxy.NAME) as ServCfgProxy;
		var itemCfgData = cfgProxy.GetItem (typeId);
		// Each failed check below only logs and returns, so the view keeps whatever it showed
		// before.
		if (itemCfgData == null) {
			Debug.LogFormat ("丟失配置 Item TypeId = {0}", typeId);
			return;
		}
		if (!itemCfgData.can_sell) {
			Debug.LogFormat ("該物品不可售賣 Item TypeId = {0}", typeId);
			return;
		}
		if (itemCfgData.coin <= 0) {
			Debug.LogFormat ("該物品售價為0 Item TypeId = {0}", typeId);
			return;
		}

		LanguageVo name = ItemUtil.GetName (typeId);
		Sprite icon = ItemUtil.GetItemSprite (typeId);
		// The config rarity integer is cast straight to enQuality, which drives both the name
		// colour and the icon background.
		enQuality quanlity = (enQuality)itemCfgData.rarity;
		View.SetItemInfo (name, icon, quanlity);
		// Price and max count have to be set before SetSelectNum, because it clamps to the max and
		// multiplies by the price. For example, coin 50 and num 4 show price 50, max 4, selected 1
		// and total 50.
		View.SetSellInfo (itemCfgData.coin, num);
		View.SetSelectNum (1);
	}
	
	void OnSellClick (KeyValuePair<string,int> itemData)
    {
		string typeId = itemData.Key;
		int sellNum = itemData.Value;
		// A count of zero or less is logged and never reaches the item proxy.
		if (sellNum <= 0) {
			Debug.Log ("Sell Error, select num = 0");
			return;
		}
		var proxy = AppFacade.Instance.RetrieveProxy (ItemProxy.NAME) as ItemProxy;
		proxy.SendItemSell (typeId, sellNum);
	}
}
