/*
 * Seven-day login reward panel, made of seven day toggles, a reward detail area filled from a
 * template, and a claim button. The constructor registers SevenLoginCommand, and Awake sends that
 * command with this view as its body before binding the widgets. The toggles and the button only
 * send notifications. The mediator answers them by calling InitView, SelectIndex or
 * OnSelectToggle. m_selectDay and m_canGet carry the selected day and whether it can be claimed
 * from SelectIndex to the button handler.
 */
using UnityEngine;
using System;

using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Hall;


public class SevenLoginView : UIView
{
    private Transform m_details;
    private Transform m_detailsTemplate;
    private Button m_getBtn;
    /// <summary>
    /// Slots 0 to 6 hold the toggles for days 1 to 7.
    /// </summary>
    private Toggle[] m_days = new Toggle[7];
    /// <summary>
    /// A 1-based day number, sent as the body of the claim request.
    /// </summary>
    private int m_selectDay;
    private bool m_canGet;

    public SevenLoginView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        this.UIName = "UI_SignReward";
        this.UIPath = PathUtil.GetUIPath(UIName);

        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_SEVEN_LOGIN, typeof(SevenLoginCommand));
    }

    public override void Awake(GameObject go)
    {
        // The command gets this view as its body before base.Awake and BindWidgets run.
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_SEVEN_LOGIN, this);

        base.Awake(go);

        this.BindWidgets();
    }

    private void BindWidgets()
    {
        for (int i = 1; i <= 7; i++)
        {
            Toggle item = GoHelper.Get<Toggle>(this.transform, string.Format("item_reward_days_{0}", i), false);
            // Old listeners are removed so that binding again does not stack a second handler on
            // each toggle.
            item.onValueChanged.RemoveAllListeners();
            m_days[i - 1] = item;

            SevenLoginItemView comp = item.transform.GetComponent<SevenLoginItemView>();
            if (comp== null)
            {
                comp = GoHelper.Add<SevenLoginItemView>(item.transform);
            }
            comp.InitWidget();
        }

        // Each handler acts only when its toggle turns on, so switching from one day to another
        // sends a single INDEX notification, for the day that was turned on.
        m_days[0].onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INDEX, enSevenLoginDay.One);
            }
        });
        m_days[1].onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INDEX, enSevenLoginDay.Two);
            }
        });
        m_days[2].onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INDEX, enSevenLoginDay.Threee);
            }
        });
        m_days[3].onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INDEX, enSevenLoginDay.Four);
            }
        });
        m_days[4].onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INDEX, enSevenLoginDay.Five);
            }
        });
        m_days[5].onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INDEX, enSevenLoginDay.Six);
            }
        });
        m_days[6].onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INDEX, enSevenLoginDay.Senven);
            }
        });
        m_details = GoHelper.Get<Transform>(transform,"pan_reward_icon",false);

        m_detailsTemplate = GoHelper.Get<Transform>(this.m_details,"item_icon",false);
        // The template is moved out of m_details and hidden, so GoHelper.ClearChild(m_details) in
        // SelectIndex does not remove it and it never shows as a reward.
        m_detailsTemplate.SetParent(varBridge.ViewTemplateRoot);
        m_detailsTemplate.gameObject.SetActive(false);

        


        m_getBtn = GoHelper.Get<Button>(transform,"btn_buy",false);
        m_getBtn.onClick.RemoveAllListeners();
        m_getBtn.onClick.AddListener(delegate ()
        {
            // m_canGet only decides whether the click sound plays here; the claim notification is
            // sent with m_selectDay in both cases.
            if (!m_canGet)
            {
                MgrHelper.Sound.PlayOnClick();
            }
            AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_GET_REWARD_REQ, this.m_selectDay);
        });
    }

	public override void Active ()
	{
        base.Active();

        PopupHelper.Popup(this, this.transform.Find("node_content"), true);

        // This first INIT_VIEW draws from whatever data the proxy already holds. SendInfo then
        // fetches fresh state, and its callback sends INIT_VIEW again to redraw.
        AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INIT_VIEW);

        SevenLoginProxy proxy = AppFacade.Instance.RetrieveProxy(SevenLoginProxy.NAME) as SevenLoginProxy;
		proxy.SendInfo();
	}

	public override void Refresh ()
	{
        base.Refresh();
	}

    public override void Hide()
    {
        // The base hide runs only after the fade finishes, inside the callback.
        PopupHelper.Fade(this, this.transform.Find("node_content"), () => {
            base.Hide();
        });
    }

	/// <summary>
	/// 初始化界面数据
	/// </summary>
	/// <param name="cfg">Cfg.</param>
	/// <param name="data">Data.</param>
	public void InitView(SevenDayRewardCfg cfg,SevenLoginInfoResult data)
	{
        for (int i = 0; i < m_days.Length; i++)
        {
            Transform item = m_days[i].transform;

            string keyDay = "day_" + (i + 1);
            SevenDayRewardCfgVo vo = cfg.list[keyDay];

            SevenLoginItemView comp = item.GetComponent<SevenLoginItemView>();
            if (comp == null)
            {
                comp = GoHelper.Add<SevenLoginItemView>(item);
            }

            comp.InitView(i + 1, vo, data);
        }
        
        // The default day is the number of claimed days plus one, capped at 7. For example, an
        // empty list gives day 1, 3 claimed days give day 4, and 7 claimed days give 8, which
        // becomes 7.
        int nowDay = data.rewardedDays.Count > 0 ? data.rewardedDays.Count + 1 : 1;
        if (nowDay >= 8)
        {
            nowDay = 7;
        }

        // Setting isOn fires the toggle listener only if the value changes. The explicit
        // notification after it still refreshes the details when the toggle was already on.
        m_days[nowDay - 1].isOn = true;
        AppFacade.Instance.SendNotification(NotiConst.VIEW_SEVEN_LOGIN_INDEX, ((enSevenLoginDay)(1 + (nowDay - 1))));

        m_selectDay = nowDay;
	}

    public void SelectIndex(int index,SevenDayRewardCfgVo vo, SevenLoginInfoResult data)
    {
        // Reward nodes from the previously selected day are removed before new ones are built.
        GoHelper.ClearChild(m_details);
        // The click sound plays only when the selection actually changes to a different day.
        if (m_selectDay != index)
        {
            MgrHelper.Sound.PlayOnClick();
        }

        m_selectDay = index;

        Image image = this.m_getBtn.GetComponent<Image>();
        TextMeshProUGUI btnTxt = GoHelper.Find<TextMeshProUGUI>(this.m_getBtn.transform, "txt_buy");

        // A claimed day shows the login_3 text with a gray button, and an unclaimed day shows the
        // login_2 text with the normal material; the check below may still override either one.
        if (data.rewardedDays.Contains(index))
        {
            UIHelper.SetText(btnTxt, I18nCfg.GetI18n("txt_seven_day_login_3"));
            image.material = PathUtil.GetGrayMaterial();
            m_canGet = false;
        }
        else
        {
            UIHelper.SetText(btnTxt, I18nCfg.GetI18n("txt_seven_day_login_2"));
            image.material = null;
            m_canGet = true;
        }


        // A day beyond loginDay is locked: the button turns gray and shows the login_1 text
        // formatted with the day. For example, with loginDay 3, day 5 cannot be claimed.
        if (index > data.loginDay)
        {
            image.material = PathUtil.GetGrayMaterial();
            UIHelper.SetText(btnTxt, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_seven_day_login_1"), index));

            m_canGet = false;
        }



        foreach (RewardCfgVo reward in vo.reward)
        {
            // Each reward gets a clone of the hidden template. The clone is activated, placed
            // under m_details and has its scale reset to one.
            Transform node = GameObject.Instantiate(m_detailsTemplate);
            node.gameObject.SetActive(true);

            node.SetParent(this.m_details);
            node.localScale = Vector3.one;

            ItemGeneralVo itemGeneralVo = ItemUtil.GetItemGeneralVo(reward);
            Image icon = GoHelper.Get<Image>(node, "img_reward_icon_2",false);
            if (icon != null)
            {
                icon.sprite = itemGeneralVo.GetIconSprite();
            }

            TextMeshProUGUI numTxt = GoHelper.Get<TextMeshProUGUI>(node, "txt_icon_num",false);
            if (numTxt != null)
            {
                UIHelper.SetText(numTxt, string.Format("{0}", reward.quantity));
            }


            TButton btn = node.GetComponent<TButton>();
            btn.onClick.RemoveAllListeners();
            // The foreach variable is fresh on each pass, so every node opens the details for its
            // own reward.
            btn.onClick.AddListener(delegate () {
                DetailViewUtil.Open(reward);
            });
        }
    }

    /// <summary>
    /// 选中七天签到
    /// </summary>
    /// <param name="index"></param>
    /// <param name="vo"></param>
    /// <param name="data"></param>
    public void OnSelectToggle(int index, SevenDayRewardCfgVo vo, SevenLoginInfoResult data)
    {
        // Setting isOn can itself send an INDEX notification through the listener, and SelectIndex
        // is also called directly so the details refresh in every case.
        m_days[index - 1].isOn = true;
        this.SelectIndex(index, vo, data);
    }


    /// <summary>
    /// 设置领取按钮的状态
    /// </summary>
    /// <param name="isActive"></param>
    public void SetBtnState(bool isActive)
    {
        // Only the material and text change here; m_canGet is left as SelectIndex set it.
        Image image = this.m_getBtn.GetComponent<Image>();
        image.material = !isActive ? PathUtil.GetGrayMaterial() : null;

        TextMeshProUGUI btnTxt = GoHelper.Find<TextMeshProUGUI>(this.m_getBtn.transform, "txt_buy");
        string btnTxtStr = !isActive ? I18nCfg.GetI18nWithLang("txt_seven_day_login_3") : I18nCfg.GetI18nWithLang("txt_seven_day_login_2");

        UIHelper.SetText(btnTxt, btnTxtStr);
    }
   
}
