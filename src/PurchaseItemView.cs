/*
 * Shows one purchasable store product as a card. SetProductCfgVo or the Product setter must supply
 * the config before SetData, which binds the child widgets, wires the buy button, and then fills
 * in the price, icon, promotion stamps and title amount. Stamps come from StoreUtil's purchase
 * info for the product id, and up to two stamp tabs are shown, one per stamp in list order. The
 * buy button raises "view_store_purchast" only once a price string has arrived; a null price or
 * the value "error" shows a loading state instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using TMPro;

public class PurchaseItemView : MonoBehaviour
{
    private static Transform m_labelTemplate = null;
    private ProductCfgVo m_product;
    private Transform[] m_stateTab;
    private TextMeshProUGUI m_title;
    private TextMeshProUGUI m_price;
    private Image m_icon;
    private Transform m_lableContent;
    private TButton m_btnBuy;
    private Image m_btnBuyImg;
    private List<enStoreActivityType> m_states = new List<enStoreActivityType>();

    public void SetData(bool needDelay)
    {
        InitView(needDelay);
        SetValue_Store();
    }

    public void SetProductCfgVo(ProductCfgVo vo)
    {
        m_product = vo;
    }

    private void InitView(bool needDelay)
    {
        // Hidden while widgets are bound; it becomes visible either at once or after the 0.5 delay
        // passed to RunAfterTime, depending on needDelay.
        gameObject.SetActive(false);

        m_title = GoHelper.Get<TextMeshProUGUI>(transform, "txt_title");
        m_price = GoHelper.Get<Transform>(transform, "txt_buy_price").GetComponent<TextMeshProUGUI>();
        m_icon = GoHelper.Get<Image>(transform, "img_icon");

        m_btnBuy = transform.Find("btn_buy").GetComponent<TButton>();
        m_btnBuyImg = m_btnBuy.GetComponent<Image>();
        m_btnBuy.onClick.AddListener(() => {
            Debug.Log("ProductCfgVo id" + m_product.id);
            // The price doubles as a readiness flag: null or "error" means the price is not known
            // yet, so a tip is shown instead of starting a purchase.
            if (m_product.price != null && m_product.price != "error")
            {
                AppFacade.Instance.SendNotification("view_store_purchast", m_product);
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_getting_price"));
            }
        });

        // 活动状态
        m_stateTab = new Transform[2];
        for (int i = 0; i < m_stateTab.Length; i++)
        {
            m_stateTab[i] = GoHelper.Get<Transform>(transform, "bg_item_state_" + (i + 1));
        }

        if (needDelay)
        {
            TJScheduleMgr.Instance.RunAfterTime(0.5f, () => {
                gameObject.SetActive(true);
            });
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    private void SetValue_Store()
    {
        if (m_price != null)
        {
            // Same readiness rule as the click handler: sprite btn_work_8 with loading text while
            // the price is missing, btn_work_5 with the price otherwise.
            if (m_product.price == null || m_product.price == "error")
            {
                m_btnBuyImg.sprite =  AtlasUtil.GetCommonImage("btn_work_8");
                UIHelper.SetText(m_price, I18nCfg.GetI18n("txt_sticker_try_loading"));
            }
            else
            {
                m_btnBuyImg.sprite = AtlasUtil.GetCommonImage("btn_work_5");
                UIHelper.SetText(m_price, m_product.price.ToString());
            }
                
        }
        
        if (m_icon != null)
        {
            // Icon keys are offset from the product id, so product 7 loads item sprite "10007".
            m_icon.sprite = ItemUtil.GetItemSprite((10000 + m_product.id).ToString());
        }
            

        List<string> stampList = null;
        PurchaseGetProducts info = StoreUtil.GetPurchaseProductsInfo(Product.id);
        if (info != null)
            stampList = info.stamp;
        // num starts as the gem amount for the product and may be halved below; the title shows
        // its final value.
        int num = StoreUtil.GetGem(Product);
        for (int i = 0; i < m_stateTab.Length; i++)
        {
            Transform stateTrans = m_stateTab[i];
            // Tabs beyond the number of stamps are hidden, as are all tabs when there is no
            // purchase info.
            if (stampList == null || i >= stampList.Count)
            {
                stateTrans.gameObject.SetActive(false);
                continue;
            }

            stateTrans.gameObject.SetActive(true);
            string stamp = stampList[i];
            TextMeshProUGUI stateText = GoHelper.Get<TextMeshProUGUI>(stateTrans, "txt_state");
            Transform labelTrans = stateText.transform.parent;
            RectTransform rectTrans = labelTrans.GetComponent<RectTransform>();

            // A first_double stamp halves num before it is used, so with GetGem returning 200 the
            // label is formatted with 100 and the title also shows 100.
            if (stamp == "first_double")
            {
                num = num / 2;
            }

            UIHelper.SetText(stateText, GetDesc(stamp, num));
            // Fits the label background to the text plus 15 units of padding, e.g. a preferred
            // width of 85 gives a width of 100.
            rectTrans.sizeDelta = new Vector2(stateText.preferredWidth + 15, rectTrans.sizeDelta.y);
        }

        UIHelper.SetText(m_title, num.ToString());
    }

    /// <summary>
    /// Maps a stamp code to its localized label; only first_double inserts the gem amount, and an
    /// unknown code becomes a LanguageVo built from the raw stamp with empty other fields.
    /// </summary>
    public static LanguageVo GetDesc(string stamp, int gem)
    {
        if (stamp == "first_double")
        {
            var vo = I18nCfg.GetI18n("txt_store_first_buy_double");
            return MultLanguageUtil.Format(vo, gem);
        }
        else if (stamp == "month_card")
        {
            return I18nCfg.GetI18n("txt_give_month_card");
        }
        else if (stamp == "vip")
        {
            return I18nCfg.GetI18n("txt_vip_overcharge");
        }
        else if (stamp == "activity")
        {
            return I18nCfg.GetI18n("txt_activity_overcharge");
        }
        else if (stamp == "buff")
        {
            return I18nCfg.GetI18n("txt_stored_overcharge");
        }

        return new LanguageVo(stamp, string.Empty,string.Empty,string.Empty);
    }

    public ProductCfgVo Product
    {
        get
        { return m_product; }
        set
        {
            m_product = value;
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
}
