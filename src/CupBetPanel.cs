/*
 * Runs a betting dialog where the player picks a stake on one ranked cup racer and confirms it.
 * Init wires the buttons, input field and slider once and hides the panel. Open must then be
 * called for each bet to load the limits from the cup proxy and show the panel. The +/- buttons,
 * typed input and slider all write betNum, and each route rounds the stake down to a multiple of
 * the minimum stake and echoes it into the input field. Buying opens a confirmation box and hides
 * the panel; the callback receives the stake only if the player confirms.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CupBetPanel : BaseSubPanel
{
    private CupRaceRankInfo info;
    private Button m_btnAdd;
    private Button m_btnSub;
    /// <summary>
    /// Step added or removed by the +/- buttons.
    /// </summary>
    int m_changeValue = 100;
    /// <summary>
    /// Receives the confirmed stake; set by each Open call.
    /// </summary>
    private System.Action<int> callback;
    private InputField betInputField;
    private TextMeshProUGUI betMinTex;
    private TextMeshProUGUI betMaxTex;
    private TextMeshProUGUI currentOddsTex;
    private Slider betSlider;
    private int betMinValue;
    private int betMaxValue;
    /// <summary>
    /// Current stake, shown in the input field and kept inside betMinValue..betMaxValue by the
    /// clamps.
    /// </summary>
    private int betNum;

    public CupBetPanel()
    {

    }

    public void Init(Transform trans)
    {
        ResetWidgetParams(trans);
        var buy_button = GoHelper.Get<Button>(transform, "btn_buy");
        buy_button.onClick.AddListener(OnClickBuy);
        var close_button = GoHelper.Get<Button>(transform, "btn_close");
        close_button.onClick.AddListener(()=>{
            Hide();
        });
        m_btnAdd = GoHelper.Get<Button>(transform, "+");
        m_btnSub = GoHelper.Get<Button>(transform, "-");
        m_btnAdd.onClick.AddListener(delegate {
            MgrHelper.Sound.PlayOnClick();
            // The clamped value goes through the slider, whose change listener rounds it down to a
            // multiple of the minimum. With a minimum of 30, 100 + 100 = 200 ends as 180.
            betNum = betNum+m_changeValue;
            if (betNum > betMaxValue)
            {
                betNum = betMaxValue;
            }
            SetSliderValue(betNum);
            RefreshBetText();
        });
        m_btnSub.onClick.AddListener(delegate {
            MgrHelper.Sound.PlayOnClick();
            betNum = betNum-m_changeValue;
            if (betNum < betMinValue)
            {
                betNum = betMinValue;
            }
            SetSliderValue(betNum);
            RefreshBetText();
        });
        currentOddsTex = GoHelper.Get<TextMeshProUGUI>(transform, "txt_current_odds");
        betInputField = GoHelper.Get<InputField>(transform, "bet_input_field");
        betInputField.onEndEdit.AddListener((string content) =>
        {
            betNum = 0;
            try
            {
                // Rounding happens before clamping, so a typed value above the maximum ends at
                // betMaxValue even when that is not a multiple of the minimum.
                betNum = CalculateWholeBetNum(int.Parse(content)); // 输入后，计算一下用户下入的数量余数
                if (betNum <= betMinValue)
                {
                    betNum = betMinValue;
                }
                else if (betNum >= betMaxValue)
                {
                    betNum = betMaxValue;
                }
                SetSliderValue(betNum);
                RefreshBetText();
            }
            catch
            {
                // An invalid entry falls back to the minimum stake.
                betNum = betMinValue;
                SetSliderValue(betNum);
                RefreshBetText();
            }
        });
        betMinTex = GoHelper.Get<TextMeshProUGUI>(transform, "txt_bet_min");
        betMaxTex = GoHelper.Get<TextMeshProUGUI>(transform, "txt_bet_max");
        betSlider = GoHelper.Get<Slider>(transform, "bet_slider");
        betSlider.onValueChanged.AddListener((float value) =>
        {
            // Only betNum is rounded here; the handle stays where it was dragged.
            betNum = CalculateWholeBetNum((int)value); // 滑动slider后，计算一下用户下入的数量余数
            RefreshBetText();
        });
        Hide();
    }
    private void RefreshBetText()
    {
        betInputField.text = betNum.ToString();
    }

    public void Open(CupRaceRankInfo info, System.Action<int> callback)
    {
        this.info = info;
        this.callback = callback;
        CupProxy cupProxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        betMinValue = cupProxy.GetBetMinValue();
        // Headroom left on this racer. A limit of 1000 with 800 already staked leaves 200, and if
        // that is below the minimum the maximum is raised to the minimum.
        betMaxValue = cupProxy.GetBetMaxValue() - cupProxy.GetCurrentBetValueOnPlayer(info.uid);
        if (betMaxValue < betMinValue)
        {
            betMaxValue = betMinValue;
        }
        betNum = betMinValue;
        betSlider.minValue = betMinValue;
        betSlider.maxValue = betMaxValue;
        betSlider.value = betNum;
        // Lets the field hold as many digits as the maximum, e.g. 4 for 1000.
        betInputField.characterLimit = betMaxValue.ToString().Length;
        Show();
        SetValue();
    }

    private int CalculateWholeBetNum(int value)
    {
        // Integer division drops the remainder, so with a minimum of 50 the value 175 becomes 150.
        return value / betMinValue * betMinValue;
    }

    private void SetValue()
    {
        UIHelper.SetText(betMinTex, betMinValue.ToString());
        UIHelper.SetText(betMaxTex, betMaxValue.ToString());
        UIHelper.SetText(currentOddsTex, I18nCfg.GetI18n("txt_current_odds").Format(string.Format("{0}X", info.odds)));
        RefreshBetText();
    }

    private void SetSliderValue(int value)
    {
        betSlider.value = value;
    }

    void OnClickBuy()
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        CupProxy cupProxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        var cupRaceConfig = servCfgProxy.Cfg.cupRace.GetCupRace(cupProxy.m_typeId);
        MessageBoxCallback boxCb = new MessageBoxCallback();
        boxCb.content = string.Format(I18nCfg.GetI18nWithLang("txt_buy_top1_tips"), string.Format("<color=#ff8921>{0}</color>", betNum),
        string.Format("<color=#44af0a>【{0}】</color>", info.profile.name));
        boxCb.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
        boxCb.leftBtnCb = delegate
        {

        };
        boxCb.rightName = I18nCfg.GetI18nWithLang("txt_sure");
        boxCb.rightBtnCb = delegate
        {
            // Only confirming passes the stake back; cancel does nothing, and the panel is already
            // hidden either way.
            callback(betNum);
        };
        UIMgr.Instance.Show<MessageBoxView>(boxCb);
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Moves the panel to the end of its parent's children so it draws above its siblings.
        transform.SetAsLastSibling();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
