/*
 * Shows one coin product in the store list and sends it off for purchase when its buy button is
 * clicked. A caller sets the product through SetProductCfgVo or Product, then calls SetData, which
 * binds child widgets by name in InitView and then fills them in SetValue_Store. Filling runs in a
 * fixed order: price and button, icon, up to two stamp tabs, the purchase-limit state that reuses
 * the first tab, a second price check, and finally the title with the coin count.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

/// <summary>
/// 金币购买条目
/// </summary>
public class CoinItemView : MonoBehaviour
{
	private static Transform m_labelTemplate = null;

	ProductCfgVo m_product;

	Transform[] m_stateTab; //左上角状态

	TextMeshProUGUI m_title;
	TextMeshProUGUI m_price;

	Image       m_icon;
	Transform   m_lableContent;

	TButton m_btnBuy;

	Image m_imgAlready;

	List<enStoreActivityType> m_states = new List<enStoreActivityType> ();

	/// <summary>
	/// m_product must be set before this call, because the click listener and SetValue_Store both
	/// read it. InitView adds a buy listener each time it runs, so each SetData call adds one more.
	/// </summary>
	public void SetData ()
	{
		InitView ();
		SetValue_Store ();
	}

	public void SetProductCfgVo (ProductCfgVo vo)
	{
		m_product = vo;
	}

	void InitView()
	{
		m_title = GoHelper.Get<TextMeshProUGUI> (this.transform, "txt_item_name");
		m_price = GoHelper.Get<Transform> (this.transform, "txt_buy_price").GetComponent<TextMeshProUGUI> ();
		m_icon = GoHelper.Get<Image>(this.transform, "img_icon");
		m_btnBuy = this.transform.Find ("btn_buy").GetComponent<TButton> ();

		m_btnBuy.onClick.AddListener(
            delegate {
                Debug.Log("ProductCfgVo id" + m_product.id);
                // m_product is read when the button is clicked, not when the listener is bound, so
                // the product sent is whichever one was set last.
                AppFacade.Instance.SendNotification("view_store_purchast", m_product);
            }
        );
		m_imgAlready = GoHelper.Find<Image> (this.transform, "img_already");

		// There are two fixed slots, bg_item_state_1 and bg_item_state_2, and stamps beyond the
		// second are not shown.
		m_stateTab= new Transform [2];
		for (int i = 0; i < m_stateTab.Length; i++)
		{
			m_stateTab[i] = GoHelper.Get <Transform>(this.transform, "bg_item_state_" + (i+1)); //附件bg_item_state_id
		}
	}

	void SetValue_Store()
	{
		Image UIBtnBuyMat = m_btnBuy.GetComponent<Image>();
		if (m_price != null)
		{
			// A null price or the text "error" disables and greys the button and shows the loading
			// text where the price would be.
			if (m_product.price == null || m_product.price == "error")
			{
				m_btnBuy.interactable = false;
		        UIBtnBuyMat.material = PathUtil.GetGrayMaterial();
				UIHelper.SetText(m_price, I18nCfg.GetI18n(I18nName.TxtStickerTryLoading));
			}
			else
			{
				m_btnBuy.interactable = true;
				UIBtnBuyMat.material = null;
				UIHelper.SetText(m_price, m_product.price.ToString());
			}
		}
		// The sprite key is 10000 plus the product id, so id 5 looks up "10005".
		if (m_icon != null)
			m_icon.sprite = ItemUtil.GetItemSprite((10000 + m_product.id).ToString());

	    // 状态
		List<string> stamps = null;
		PurchaseGetProducts pro = StoreUtil.GetPurchaseProductsInfo (Product.id);
		if (pro != null) {
			stamps = pro.stamp;
		}
		int gem = StoreUtil.GetCoin (Product);

		for(int i = 0; i < m_stateTab.Length; i++)
		{
			var tab = m_stateTab [i];

			// With no purchase info, both slots hide. With stamps ["vip"], slot 0 shows and slot 1
			// hides.
			if (stamps == null || i >= stamps.Count)
			{
				tab.gameObject.SetActive (false);
			}
			else
			{
				tab.gameObject.SetActive (true);
				string stamp = stamps [i];

				var txt = GoHelper.Get<TextMeshProUGUI> (tab, "txt_state");
				var parent = txt.transform.parent;
				RectTransform parentRect = parent.GetComponent<RectTransform> ();
				if (stamp == "first_double") {
					// The halved value carries on into later stamps and the title. If GetCoin
					// gives 200, both the first-double text and the title show 100.
					gem = gem / 2;
				}
				UIHelper.SetText (txt, GetDesc (stamp, gem));

				// Fits the background to the text plus 15 units and keeps its height, so text 80
				// wide gives 95.
				parentRect.sizeDelta = new Vector2 (txt.preferredWidth + 15, parentRect.sizeDelta.y);
			}
		}

		// Slot 0 is set again for the purchase limit after the loop, so whatever this block sets
		// replaces any stamp shown there.
		var tab1 = m_stateTab [0];
		var txt1 = GoHelper.Get<TextMeshProUGUI> (tab1, "txt_state");
		var parent1 = txt1.transform.parent;
		RectTransform parentRect1 = parent1.GetComponent<RectTransform> ();

		m_imgAlready.gameObject.SetActive (false);
		// A quantity of -1 skips the limit: slot 0 hides and the button is enabled.
		if (Product.quantity == -1) {
			tab1.gameObject.SetActive (false);

			m_btnBuy.interactable = true;
			m_btnBuy.GetComponent<Image> ().material = null;
		} else {
			StoreProxy sp = AppFacade.Instance.RetrieveProxy (StoreProxy.NAME) as StoreProxy;
			int v_times = sp.GetCoinBuyTimes (Product.id);
			// With quantity 3 and 3 bought, the item shows as already bought and the button greys.
			// With 1 bought, slot 0 shows the limit text with 2 left.
			if (v_times >= Product.quantity) {
				UIHelper.SetText (txt1, I18nCfg.GetI18n (I18nName.TxtHadBuy));
				m_imgAlready.gameObject.SetActive (true);
				tab1.gameObject.SetActive (false);

				m_btnBuy.interactable = false;
				m_btnBuy.GetComponent<Image> ().material = PathUtil.GetGrayMaterial();
			} else {
				tab1.gameObject.SetActive (true);
	            m_btnBuy.interactable = true;
	            m_btnBuy.GetComponent<Image> ().material = null;
				UIHelper.SetText (txt1, MultLanguageUtil.Format (I18nCfg.GetI18n (I18nName.TxtLimitBuy), Product.quantity - v_times), new object[0]);
			}
		}
		parentRect1.sizeDelta = new Vector2 (txt1.preferredWidth + 15, parentRect1.sizeDelta.y);
		// The limit block above may re-enable the button, so the price check runs again to keep an
		// unpriced product disabled.
		if (m_product.price == null || m_product.price == "error") {
			m_btnBuy.interactable = false;
			UIBtnBuyMat.material = PathUtil.GetGrayMaterial();
		}


		UIHelper.SetText (m_title, string.Format("<size=19><sprite=49></size> {0}", gem)); // 标题-金币数量
	}


	/// <summary>
	/// Only first_double formats the coin count into its text. An unknown stamp becomes a
	/// LanguageVo built from the stamp string with the other three values empty.
	/// </summary>
	public static LanguageVo GetDesc(string stamp, int gem)
	{
		if (stamp == "first_double") {
			LanguageVo lanTX = I18nCfg.GetI18n (I18nName.TxtStoreFirstBuyDouble);
			return MultLanguageUtil.Format(lanTX, gem);
		} else if (stamp == "month_card") {
			return I18nCfg.GetI18n (I18nName.TxtGiveMonthCard);
		} else if (stamp == "vip") {
			return I18nCfg.GetI18n (I18nName.TxtVipOvercharge);
		} else if (stamp == "activity") {
			return I18nCfg.GetI18n (I18nName.TxtActivityOvercharge);
		} else if (stamp == "buff") {
			return I18nCfg.GetI18n (I18nName.TxtStoredOvercharge);
		}
		return new LanguageVo (stamp, string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// Gets or sets the product.
	/// </summary>
	/// <value>The product.</value>
	public ProductCfgVo Product
    {
		get
        { 
			return m_product; 
		} 
		set
        {
			m_product = value;
		}
	}

	/// <summary>
	/// Gets or sets the states.
	/// </summary>
	/// <value>The states.</value>
	public List<enStoreActivityType> States 
	{
		get 
		{ 
			return m_states; 
		} 
		set
        {
			m_states = value;
		}
	}
}
