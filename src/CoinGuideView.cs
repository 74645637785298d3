/*
 * Popup that shows how many coins a store product gives for its price and lets the player start
 * buying it. The product arrives as the view's Data, cast to ProductCfgVo. Awake binds the widgets
 * and the buy listener once, and each Active redraws the text and icon from that Data. Pressing
 * buy sends a store purchase start for the same product and hides the popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinGuideView : UIView
{
    private TextMeshProUGUI m_txtExplain;
    private Image           m_imgIcon;
    private TextMeshProUGUI m_txtNum2;

    public CoinGuideView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName          = "UI_BankruptTips";
        UIPath          = PathUtil.GetUIPath(UIName);
    }

    private void ShowInfo()
    {
        ProductCfgVo productInfo            = (ProductCfgVo)Data;
        StoreProxy store                    = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME)
            as StoreProxy;

        int coinNum                         = StoreUtil.GetCoin(productInfo);

        LanguageVo txtExplain               = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_buy_coin"), productInfo.price, coinNum);
        UIHelper.SetText(m_txtExplain, txtExplain);
        UIHelper.SetText(m_txtNum2, coinNum.ToString());

        // The icon key is the product id offset by 10000, so product 5 loads the item sprite
        // "10005".
        m_imgIcon.sprite = ItemUtil.GetItemSprite((10000 + productInfo.id).ToString());
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // The adapter is added to the root before any widget lookup runs.
        go.AddComponent<ScreenSafeAreaAdapter>();

        BindWidgets();
    }

    private void BindWidgets()
    {
        m_txtExplain            = GoHelper.Get<TextMeshProUGUI>(transform, "txt_explam_2");
        m_imgIcon               = GoHelper.Get<Image>(transform, "img_coin");
        m_txtNum2               = GoHelper.Get<TextMeshProUGUI>(transform, "txt_coin_num_2");

        TButton btnBuy          = GoHelper.Get<TButton>(transform, "btn_buy");

        btnBuy.onClick.AddListener(() =>
            {
                // Data is read at click time, so the purchase uses whatever product the popup
                // holds at that moment.
                ProductCfgVo productInfo    = (ProductCfgVo)Data;
                StoreProxy store            = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
                store.SendPurchaseStart(enPurchaseSType.Store, productInfo);

                Hide();
            }
         );
    }

    public override void Active()
    {
        base.Active();
        ShowInfo();
    }

    public override void Refresh()
    {
        base.Refresh();

    }

    public override void Hide()
    {
        base.Hide();
    }
}
