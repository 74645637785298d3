/*
 * Shows how many coins are missing for a purchase and how many gems would cover them, then runs
 * the purchase callback if the player has enough gems. Otherwise it prompts the player to go to
 * the store. Awake reads the gem-to-coin ratio and binds the widgets. Active resets the tip toggle
 * and calls ShowInfo, which works out the amounts and sets m_isGemEnough for OnClickSure to read.
 * When the saved skip-tip time falls on the same calendar day as server time, ShowInfo confirms at
 * once without a click. Hiding the view also destroys it through UIMgr.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinLessView : UIView
{
    /// <summary>
    /// Coins per gem; Awake replaces it with the server config value and falls back to 100 when
    /// that value is zero, so the divisions in ShowInfo never divide by zero.
    /// </summary>
    private int m_ratio = 100;

    private TextMeshProUGUI m_txtShort;
    private TextMeshProUGUI m_txtExplan;
    private Toggle m_togTips;

    /// <summary>
    /// Set in ShowInfo and read in OnClickSure, so ShowInfo must run before any confirm.
    /// </summary>
    private bool m_isGemEnough;
    #region View 函数

    public CoinLessView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_CoinLess";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    void ShowInfo()
    {
        CoinFill coin = Data as CoinFill;

        UserProxy proxyUser = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        long myCoin = proxyUser.UserInfo.coin;
        // A positive remainCoin replaces the player's coin balance as the amount already
        // available.
        if(coin.remainCoin > 0)
        {
            myCoin = coin.remainCoin;
        }
        long lackCoin = coin.coinCost - myCoin;
        // Rounds the gem count up, for example lackCoin 250 at ratio 100 gives 2 with remainder
        // 50, so 3 gems.
        long fillupGem = lackCoin/m_ratio;
        if (lackCoin%m_ratio != 0)
        {
            fillupGem++;
        }

        LanguageVo contentLackKey = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_coin_lack"), new object[] {lackCoin});
        LanguageVo contentFillupKey = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_coin_fillup"), new object[] { fillupGem });

        UIHelper.SetText(m_txtShort, contentLackKey);
        UIHelper.SetText(m_txtExplan, contentFillupKey);
        
        m_isGemEnough = proxyUser.UserInfo.gem >= fillupGem;

        // A non-positive saved time means the tip was never suppressed, so the dialog waits for
        // the player.
        int lastTime = SettingUtil.GetLastCoinLessTime();
        if(0 < lastTime)
        {
            int subDay = TimeHelper.GetCalendarDay(TJTimeMgr.Instance.GetServerTime(), lastTime);
            // A calendar-day difference of zero means the player chose to skip this tip earlier
            // today, so the purchase is confirmed automatically.
            if(0 == subDay)
            {
                OnClickSure();
            }
        }

        
    }

    void OnClickSure()
    {
        if(m_isGemEnough)
        {
            // The time is stored only when the toggle is on, which enables the same-day
            // auto-confirm in ShowInfo.
            if(m_togTips.isOn)
            {
                SettingUtil.SetLastCoinLessTime(TJTimeMgr.Instance.GetServerTime());
            }

            CoinFill coin = Data as CoinFill;
            if(null != coin.action)
            {
                coin.action();
            }
            UserProxy proxyUser = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // Runs after the purchase callback, so the bankruptcy check sees the result of the
            // spend.
            proxyUser.CheckBankrupt();

            Hide();
        }
        else
        {
            // Not enough gems: the left button does nothing, and the right button opens the store
            // on its purchase tab. This view hides immediately either way.
            MessageBoxCallback mb = new MessageBoxCallback();
            mb.content = I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough_goto_bug");
            mb.leftBtnCb = () =>
            {

            };
            mb.rightBtnCb = () =>
            {
                UIMgr.Instance.Show<StoreView>(enStoreTab.Purchase, false);
            };
            MessageBoxView mbox = UIMgr.Instance.Show<MessageBoxView>(mb, false);
            Hide();
        }
    }

    void OnClickCancel()
    {
        Hide();
    }

    public override void Awake(GameObject go)
    {
		 base.Awake(go);

        ServCfgProxy proxySevCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        m_ratio = proxySevCfg.Cfg.Store.gem2coin;

        if (m_ratio == 0)
        {
            m_ratio = 100;
        }
        BindWidgets();
    }

    public override void Active()
    {
        base.Active();
        // Cleared on every activation, so a tick from an earlier showing is not carried over.
        m_togTips.isOn = false;//复位
        ShowInfo();
    }

    

    #endregion

    #region 私有函数

    void BindWidgets()
    {
        m_txtShort = GoHelper.Get<TextMeshProUGUI>(transform, "txt_short");
        m_txtExplan = GoHelper.Get<TextMeshProUGUI>(transform, "txt_explam");

        TButton btnCancel = GoHelper.Get<TButton>(transform, "btn_left");
        TButton btnSure = GoHelper.Get<TButton>(transform, "btn_right");//充值
        m_togTips = GoHelper.Get<Toggle>(transform, "tog_tips");
        m_togTips.onValueChanged.AddListener(delegate(bool on) {
            MgrHelper.Sound.PlayOnClick();
                   });
        btnCancel.onClick.AddListener(OnClickCancel);
        btnSure.onClick.AddListener(OnClickSure);
    }

    public override void Hide()
    {
        base.Hide();
        UIMgr.Instance.DestroyUI(this);
    }

    #endregion
}
