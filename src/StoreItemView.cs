/*
 * Fills one store entry card from a StoreCfgVo and its discount and bought state, and handles the
 * card's two inputs: the buy button and a click anywhere on the card. The caller must assign the
 * entry through Store or SetStoreVo before calling SetData. SetData looks up child widgets by path
 * once, then redraws the card on every call. The buy button either shows a wait tip or opens
 * StoreBatchView for the entry, while a card click opens the item detail view. Entries with
 * several products are shown as one gift bag whose icon comes from the server config.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.EventSystems;

public class StoreItemView : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Set by the first SetData, so widget lookup and listener binding happen once per instance and
    /// later calls only redraw.
    /// </summary>
    private bool m_bInit = false;
    private StoreCfgVo m_store;
    private Transform m_stateTab;
    private TextMeshProUGUI m_stateTxt;
    private Transform m_info;

    // child
	private TButton m_btnBuy;
	private Image m_btnBuyImg;
	private Image m_gemImg;
    private Image m_imgAlready;
    private TextMeshProUGUI m_time;

    private TextMeshProUGUI m_txtItemName;
    private TextMeshProUGUI m_meshTxtItemNum;
    private Image m_imgCurrency;
    private TextMeshProUGUI m_meshTxtPrice;
    private Image m_imgIcon;


    private Camera m_camera;
    private List<enStoreActivityType> m_states = new List<enStoreActivityType>();
    private bool m_currencyEnough = true;

    /// <summary>
    /// Requires m_store to be set; each call refreshes name, count, price, icons and the state tab.
    /// </summary>
    public void SetData()
    {
        if (!m_bInit)
        {
            m_bInit = true;
            BindWidgets();
        }
        SetValue_Store();
    }

    private void BindWidgets()
    {
		m_btnBuy = GoHelper.Get<TButton>(transform, "btn_buy");
        m_btnBuyImg = m_btnBuy.GetComponent<Image>() as Image;
		m_gemImg = GoHelper.Get<Image>(m_btnBuy, "img_gem_num");
        m_imgAlready = GoHelper.Get<Image>(transform, "img_already");
        m_time = GoHelper.Get<TextMeshProUGUI>(transform, "txt_countdown");
        
        m_imgCurrency = GoHelper.Get<Image>(transform, "img_gem_num");
        m_txtItemName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_item_name");
        m_meshTxtItemNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_item_num");
        m_meshTxtPrice = GoHelper.Get<TextMeshProUGUI>(transform, "txt_buy_price");
        m_imgIcon = GoHelper.Get<Image>(transform, "img_icon");
        // Starts the countdown empty; only time_refresh entries later attach a timer to it.
        UIHelper.SetText(m_time, string.Empty);
        Transform popupRoot = UIRoot.Instance.popupRoot;
        m_camera = GoHelper.Get<Camera>(popupRoot, "UICamera");
        m_stateTab = GoHelper.Get<Transform>(transform, "bg_item_state");
        m_stateTxt = GoHelper.Get<TextMeshProUGUI>(m_stateTab, "txt_state");
        m_info = GoHelper.Get<Transform>(transform, "img_info_bg");

		// Clearing first leaves this method's handler as the only runtime click listener, even if
		// binding were repeated.
		m_btnBuy.onClick.RemoveAllListeners();
		m_btnBuy.onClick.AddListener(() => {
            // m_store and its discount state are read when the button is clicked, not when it is
            // bound, so reassigning Store later changes what the button buys. A time_refresh entry
            // that is already bought only shows the wait tip.
            StoreDiscountPriceVo vo1 = StoreUtil.GetDiscountPrice(m_store.id);
            if (m_store.type == "time_refresh" && vo1.bought)
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_bought_wait_flush"), 0);
            }
            else
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<StoreBatchView>(new StoreCfgAction(m_store), false);
            }
			
		});
    }

    public void SetBg(enQuality quality) {
        Image bg = GoHelper.Get<Image>(transform, "img_big_bg");
        if (bg != null) {
            bg.sprite = ItemUtil.GetColorBg(quality);
        }
    }

    /// <summary>
    /// Redraws from m_store plus the discount and bought state from StoreUtil. store_product must
    /// hold at least one reward because index 0 is read unconditionally.
    /// </summary>
    private void SetValue_Store()
    {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;

        StoreDiscountPriceVo vo = StoreUtil.GetDiscountPrice(m_store.id);
        RewardCfgVo rewardCfgVo1 = m_store.store_product[0];
        ItemGeneralVo itemGeneralVo1 = ItemUtil.GetItemGeneralVo(rewardCfgVo1);
        // For bundles of two or more products, the card shows a synthetic giftbag reward with
        // quantity 1. Its icon comes from the server-config copy of this store entry, so the name
        // gets no quantity suffix.
        if(m_store.store_product.Count > 1) {
            ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            StoreCfgVo store = servCfgProxy.Cfg.Store.GetStore(m_store.id);
            rewardCfgVo1 = new RewardCfgVo();
            rewardCfgVo1.type = "giftbag";
            rewardCfgVo1.type_id = store.icon_id;
            rewardCfgVo1.quantity = 1;
            itemGeneralVo1 = ItemUtil.GetItemGeneralVo(rewardCfgVo1);
        }

        if (m_txtItemName != null) {
            // A quantity above 1 is appended to the name through AppendStr; a quantity of 5 gives
            // the name followed by 5.
            if (rewardCfgVo1.quantity > 1) {
                UIHelper.SetText(m_txtItemName, MultLanguageUtil.AppendStr(itemGeneralVo1.Name, rewardCfgVo1.quantity.ToString()));
            } else {
                UIHelper.SetText(m_txtItemName, itemGeneralVo1.Name);
            }
            m_txtItemName.color = new Color(0f, 0.32156864f, 0.6039216f, 1f);
            
        }

        if (m_meshTxtItemNum != null) {
            // The separate count label is shown only for currency rewards and hidden otherwise.
            if ("currency" == itemGeneralVo1.RewardType) {
                m_meshTxtItemNum.gameObject.SetActive(true);
                UIHelper.SetText(m_meshTxtItemNum, rewardCfgVo1.quantity.ToString());
            } else {
                m_meshTxtItemNum.gameObject.SetActive(false);
            }
        }

        if (m_meshTxtPrice != null) {
            // Shows the gem price as a plain number; when the first product's type_id is 39 the
            // text is rewritten with GetCoinString instead.
            int price = StoreUtil.GetGem(m_store);
            UIHelper.SetText(m_meshTxtPrice, price.ToString());
            if(m_store.store_product != null && m_store.store_product.Count > 0){
                if(m_store.store_product[0].type_id.ToString().Equals("39")){
                    UIHelper.SetText(m_meshTxtPrice, StringHelper.GetCoinString(price));
                }
            }
            
        }

        if (m_imgIcon!= null && itemGeneralVo1 != null) {
            m_imgIcon.sprite = itemGeneralVo1.GetIconSprite();
        }

        // currency_type 1 picks the coin image; every other value picks the gem icon.
        m_imgCurrency.sprite = m_store.currency_type == 1 ? AtlasUtil.GetCommonImage("img_coin") : AtlasUtil.GetItemIcon("icon_gem_1");
        // Hidden here and shown again below only for bought time_refresh entries, because cards
        // are redrawn in place.
        m_imgAlready.gameObject.SetActive(false);

        if(m_store.type == "time_refresh") {
            // Bought time_refresh entries get the gray material on the button and its gem image;
            // null restores the default material when not bought.
            m_btnBuyImg.material = vo.bought ? PathUtil.GetGrayMaterial() : null;
            m_gemImg.material = vo.bought ? PathUtil.GetGrayMaterial() : null;
            m_stateTab.gameObject.SetActive(true);
            m_imgAlready.gameObject.SetActive(vo.bought);
            UIHelper.SetText(m_stateTxt, I18nCfg.GetI18n("txt_time_limit_buy"));
            // Reuses the TimerHelper added by an earlier redraw instead of adding another
            // component on each call.
            TimerHelper timerHelper = m_time.gameObject.GetComponent<TimerHelper>();
            if (timerHelper == null)
            {
                timerHelper = m_time.gameObject.AddComponent<TimerHelper>() as TimerHelper;
            }

            timerHelper.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
            // Seconds left until refresh; refreshDateline 1000 with server time 940 gives 60.
            int second = vo.refreshDateline - TJTimeMgr.Instance.GetServerTime();
            timerHelper.SetBegin(second, true);
            // When the countdown ends, store info is requested again. The callback is assigned
            // rather than combined with +=, so a redraw replaces the previous one.
            timerHelper.OverCallback = delegate() {
                storeProxy.SendStoreInfo(true);
            };
        } else if(m_store.type == "once") {
            m_stateTab.gameObject.SetActive(true);
            UIHelper.SetText(m_stateTxt, I18nCfg.GetI18n("txt_once_buy"));
        } else {
            // Types other than time_refresh and once hide the state tab.
            m_stateTab.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps Activity and Vip to their overcharge texts; any other type yields an empty LanguageVo.
    /// </summary>
    private LanguageVo GetDesc(enStoreActivityType type)
    {
        if (enStoreActivityType.Activity == type)
        {
            return I18nCfg.GetI18n("txt_activity_overcharge");
        }
        else if (enStoreActivityType.Vip == type)
        {
            return I18nCfg.GetI18n("txt_vip_overcharge");
        }
        else
        {
            return new LanguageVo();
        }
    }


    public StoreCfgVo Store
    {
        get { return m_store; }
        set { m_store = value; }
    }

    public List<enStoreActivityType> States
    {
        get { return m_states; }
        set { m_states = value; }
    }

    public bool CurrencyEnough
    {
        get { return m_currencyEnough; }
        set { m_currencyEnough = value; }
    }

    /// <summary>
    /// Same effect as the Store setter.
    /// </summary>
    public void SetStoreVo(StoreCfgVo vo)
    {
        m_store = vo;
    }

    /// <summary>
    /// Resolves the reward the same way as SetValue_Store, including the giftbag substitute for
    /// bundles. It opens the detail view only if an ItemGeneralVo was found, and the click sound
    /// plays either way.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        RewardCfgVo rewardCfgVo1 = m_store.store_product[0];
        ItemGeneralVo itemGeneralVo1 = ItemUtil.GetItemGeneralVo(rewardCfgVo1);
        if(m_store.store_product.Count > 1) {
            ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            StoreCfgVo store = servCfgProxy.Cfg.Store.GetStore(m_store.id);
            rewardCfgVo1 = new RewardCfgVo();
            rewardCfgVo1.type = "giftbag";
            rewardCfgVo1.type_id = store.icon_id;
            rewardCfgVo1.quantity = 1;
            itemGeneralVo1 = ItemUtil.GetItemGeneralVo(rewardCfgVo1);
        }
        if (itemGeneralVo1 != null) {
            DetailViewUtil.Open(rewardCfgVo1, null);
        }
        MgrHelper.Sound.PlayOnClick();
    }
}
