/*
 * Month sign-in panel: a calendar grid, today's reward, a sign button and a consecutive-day
 * progress bar with milestone reward buttons. Initwidget must run before the other methods because
 * it looks up every widget they use. InitMonth, SignState and ProgressBar read SignInInfo, and
 * InitRewardData and OnShowRewardPreview read SignInCfg, so those must be set first.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

public class SignInView : BaseRootPanel
{


    // 签到按钮
    private TButton m_signBtn;
    private Transform m_alreadySignFlag;


    // 今日签到的各种信息
    private TextMeshProUGUI m_rewardNum;
    private TextMeshProUGUI m_rewardName;
    private Image m_rewardIcon;


    // 日历
    private Transform m_list;
    private Transform m_item;

    	//里程碑进度条
    private Image m_consecutiveBar;
    private TextMeshProUGUI m_consecutiveDay;
    
    /// <summary>
    /// The img_already badge inside each milestone button, shown once that milestone is reached.
    /// </summary>
    private Transform m_completeDay5;
    private Transform m_completeDay10;
    private Transform m_completeDay15;
    private Transform m_completeDay30;
    
    private TButton m_award5dayBtn;
    private TButton m_award10dayBtn;
    private TButton m_award15dayBtn;
    private TButton m_award30dayBtn;

    	public SignInInfoResult SignInInfo
    {
        get;
        set;
    }
    public SignInServCfg SignInCfg
    {
        get;
        set;
    }

    public void Initwidget()
    {
        m_rewardNum = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_reward_num");
        m_rewardName = GoHelper.Get<TextMeshProUGUI>(this.transform, "reward_name");
        m_rewardIcon = GoHelper.Get<Image>(this.transform, "img_icon");

        m_list = GoHelper.Get<Transform>(this.transform, "content_check");
        m_item = GoHelper.Get<Transform>(this.transform, "tog_day");
        // The day template is parked under the template root and hidden, so it never shows as a
        // calendar cell and can be cloned per day.
        m_item.SetParent(this.varBridge.ViewTemplateRoot);
        m_item.gameObject.SetActive(false);

        this.m_signBtn = GoHelper.Get<TButton>(this.transform, "btn_sign");
        m_signBtn.onClick.RemoveAllListeners();
        m_signBtn.interactable = true;
        m_signBtn.onClick.AddListener(delegate ()
        {
            // Disabling the button blocks repeat requests while one is pending; SignState turns it
            // back on only while today is still unsigned.
            m_signBtn.interactable = false;
            AppFacade.Instance.SendNotification("VIEW_SEND_MONTH_SIGN_REQ");
        });

        m_alreadySignFlag = GoHelper.Get<Transform>(this.transform, "img_sign_already");
        m_alreadySignFlag.gameObject.SetActive(false);

        m_consecutiveDay = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_sign_days");
        m_consecutiveBar = GoHelper.Get<Image>(this.transform, "img_load");


        m_award5dayBtn = GoHelper.Get<TButton>(this.transform, "reward_day_5");
        m_award10dayBtn = GoHelper.Get<TButton>(this.transform, "reward_day_10");
        m_award15dayBtn = GoHelper.Get<TButton>(this.transform, "reward_day_15");
        m_award30dayBtn = GoHelper.Get<TButton>(this.transform, "reward_day_30");


        // The same nodes are looked up again as Transforms to reach each button's img_already
        // badge.
        Transform award5dayBtn = GoHelper.Get<Transform>(this.transform, "reward_day_5");
        Transform award10dayBtn = GoHelper.Get<Transform>(this.transform, "reward_day_10");
        Transform award15dayBtn = GoHelper.Get<Transform>(this.transform, "reward_day_15");
        Transform award30dayBtn = GoHelper.Get<Transform>(this.transform, "reward_day_30");


        this.m_completeDay5 = GoHelper.Get<Transform>(award5dayBtn, "img_already");
        this.m_completeDay10 = GoHelper.Get<Transform>(award10dayBtn, "img_already");
        this.m_completeDay15 = GoHelper.Get<Transform>(award15dayBtn, "img_already");
        this.m_completeDay30 = GoHelper.Get<Transform>(award30dayBtn, "img_already");

        m_completeDay15.gameObject.SetActive(false);
        m_completeDay10.gameObject.SetActive(false);
        m_completeDay5.gameObject.SetActive(false);
        m_completeDay30.gameObject.SetActive(false);
    }


    /// <summary>
    /// DateTime throws if SignInInfo.month is outside 1 to 12. DayOfWeek counts Sunday as 0, so the
    /// number of padding cells equals the weekday of the 1st, e.g. a month starting on Wednesday
    /// gets 3. The day count is the 1st of next month minus one day, e.g. 30 for a 30-day month.
    /// signedDays must not be null.
    /// </summary>
    public void InitMonth()
    {
        // 找到当前那几号在周几
        // 需要先添加几个item填充第一个星期
        // 然后
        // 根据时间添加当月几号的item 

        // 将内容清空
        GoHelper.ClearChild(this.m_list);

        // 当前月份1号
        DateTime date = new DateTime(SignInInfo.year, SignInInfo.month, 1);
        // 当月1号是周几
        int currentFirstDayOfWeek = (int)date.DayOfWeek;
        // 当月总共多少天
        int dayCount = date.AddMonths(1).AddDays(-1).Day;

        // 开始添加多余item
        for (int i = 0; i < currentFirstDayOfWeek; i++)
        {
            //创建预设
            Transform itemGo = GameObject.Instantiate(m_item) as Transform;
            //设置父物体
            itemGo.SetParent(this.m_list);
            //重置RectTransform的值
            itemGo.transform.localScale = Vector3.one;
            //启用物体
            itemGo.gameObject.SetActive(true);

            // Padding cells are all named item_0, with every background, number and marker hidden,
            // leaving empty slots.
            itemGo.name = "item_0";
            // 把该完成的做完
            GoHelper.GetGo(itemGo, "img_bg_day_1").SetActive(false);
            GoHelper.GetGo(itemGo, "img_bg_day_2").SetActive(false);
            GoHelper.GetGo(itemGo, "txt_days_1").SetActive(false);
            GoHelper.GetGo(itemGo, "img_already").SetActive(false);
            GoHelper.GetGo(itemGo, "img_already_not").SetActive(false);
        }

        // 开始添加这个月的每一天
        for (int i = 1; i <= dayCount; i++)
        {
            //创建预设
            Transform itemGo = GameObject.Instantiate(m_item) as Transform;
            //设置父物体
            itemGo.SetParent(this.m_list);
            //重置RectTransform的值
            itemGo.transform.localScale = Vector3.one;
            //启用物体

            itemGo.gameObject.SetActive(true);

            itemGo.name = "item_" + i;
            TextMeshProUGUI txt_days = GoHelper.Get<TextMeshProUGUI>(itemGo, "txt_days_1");
            GameObject img_day_bg_normal = GoHelper.GetGo(itemGo, "img_bg_day_1");
            GameObject img_day_bg_today = GoHelper.GetGo(itemGo, "img_bg_day_2");
            GameObject img_already = GoHelper.GetGo(itemGo, "img_already");
            GameObject img_already_not = GoHelper.GetGo(itemGo, "img_already_not");


            // 设置当前数值
            UIHelper.SetText(txt_days, i.ToString());
            txt_days.gameObject.SetActive(true);

            // Default look is the normal background with the not-signed marker; the checks below
            // override it.
            img_day_bg_normal.SetActive(true);
            img_day_bg_today.SetActive(false);
            img_already.SetActive(false);
            img_already_not.SetActive(true);

            // A day found in signedDays gets the signed marker; duplicates change nothing because
            // the scan stops at the first match.
            foreach (var item in SignInInfo.signedDays)
            {
                if (i == item)
                {
                    img_already.SetActive(true);
                    img_already_not.SetActive(false);
                    break;
                }
            }

            // Days after today lose the not-signed marker, so they show only their number unless
            // listed as signed.
            if (i > SignInInfo.day)
            {
                img_already_not.SetActive(false);
            }


            // 如果还没签过到
            if (!SignInInfo.signed)
            {
                // While today is unsigned, its cell gains the highlight background and no marker;
                // once signed, today gets no highlight.
                if (i == SignInInfo.day)
                {
                    img_day_bg_today.gameObject.SetActive(true);
                    img_already_not.SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// The else branch also restores interactable, undoing the click handler's disable.
    /// </summary>
    public void SignState()
    {
        if (SignInInfo.signed)
        {
            //已经签到过
            m_alreadySignFlag.gameObject.SetActive(true);
            m_signBtn.gameObject.SetActive(false);
        }
        else
        {
            m_alreadySignFlag.gameObject.SetActive(false);
            m_signBtn.gameObject.SetActive(true);
			m_signBtn.interactable=true;
        }
    }

    /// <summary>
    /// Uses the first day_reward entry, raised by signInCoin read as parts per ten thousand and
    /// rounded up: 100 with 1500 gives 100 + ceil(15) = 115, and 101 gives 101 + ceil(15.15) = 117.
    /// day_reward needs at least one entry.
    /// </summary>
    public void InitRewardData()
    {

        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        TalentEffect talentEffect = roleProxy.GetTalentEffect();


        ItemGeneralVo itemGeneralVo = ItemUtil.GetItemGeneralVo(SignInCfg.day_reward[0]);
        double quantity = SignInCfg.day_reward[0].quantity;
        quantity += System.Math.Ceiling(quantity * (talentEffect.signInCoin/10000f)); 
        // 设置当前数值
        UIHelper.SetText(m_rewardNum, string.Format("{0} ", quantity.ToString()));

        m_rewardIcon.sprite = itemGeneralVo.GetIconSprite();

    }


    private void HideAllCompleteDayState()
    {
        m_completeDay5.gameObject.SetActive(false);
        m_completeDay10.gameObject.SetActive(false);
        m_completeDay15.gameObject.SetActive(false);
        m_completeDay30.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the bar by band. From 5 to 9 days it is 0.23 plus 0.0472 per day past 5 (7 gives
    /// 0.3244). From 10 to 14 it is 0.466 plus 0.0482 per day past 10 (12 gives 0.5624). From 15 up
    /// to maxDay - 1 it is 0.707 plus about 0.01953 per day past 15 (20 gives about 0.8047). At
    /// maxDay or more the bar is full. Each band also shows the badges of the milestones already
    /// passed.
    /// </summary>
    public void ProgressBar()
    {
        HideAllCompleteDayState();

        //连续签到了多少天
        UIHelper.SetText(m_consecutiveDay, SignInInfo.signedConsecutiveDay.ToString());
        Debug.Log("signedConsecutiveDay = " + SignInInfo.signedConsecutiveDay);

        if (SignInInfo.signedConsecutiveDay >= 5 && SignInInfo.signedConsecutiveDay < 10)
        {
            float value = (0.23f + 0.0472f * (SignInInfo.signedConsecutiveDay - 5));
            Debug.LogFormat("value ：{0}: offset : {1} ", value, 0.0559999989f * (SignInInfo.signedConsecutiveDay - 5));
            m_consecutiveBar.fillAmount = value;
            m_completeDay5.gameObject.SetActive(true);
        }
        else if (SignInInfo.signedConsecutiveDay >= 10 && SignInInfo.signedConsecutiveDay < 15)
        {
            float value = (0.466f + 0.0482f * (SignInInfo.signedConsecutiveDay - 10));

            m_consecutiveBar.fillAmount = value;

            m_completeDay5.gameObject.SetActive(true);
            m_completeDay10.gameObject.SetActive(true);
        }
        else if (SignInInfo.signedConsecutiveDay >= 15 && SignInInfo.signedConsecutiveDay < SignInInfo.maxDay)
        {
            float value = ( 0.707f + 0.0195333324f * (SignInInfo.signedConsecutiveDay - 15));
            m_consecutiveBar.fillAmount = value;

            m_completeDay5.gameObject.SetActive(true);
            m_completeDay10.gameObject.SetActive(true);
            m_completeDay15.gameObject.SetActive(true);
        }
        else if (SignInInfo.signedConsecutiveDay >= SignInInfo.maxDay)
        {
            m_consecutiveBar.fillAmount = 1f;
            m_completeDay5.gameObject.SetActive(true);
            m_completeDay10.gameObject.SetActive(true);
            m_completeDay15.gameObject.SetActive(true);
            m_completeDay30.gameObject.SetActive(true);
        }
        else
        {
            // Reached only for counts below 5, so the extra 0.02 always applies: 0 days gives 0.02
            // and 3 days gives 0.158.
            float value = (0.046f * SignInInfo.signedConsecutiveDay);
            value = SignInInfo.signedConsecutiveDay <= 5? (value + 0.020f) : value ; 
            m_consecutiveBar.fillAmount = value;
        }
    }

    /// <summary>
    /// Opens SignInPreview with the reward list of the first consecutive_reward entry whose day
    /// matches; the preview converts that list to RewardVo. No match or a null list opens nothing.
    /// </summary>
    private void OnShowRewardPreview(int day)
    {
        List<RewardCfgVo> reward = null;
        foreach (var item in SignInCfg.consecutive_reward)
        {

            SignInCfgVo sign = item.Value;

            if (sign.day == day)
            {
                reward = sign.reward;

                break;
            }
        }

        if (reward == null)
        {
            return;
        }

        UIMgr.Instance.Show<SignInPreview>(reward);
    }

    /// <summary>
    /// Each button's listeners are cleared before binding, so repeated calls leave one handler per
    /// button, each passing a fixed day value to OnShowRewardPreview.
    /// </summary>
    public void ProgressReward()
    {
        this.m_award5dayBtn.onClick.RemoveAllListeners();

        this.m_award5dayBtn.onClick.AddListener(delegate ()
        {
            OnShowRewardPreview(5);
        });

        this.m_award10dayBtn.onClick.RemoveAllListeners();

        this.m_award10dayBtn.onClick.AddListener(delegate ()
        {
            OnShowRewardPreview(10);
        });

        this.m_award15dayBtn.onClick.RemoveAllListeners();

        this.m_award15dayBtn.onClick.AddListener(delegate ()
        {
            OnShowRewardPreview(15);
        });

        this.m_award30dayBtn.onClick.RemoveAllListeners();

        this.m_award30dayBtn.onClick.AddListener(delegate ()
        {
            OnShowRewardPreview(0);
        });
    }
}
