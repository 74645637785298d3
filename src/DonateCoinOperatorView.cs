/*
 * Lets the player choose how many coins to donate, from a floor of m_minValue up to their coin
 * balance, and sends the chosen amount as a donate request. The slider, the +/- buttons and the
 * input field all write the same selection through SetSelectNum. SetSliderValue moves the slider
 * without firing its listener, which keeps the three controls in step. Constructing the view
 * registers the command that Awake triggers to attach a DonateCoinOperatorMediator. Active then
 * reloads the balance from UserProxy and resets the selection to the floor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hall;

public class DonateCoinOperatorView : UIView
{
    private Text m_curCoin;
    private TMPro.TextMeshProUGUI m_totalPrice;
    private TMPro.TextMeshProUGUI m_maxNum;
    private TMPro.TextMeshProUGUI m_curNum;
    private Slider m_slider;
    private Button m_btnAdd;
    private Button m_btnSub;
    private InputField m_inputField;
    private Transform m_inputFieldFolder;
    private Button m_btnDonate;

    /// <summary>
    /// Smallest allowed donation; a balance below it disables the donate button in
    /// DonateEnableCheck.
    /// </summary>
    private const int m_minValue = 1000;
    /// <summary>
    /// The slider runs over whole numbers 0..sliderMaxValue, and its listener maps that range
    /// linearly onto the coin range m_minValue..userCoinTotal.
    /// </summary>
    private const int sliderMaxValue = 100000;
    /// <summary>
    /// Step added or removed by each press of the + and - buttons.
    /// </summary>
    private const int m_changeValue = 100;
    private int m_numMax;
    private int m_numCur;
    private int m_selectNum;
    /// <summary>
    /// Balance copied from UserProxy in Active; every clamp below uses it as the upper bound of a
    /// selection.
    /// </summary>
    private int userCoinTotal;

    public DonateCoinOperatorView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Donate";
        UIPath = PathUtil.GetUIPath(UIName);
        // This must be registered before Awake sends the notification, or no mediator would be
        // created for the view.
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_DONATE_COIN_OPERATOR, typeof(DonateCoinOperatorViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        SendNotification(NotiConst.COMMAND_DONATE_COIN_OPERATOR, this);

        m_curCoin = GoHelper.Get<Text>(transform, "txt_coin_num");
        m_curNum = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_now");
        m_maxNum = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_max");
        m_slider = GoHelper.Get<Slider>(transform, "sli_num");
        m_btnAdd = GoHelper.Get<Button>(transform, "+");
        m_btnSub = GoHelper.Get<Button>(transform, "-");
        m_inputField = GoHelper.Get<InputField>(transform, "input_field_coin");
        m_inputFieldFolder = GoHelper.Get<Transform>(m_inputField, "input_field_folder");
        m_inputFieldFolder.gameObject.SetActive(false);

        m_btnAdd.onClick.AddListener(delegate { 
            MgrHelper.Sound.PlayOnClick();

            // Example: with a selection of 4950 and a balance of 5000, 5050 is capped to 5000,
            // which maps to slider rate 1.
            int newNum = m_selectNum + m_changeValue;
            if (newNum > userCoinTotal)
            {
                newNum = userCoinTotal;
            }

            int num = GetDonateValue(newNum);
            var rate = GetSliderRate(num);
            SetSliderValue(rate);
            SetSelectNum(num);
        });

        m_btnSub.onClick.AddListener(delegate { 
            MgrHelper.Sound.PlayOnClick();

            // A result below the floor snaps back to m_minValue, then follows the same
            // clamp-and-sync path as the + button.
            int newNum = m_selectNum - m_changeValue;
            if (newNum < m_minValue)
            {
                newNum = m_minValue;
            }

            var num = GetDonateValue(newNum);
            var rate = GetSliderRate(num);
            SetSliderValue(rate);
            SetSelectNum(num);
        });

        m_btnDonate = GoHelper.Get<Button>(transform, "btn_donation");
        m_btnDonate.onClick.AddListener(delegate
        {
            MgrHelper.Sound.PlayOnClick();

            // Covers the case where m_selectNum is 0, as SetCoinInfo and the input handler leave
            // it before a valid amount is chosen.
            if (m_selectNum < m_minValue)
            {
                return;
            }

            // The button stays disabled after the request; only Active or DonateEnableCheck enable
            // it again.
            m_btnDonate.interactable = false;
            SendNotification(NotiConst.DONATE_COIN_DONATE_REQ, m_selectNum);

            
            if (UICloseBtn != null)
            {
                UICloseBtn.interactable = false;
            }

            if (UIMaskBtn != null)
            {
                UIMaskBtn.interactable = false;
            }


            // The close and mask buttons are blocked for 5 seconds and then re-enabled, whatever
            // the request's outcome.
            DG.Tweening.Sequence seq = DOTween.Sequence();
            seq.AppendInterval(5.0f);
            seq.OnComplete(()=> {

                if (UICloseBtn != null)
                {
                    UICloseBtn.interactable = true;
                }

                if (UIMaskBtn != null)
                {
                    UIMaskBtn.interactable = true;
                }

            });
        });

        if (m_inputField != null)
        {
            m_inputField.onEndEdit.AddListener((string content) => {
                // Cleared first so no earlier amount survives; every branch below sets it again.
                m_selectNum = 0;
                int num = 0;
                try
                {
                    num = int.Parse(content);
                    // An amount at or below the floor, or a balance that can't exceed it, selects
                    // m_minValue with the slider at its start.
                    if(num <= m_minValue || userCoinTotal <= m_minValue)
                    {
                        SetSliderValue(0);
                        SetSelectNum(m_minValue);
                        return;
                    }

                    if (num >= userCoinTotal)
                    {
                        SetSliderValue(1);
                        SetSelectNum(userCoinTotal);
                        return;
                    }
                    // Example: with a balance of 5000 and 3000 typed, rate =
                    // (3000-1000)/(5000-1000) = 0.5, so the slider goes to 50000.
                    int donateValue = GetDonateValue(num);
                    var rate = GetSliderRate(donateValue);
                    SetSliderValue(rate);
                    SetSelectNum(donateValue);

                }catch
                {
                    // Non-numeric text, or a number beyond int range, makes int.Parse throw, and
                    // the selection falls back to the minimum.
                    SetSliderValue(0);
                    SetSelectNum(m_minValue);
                }
            });
        }
    }

    public override void Active()
    {
        base.Active();

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // The clamps and slider mapping read this value until the next Active.
        userCoinTotal = userProxy.UserInfo.coin;

        m_btnDonate.interactable = true;

        if (UICloseBtn != null)
        {
            UICloseBtn.interactable = true;
        }

        if (UIMaskBtn != null)
        {
            UIMaskBtn.interactable = false;
        }

        // Sent before the selection reset below.
        SendNotification(NotiConst.DONATE_COIN_OPERATOR_VIEW_SET_DATA);

        PopupHelper.Popup(this, transform.Find("pan_content"));

        // The selection starts at the floor each time the view opens.
        SetSelectNum(m_minValue);
        DonateEnableCheck();
    }

    /// <summary>
    /// Donating is enabled only when the balance is at least m_minValue.
    /// </summary>
    void DonateEnableCheck()
    {
        if(userCoinTotal < m_minValue)
        {
            m_btnDonate.interactable = false;
        }
        else
        {
            m_btnDonate.interactable = true;
        }
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {

        // base.Hide runs in the fade's callback, so the view is hidden only after the animation
        // ends.
        PopupHelper.Fade(this, transform.Find("pan_content"), delegate
        {
            base.Hide();
        });
    }

    /// <summary>
    /// Shows curCoin as the maximum, never below m_minValue, and resets the slider to a
    /// 0..sliderMaxValue whole-number range. Removing the listeners before adding one keeps exactly
    /// one value listener, however often this runs.
    /// </summary>
    public void SetCoinInfo(int curCoin)
    {
        DonateEnableCheck();

        m_numMax = curCoin;
        if(curCoin < m_minValue)
        {
            m_numMax = m_minValue;
        }

        UIHelper.SetText(m_maxNum, m_numMax.ToString());
        UIHelper.SetText(m_curNum, m_minValue.ToString());

        // The selection is cleared without updating the input text, so the donate button does
        // nothing until a new amount is chosen.
        m_selectNum = 0;

        //进度条
        m_slider.value = 0;
        m_slider.minValue = 0;
        m_slider.maxValue = sliderMaxValue;
        m_slider.wholeNumbers = true;

        RemoveSliderValueListener();
        AddSliderValueListener();
    }

    void RemoveSliderValueListener()
    {
        m_slider.onValueChanged.RemoveAllListeners();
    }

    void AddSliderValueListener()
    {
        m_slider.onValueChanged.AddListener((float value) => {

            // Example: a value of 50000 with a balance of 5000 gives rate 0.5, so coin = 1000 +
            // (int)(0.5*4000) = 3000; the result is then clamped to [m_minValue, userCoinTotal].
            double rate = value / sliderMaxValue;

            var coin = m_minValue + (int)(rate * (userCoinTotal - m_minValue));
            if (coin < m_minValue)
            {
                coin = m_minValue;
            }else if (coin > userCoinTotal)
            {
                coin = userCoinTotal;
            }
            SetSelectNum(coin);
        });
    }

    void SetSelectNum(int num)
    {
        m_selectNum = num;
        m_inputField.text = m_selectNum.ToString();
    }

    public void SetPlayerCoin(int coin)
    {
        if(m_curCoin != null)
        {
            UIHelper.SetText(m_curCoin, coin.ToString());
        }
    }

    void SetSliderValue(float rate)
    {
        // Setting Slider.value fires onValueChanged. Detaching first stops the listener from
        // recomputing m_selectNum from the rounded slider position and overwriting the exact
        // amount.
        RemoveSliderValueListener();

        m_slider.value = m_slider.maxValue * rate;

        AddSliderValueListener();
    }

    /// <summary>
    /// Converts a coin amount to a 0..1 slider position, measured over the range above m_minValue.
    /// It returns 0 when the balance equals the floor, which avoids a zero divisor. Results above 1
    /// are capped, and callers pass values already clamped by GetDonateValue.
    /// </summary>
    float GetSliderRate(long selectCoinNum)
    {
        if(userCoinTotal == m_minValue)
        {
            return 0;
        }

        var rate = (float)(selectCoinNum - m_minValue) / (float)(userCoinTotal - m_minValue);
        if(rate > 1)
        {
            return 1;
        }

        return rate;
    }


    /// <summary>
    /// Clamps to [m_minValue, userCoinTotal]. The floor is checked first, so when the balance is
    /// under the floor, small inputs yield m_minValue.
    /// </summary>
    int GetDonateValue(int preDonateValue)
    {
        if(preDonateValue < m_minValue)
        {
            return m_minValue;
        }

        if (preDonateValue > userCoinTotal)
        {
            return userCoinTotal;
        }

        return preDonateValue;
    }


}
