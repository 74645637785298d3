/*
 * Shows one race-store entry priced in race points, with its item name and quantity, price,
 * remaining purchase count, icon and up to two activity labels. The store config must be set
 * through SetStoreVo or Store, and any activity states through States, before SetData is called.
 * SetData binds widgets only on its first call and refreshes the values every time. Remaining
 * counts come from StoreProxy's race buy counts, and UpdateBuyNum refreshes just that number.
 * Clicking the card opens the detail view for the entry's first product.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using TMPro;
using UnityEngine.EventSystems;

public class RaceItemView : MonoBehaviour, IPointerClickHandler
{
    private bool m_bInit = false;
    private RaceStoreCfgVo m_store;
    private Transform[] m_stateTab;
    private Transform m_info;

    private TextMeshProUGUI m_txtItemName;               // 道具名称文本
    private TextMeshProUGUI m_meshTxtItemNum;               // 道具数量文本
    private TextMeshProUGUI m_meshTxtPrice;                  // 价格文本
    private Transform m_panBg;                              // 售光背景
    private TextMeshProUGUI m_txtBuyTime;                    // 购买次数
  
    private Image m_imgIcon;                                // 道具图标

    private List<enStoreActivityType> m_states = new List<enStoreActivityType>();   // 活动状态：优惠buff

    private Camera m_camera;                              // UI摄像机
    private bool m_currencyEnough = true;//货币是否足够


    public void SetData()
    {
        // m_bInit limits widget lookups to the first call, so later SetData calls only rewrite
        // values.
        if (!m_bInit)
        {
            m_bInit = true;
            BindWidgets();
        }       
        SetValue_Store();
    }

    void BindWidgets()
    {
        m_txtItemName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_item_name");
        m_meshTxtItemNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_item_num");
        m_meshTxtPrice = GoHelper.Get<TextMeshProUGUI>(transform, "txt_buy_price");
        m_panBg = GoHelper.Get<Transform>(transform, "bg_coupons_num");

        m_txtBuyTime = GoHelper.Get<TextMeshProUGUI>(transform, "refresh_num");

        m_imgIcon = GoHelper.Get<Image>(transform, "img_icon");

        m_info = GoHelper.Get<Transform>(transform, "img_info_bg");

        Transform uiTemp = UIRoot.Instance.popupRoot;
        
        // The UI camera is looked up under the popup root rather than under this card.
        m_camera = GoHelper.Get<Camera>(uiTemp, "UICamera");

        // 活动状态
        m_stateTab = new Transform[2];
        for (int i = 0; i < m_stateTab.Length; i++)
        {
            m_stateTab[i] = GoHelper.Get<Transform>(transform, "bg_item_state_" + (i + 1));
        }
    }


    public void SetBg(enQuality quality)
    {
        var bg = GoHelper.Get<Image>(transform, "img_big_bg");
        if(bg != null)
            bg.sprite = ItemUtil.GetColorBg(quality);
    }

    public void UpdateBuyNum()
    {
        // Remaining equals the configured quantity minus what StoreProxy has recorded as bought,
        // e.g. quantity 5 with 2 bought shows 3.
        var proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        int buyNum = proxy.GetRaceBuyNum(m_store.id);
        UIHelper.SetText(m_txtBuyTime, (m_store.quantity - buyNum).ToString());
    }

    void SetValue_Store()
    {
        var proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        // Only the entry's first product is displayed; the name gets the quantity appended when
        // more than one unit is given.
        var reward = m_store.store_product[0];
        var product = ItemUtil.GetItemGeneralVo(reward);

        if(product != null && reward.quantity > 1)
            UIHelper.SetText(m_txtItemName, MultLanguageUtil.AppendStr(product.Name, reward.quantity.ToString()));
        else if(product != null)
            UIHelper.SetText(m_txtItemName, product.Name);
        // Fixed name colour, RGB 0, 82, 154 out of 255.
        m_txtItemName.color = new Color(0f,82f/255,154f/255,1f);
        UIHelper.SetText(m_meshTxtPrice, m_store.racePoint.ToString());


        // 设置购买次数
        int buyNum = proxy.GetRaceBuyNum(m_store.id);        // 已购买次数
        UIHelper.SetText(m_txtBuyTime, (m_store.quantity - buyNum).ToString());
        // This background is shown only when the configured quantity is positive, so quantity 0 or
        // -1 hides it.
        m_panBg.gameObject.SetActive(m_store.quantity > 0);
        
        // 设置图标
        if (product != null)
        {
            m_imgIcon.sprite = product.GetIconSprite();
        }

        // 设置活动标签（最多两个）
        for (int i = 0; i < m_stateTab.Length; i++)
        {
            Transform stateTrans = m_stateTab[i];
            // States are matched to tabs by index, so a third or later state is not shown and
            // unused tabs are hidden.
            if (i >= m_states.Count)
            {
                stateTrans.gameObject.SetActive(false);
                continue;
            }

            stateTrans.gameObject.SetActive(true);
            enStoreActivityType state = m_states[i];
            TextMeshProUGUI stateText = GoHelper.Get<TextMeshProUGUI>(stateTrans, "txt_state");
            UIHelper.SetText(stateText, GetDesc(state));
        }
    }

    /// <summary>
    /// Only Activity and Vip have labels; any other state yields an empty LanguageVo.
    /// </summary>
    private LanguageVo GetDesc(enStoreActivityType type)
    {
        if (type == enStoreActivityType.Activity)
        {
            return I18nCfg.GetI18n("txt_activity_favorable");
        }
        else if (type == enStoreActivityType.Vip)
        {
            return I18nCfg.GetI18n("txt_vip_favorable");
        }

        return new LanguageVo();
    }
    public RaceStoreCfgVo Store
    {
        get
        { return m_store; }
        set
        {
            m_store = value;
        }
    }

    public List<enStoreActivityType> States
    {
        get
        { return m_states; }
        set
        {
            m_states = value;
        }
    }

    public bool CurrencyEnough
    {
        get
        { return m_currencyEnough; }
        set
        {
            m_currencyEnough = value;
        }
    }


    public void SetStoreVo(RaceStoreCfgVo vo)
    {
        m_store = vo;
    }

    /// <summary>
    /// Opens details only when the first product resolves to an item; the race config must already
    /// be set.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        var reward = m_store.store_product[0];
        var product = ItemUtil.GetItemGeneralVo(reward);
        if(product != null)
            DetailViewUtil.Open(reward, null);
    }
}
