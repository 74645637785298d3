/*
 * Shows a limited-time purchase package with a countdown, a price and a buy button. It talks to
 * the rest of the app through notifications: the constructor registers MoonGirlCommand, Awake
 * sends this view to that command, and Active asks for initial data. InitView then fills the view
 * from the product config, the package expiry and its rewards. GetRewards returns those rewards as
 * plain reward values.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 月之少女
/// </summary>
public class MoonGirlView : UIView
{
    TMPro.TextMeshProUGUI m_txtLeftTime;
    TButton m_btnBuy;
    /// <summary>
    /// Sized to match the txt_hks1 to txt_hks3 labels bound in BindWidgets.
    /// </summary>
    TMPro.TextMeshProUGUI[] m_txtPrice = new TMPro.TextMeshProUGUI[3];
    TMPro.TextMeshProUGUI[] m_txtTime = new TMPro.TextMeshProUGUI[4];
    private List<RewardSaleVo> m_rewards;

    public MoonGirlView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {

        UIPath = PathUtil.GetUIPath("UI_Activity_2");
        //添加command
        AppFacade.Instance.RegisterCommand("COMMAND_MOON_GIRL", typeof(MoonGirlCommand));
    }


    public void InitView(ProductCfgVo cfg, PurchaseLimitTimePackage package, List<RewardSaleVo> rewards)
    {
        m_rewards = rewards;

        // The timer component is reused if present, so calling InitView again does not add a
        // second one.
        TimerHelper textTimer = m_txtLeftTime.GetComponent<TimerHelper>();
        if (textTimer == null) {
            textTimer = m_txtLeftTime.gameObject.AddComponent<TimerHelper>();
        }

        // Seconds left are the package expiry minus the server time. A negative result means the
        // package has already expired.
        var time = package.expireDateline - TJTimeMgr.Instance.GetServerTime();
        // When the countdown reaches zero, the expired text is shown and an update is requested.
        textTimer.SecondCallback = (timeCb) => {
            if (timeCb <= 0) {
                UIHelper.SetText(m_txtLeftTime, I18nCfg.GetI18n("txt_cup_over"));
                AppFacade.Instance.SendNotification("VIEW_MOON_GIRL_UPDATE_INFO");
            }
        };
        if (time >= 0) {
            textTimer.SetBegin(time);
            textTimer.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
        }
        else {
            UIHelper.SetText(m_txtLeftTime, I18nCfg.GetI18n("txt_cup_over"));
        }

        m_btnBuy.onClick.RemoveAllListeners();
        Image imgBuy = m_btnBuy.GetComponent<Image>();
        // A price of "error" grays the button. A click then shows a "getting price" tip instead of
        // sending the buy notification.
        imgBuy.material = cfg.price != "error" ? null : PathUtil.GetGrayMaterial();
        foreach (var text in m_txtPrice)
        {
            UIHelper.SetText(text, cfg.price);
        }

        m_btnBuy.onClick.AddListener(() =>
        {
            if (cfg.price != "error")
            {
                AppFacade.Instance.SendNotification("VIEW_MOON_GIRL_GOTO_BUY", cfg);
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_getting_price"), 0);
            }
        });
    }

    /// <summary>
    /// Returns null before InitView has run. Otherwise it returns a new list copying quantity, type
    /// and typeId from each reward, or an empty list for no rewards.
    /// </summary>
    public List<RewardVo> GetRewards() {
        if (m_rewards == null)
            return null;

        List<RewardVo> result = new List<RewardVo>();
        foreach (var item in m_rewards) {
            RewardVo reward=new RewardVo();
            reward.quantity = item.quantity;
            reward.type = item.type;
            reward.typeId = item.typeId;
            result.Add(reward);
        }

        return result;
    }

    public override void Awake(GameObject go)
    {
        // The view is sent to the command before base.Awake and BindWidgets run.
        AppFacade.Instance.SendNotification("COMMAND_MOON_GIRL", this);
        base.Awake(go);

        BindWidgets();
    }

    private void BindWidgets()
    {
        m_txtLeftTime = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_time");
        m_btnBuy = GoHelper.Get<TButton>(transform, "btn_buy");

        for (int i = 0; i < 4; i++)
        {
            m_txtTime[i] = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_day" + (i+1));
        }

        for (int i = 0; i < 3; i++)
        {
            m_txtPrice[i] = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_hks" + (i+1));
        }

    }

    public override void Active()
    {
        base.Active();

        AppFacade.Instance.SendNotification("VIEW_MOON_GIRL_INIT_VIEW");

        PopupHelper.Popup(this, transform.Find("node_content"));
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide() {
        // base.Hide and the pop-window close notice run only after the fade completes.
        PopupHelper.Fade(this, transform.Find("node_content"), () => {
            base.Hide();
            PopWindowMgr.Instance.OnPopWindowClose();
        });
    }
}
