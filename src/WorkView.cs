/*
 * Drives a work screen with three sections, one per WorkType, using WorkProxy for each job's state
 * and ServCfgProxy for its config. ShowInfo resets a section and hands it to SetPanEvent, which
 * fills the company node (company level above zero) or the note node. While the job has time left,
 * ShowWorkInfo swaps in the working node instead. Buttons send WorkProxy requests to start work,
 * collect pay, collect company profit or upgrade, with upgrades gated by a confirm box and skill
 * and coin checks. ShowWorkInfo starts a looping DOTween sequence whose UpdateTime redraws and
 * re-requests data until Hide kills it. Awake must run before ShowInfo, because BindWidgets fills
 * m_nodePan and the label styles.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WorkView : UIView
{

    /// <summary>
    /// Cleared by the first Active call, so the two update notifications sent there go out once per
    /// view instance.
    /// </summary>
    private bool m_isFirstOpen = true; // 第一次打开
    /// <summary>
    /// Both arrays get three empty slots, filled later by BindWidgets (m_nodePan) and
    /// BindWorkBoxWidgets (m_tog). The command registered here is the one Awake notifies with this
    /// view.
    /// </summary>
    public WorkView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Work";
        UIPath = PathUtil.GetUIPath(UIName);
        m_tog = new Toggle[3];
        m_nodePan = new Transform[3];
        AppFacade.Instance.RegisterCommand("COMMAND_WORK", typeof(WorkViewCommand));
    }

    /// <summary>
    /// Redraws each section in turn. Every ShowInfo call clears listeners before adding them, so
    /// calling this repeatedly never stacks click handlers.
    /// </summary>
    public void ShowAllWorkInfo()
    {
        ShowInfo(WorkType.Dealer);
        ShowInfo(WorkType.Stock);
        ShowInfo(WorkType.Mine);
    }

    /// <summary>
    /// Resets one section: hides the company tip area and event node, sets the portrait and event
    /// texts, rewires buttons, then lets SetPanEvent show the right main panel.
    /// </summary>
    public void ShowInfo(WorkType type)
    {
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;

        // The slot is the enum value minus one, so a type whose value is 1 uses m_nodePan[0],
        // which BindWidgets fills with node_dealer.
        int index = (int)type - 1;
        WorkInfo info = proxy.GetWorkInfo(type);

        bool isWork = (info.coolieInfo != null);
        // A company level above zero makes the company node, not the note node, the section's main
        // panel at the end of this method.
        bool levelUp = (info.company.level > 0);

        Transform trans = m_nodePan[index];
        Image imgPattern = GoHelper.Get<Image>(trans, "img_pattern");
        Image imgBgWorking = GoHelper.Find<Image>(trans, "img_bg_2/img_bg_working");
        TextMeshProUGUI txtTips1 = GoHelper.Find<TextMeshProUGUI>(trans, "img_bg_2/txt_tips_1");
        TextMeshProUGUI txtEventTips = GoHelper.Find<TextMeshProUGUI>(trans, "img_bg_2/txt_event");
        TButton tbtnCheck = GoHelper.Find<TButton>(trans, "img_bg_2/btn_checkout");
        TButton tbtnEvent = GoHelper.Find<TButton>(trans, "img_bg_2/btn_event_work");
        Transform nodeWorkInfo = GoHelper.Find<Transform>(trans, "node_note");
        Transform nodeEvent = GoHelper.Find<Transform>(trans, "img_bg_2/node_event");
        Transform nodeWork = GoHelper.Find<Transform>(trans, "node_working");
        Transform nodeCompany = GoHelper.Find<Transform>(trans, "node_company");
        
        var newTjBtn = nodeCompany.Find("node_company_lv/tip_btn").GetComponent<TButton>();
        var levelTipArea = nodeCompany.Find("top_layer/company_level_tip_area");
        // The tip area is hidden on every refresh and opened only by the tip button below.
        levelTipArea.gameObject.SetActive(false);
        newTjBtn.onClick.RemoveAllListeners();
        newTjBtn.onClick.AddListener(() =>
        {
            levelTipArea.gameObject.SetActive(true);
        });
        // The helper is added only the first time this area is met, and is handed the area's own
        // GameObject.
        TouchAreaHelper touchAreaHelper = levelTipArea.gameObject.GetComponent<TouchAreaHelper>();
        if (touchAreaHelper == null)
        {
            touchAreaHelper = levelTipArea.gameObject.AddComponent<TouchAreaHelper>();
            touchAreaHelper.SetValue(levelTipArea.gameObject);
        }
        
        nodeEvent.gameObject.SetActive(false);
        // From here index holds the portrait number, no longer the slot: Stock gives 3, Mine gives
        // 2 and any other type keeps 1, so Mine loads "img_work_2".
        index = 1; // 小矿工形象
        if (type == WorkType.Stock)
        {
            index = 3; // 股民形象
        }
        else if (type == WorkType.Mine)
        {
            index = 2; // 矿工形象
        }
        string imgName = "img_work_" + index;
        imgPattern.sprite = AtlasUtil.GetCommonImage(imgName);

        bool isEventPanelActive = false;
        int workType = (int)type;;
        // Only a worker with at least one event switches the section to the event layout. For
        // example, 4 events make txtTips1 read the type's event text followed by a yellow "x4".
        if (info.coolieInfo != null)
        {
            int eventCount = info.coolieInfo.events.Count;
            if (eventCount > 0)
            {
                string numStr = string.Format("<color=#fffc06>x{0}</color>", eventCount);
                UIHelper.SetText(txtTips1, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_work_event_content" + workType), numStr));
                isEventPanelActive = true;
            }
        }

        // The working background follows coolieInfo alone, so it shows even when the worker has no
        // events.
        imgBgWorking.gameObject.SetActive(info.coolieInfo != null);
        UIHelper.SetText(txtEventTips, MultLanguageUtil.Append(I18nCfg.GetI18n("txt_work_event"),  I18nCfg.GetI18n("txt_work_event_content" + (int)type)));
        // The generic event text and the checkout button with its count are mutually exclusive,
        // both keyed on isEventPanelActive.
        txtEventTips.gameObject.SetActive(!isEventPanelActive);
        tbtnCheck.gameObject.SetActive(isEventPanelActive);
        txtTips1.gameObject.SetActive(isEventPanelActive);
        // All three content nodes start hidden, so that SetPanEvent turns on just the chosen one,
        // or ShowWorkInfo swaps to nodeWork.
        nodeWorkInfo.gameObject.SetActive(false);
        nodeWork.gameObject.SetActive(false);
        nodeCompany.gameObject.SetActive(false);

        tbtnCheck.onClick.RemoveAllListeners();
        tbtnCheck.onClick.AddListener(() =>
        {
            ShowWorkCheck(type);
        });

        tbtnEvent.onClick.RemoveAllListeners();
        tbtnEvent.onClick.AddListener(() =>
        {
            nodeEvent.gameObject.SetActive(true);
        });
        // Same add-once pattern as the tip area, here tied to the event node that the event button
        // opens.
        TouchAreaHelper touchHelper = tbtnEvent.gameObject.GetComponent<TouchAreaHelper>();
        if (touchHelper == null)
        {
            touchHelper = tbtnEvent.gameObject.AddComponent<TouchAreaHelper>();
            touchHelper.SetValue(nodeEvent.gameObject);
        }

        // nodeWork is passed along as the panel to swap to when the job is still running.
        if (levelUp)
        {
            SetPanEvent(type, nodeCompany, nodeWork);
        }
        else
        {
            SetPanEvent(type, nodeWorkInfo, nodeWork);
        }
    }

    /// <summary>
    /// Refreshes only the company node of one type, without ShowInfo's reset of the other nodes or
    /// the button rewiring.
    /// </summary>
    public void ShowCurCompanyInfo(WorkType type)
    {
        Transform trans = GetCompanyPan(type);
        ShowCompanyInfo(type, trans);
    }

    /// <summary>
    /// The work box is created lazily by ShowWorkBox, so it may not exist yet.
    /// </summary>
    public void SetBoxActive(bool isActive)
    {
        if (m_workBox != null)
        {
            m_workBox.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Sets the main work button by state. Not working shows "to work" and sends WorkReq. Working
    /// with time left shows "check" and swaps to the working node at once. Working with zero time
    /// left shows "get pay" and the earned total, and collects on click.
    /// </summary>
    private void SetPanEvent(WorkType type, Transform typePan, Transform workPan)
    {
        typePan.gameObject.SetActive(true);
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        WorkInfo info = proxy.GetWorkInfo(type);

        bool isWork = (info.coolieInfo != null);
        bool levelUp = (info.company.level > 0);

        TButton tbtnWorking = GoHelper.Get<TButton>(typePan, "btn_working");

        Image imgTips = GoHelper.Find<Image>(tbtnWorking.transform, "img_tips");
        TextMeshProUGUI txtWorking = GoHelper.Get<TextMeshProUGUI>(tbtnWorking, "txt_working");
        Transform nodeEarn = GoHelper.Find<Transform>(typePan, "img_bg_earn");
        TextMeshProUGUI txtEarnNum = GoHelper.Get<TextMeshProUGUI>(nodeEarn, "txt_earn_num");
        // Read once here for the label and tip image; the click handler re-reads it at click time.
        int leftTime = proxy.GetWorkLeftTime(type);
        // Starts hidden; only the zero-time branch shows the earnings.
        SetTransformActive(nodeEarn, false);
        UIHelper.SetText(txtWorking, isWork ? I18nCfg.GetI18n("txt_work_check") : I18nCfg.GetI18n("txt_work_towork"));

        if (isWork)
        {
            // Only an exact zero switches to the pay label, while the tip image and the click
            // handler below test for a value of 0 or less.
            if (leftTime == 0)
            {
                UIHelper.SetText(txtWorking, I18nCfg.GetI18n("txt_work_get_pay"));
                SetTransformActive(nodeEarn, true);
                if (txtEarnNum != null)
                {
                    // The total is the worker's coin plus the proxy's event coin, e.g. 900 + 300
                    // shows "1200".
                    UIHelper.SetText(txtEarnNum, (info.coolieInfo.coin + proxy.GetEventCoin(type)).ToString());
                }
            }
            else
            {
                // With time left, the working node replaces typePan immediately, and ShowWorkInfo
                // also starts the update sequence.
                ShowWorkInfo(type, typePan, workPan);
            }
        }

        imgTips.gameObject.SetActive(isWork && leftTime <= 0);

        tbtnWorking.onClick.RemoveAllListeners();
        tbtnWorking.onClick.AddListener(() =>
        {
            if (isWork)
            {
                leftTime = proxy.GetWorkLeftTime(type);
                if (leftTime <= 0)
                {
                    proxy.WorkRewardReq(type);
                }
                else
                {
                    ShowWorkInfo(type, typePan, workPan);
                }
            }
            else
            {
                // Starting work passes the fixed DurationTime of 36000.
                proxy.WorkReq(type, DurationTime);
            }
        });

        // Matches ShowInfo's choice: typePan is the company node when the level is above zero,
        // otherwise the note node.
        if (levelUp)
        {
            ShowCompanyInfo(type, typePan);
        }
        else
        {
            ShowCoolieInfo(type, typePan);
        }
    }

    /// <summary>
    /// Fills the company panel: salary, company level against the skill level limit, the profit
    /// rate and pool cap from the limited config, and one button that either collects profit or
    /// upgrades.
    /// </summary>
    private void ShowCompanyInfo(WorkType type, Transform companyPan)
    {
        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        WorkInfo workInfo = proxy.GetWorkInfo(type);

        TextMeshProUGUI txtSalary = GoHelper.Find<TextMeshProUGUI>(companyPan, "node_salary/txt_salary_num");
        TextMeshProUGUI txtCompanyLvTip = GoHelper.Find<TextMeshProUGUI>(companyPan, "node_company_lv/txt_lv/txt_company_lv");
        TextMeshProUGUI txtSkillLvTip = GoHelper.Find<TextMeshProUGUI>(companyPan, "node_company_lv/txt_lv/txt_skill_lv");
        TextMeshProUGUI txtProfit = GoHelper.Find<TextMeshProUGUI>(companyPan, "node_profit/txt_salary_num");
        TextMeshProUGUI txtLv = GoHelper.Find<TextMeshProUGUI>(companyPan, "node_all_profit/txt_company_lv");
        TButton tbtnUpLv = GoHelper.Find<TButton>(companyPan, "btn_uplv_company");
        Image imgTips = GoHelper.Find<Image>(tbtnUpLv.transform, "img_tips");
        TextMeshProUGUI txtLvTips = GoHelper.Get<TextMeshProUGUI>(tbtnUpLv, "txt_end");
        Image imgFullLv = GoHelper.Find<Image>(companyPan, "img_fulllevel");

        CoolieServVo cfg = servCfg.Cfg.coolie.GetCoolieCfgInfo(type);
        CompanyInfo companyInfo = workInfo.company;
        CompanyInfoStruct companyCfg = servCfg.Cfg.coolie.GetCompanyCfgInfo(type, companyInfo.level);
        // The rate and pool cap come from the lower of level and levelLimit, while the shown
        // company level uses the real level.
        CompanyInfoStruct limitCompanyCfg = GetLimitCompanyCfg(type);
        LanguageVo minStr = I18nCfg.GetI18n("txt_work_min");

        SetSalary(txtSalary, type);
        UIHelper.SetText(txtCompanyLvTip, companyCfg.level.ToString());
        UIHelper.SetText(txtSkillLvTip, companyInfo.levelLimit.ToString());
        // When the skill limit is below the company level, the company level takes the yellow
        // style and the skill level the green. Otherwise the styles swap. Both styles are captured
        // in BindWidgets.
        if (companyInfo.levelLimit < companyInfo.level)
        {
            txtCompanyLvTip.fontMaterial = txtYellowMat;
            txtCompanyLvTip.color = fontColorYellow;
            txtSkillLvTip.fontMaterial = txtGreenMat;
            txtSkillLvTip.color = fontColorGreen;
        }
        else
        {
            txtCompanyLvTip.fontMaterial = txtGreenMat;
            txtCompanyLvTip.color = fontColorGreen;
            txtSkillLvTip.fontMaterial = txtYellowMat;
            txtSkillLvTip.color = fontColorYellow;
        }
        // Profit reads coin_per_minute * Minute, "/", Minute, followed by the "txt_work_min" text;
        // with coin_per_minute 4 it reads "120/30".
        LanguageVo workCoinStr = new LanguageVo((limitCompanyCfg.coin_per_minute * Minute).ToString() + "/" + Minute, string.Empty, string.Empty, string.Empty);
        LanguageVo tempStr = MultLanguageUtil.Append(workCoinStr, minStr);
        UIHelper.SetText(txtProfit, tempStr);
        // The pool shows as "coinPool/coin_limit", e.g. "500/2000".
        UIHelper.SetText(txtLv, new LanguageVo(companyInfo.coinPool + "/" + limitCompanyCfg.coin_limit, string.Empty, string.Empty, string.Empty));
        // A positive pool always offers collection and hides the full-level image, whatever the
        // next level. An empty pool offers an upgrade, or shows the full-level image when no
        // config exists for level + 1.
        if (companyInfo.coinPool > 0)
        {
            UIHelper.SetText(txtLvTips, I18nCfg.GetI18n("txt_work_get_profit"));
            tbtnUpLv.gameObject.SetActive(true);
            imgFullLv.gameObject.SetActive(false);
        }
        else
        {
            UIHelper.SetText(txtLvTips, I18nCfg.GetI18n("txt_work_up_company"));
            bool hasNextCfg = proxy.HasNextCompanyCfgInfo(type, companyInfo.level + 1);
            if (!hasNextCfg)
            {
                // 满级，不显示按钮
                imgFullLv.gameObject.SetActive(true);
                tbtnUpLv.gameObject.SetActive(false);
            }
            else
            {
                imgFullLv.gameObject.SetActive(false);
                tbtnUpLv.gameObject.SetActive(true);
            }
        }
        // The upgrade button's tip dot is always off on this panel.
        imgTips.gameObject.SetActive(false);
        tbtnUpLv.onClick.RemoveAllListeners();
        // Collects when the pool is positive at click time; otherwise runs CompanyUpgrade's
        // confirm flow.
        tbtnUpLv.onClick.AddListener(() =>
        {
            if (companyInfo.coinPool > 0)
            {
                proxy.CompanyRewardReq(type);
            }
            else
            {
                CompanyUpgrade(type);
            }
        });
    }

    /// <summary>
    /// Fills the note panel's salary and wires its setup button to CompanyUpgrade, which at company
    /// level 0 offers to open the company.
    /// </summary>
    private void ShowCoolieInfo(WorkType type, Transform cooliePan)
    {
        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        WorkInfo workInfo = proxy.GetWorkInfo(type);

        TButton tbtnSetUp = GoHelper.Get<TButton>(cooliePan, "btn_set_up");
        TextMeshProUGUI txtSalary = GoHelper.Get<TextMeshProUGUI>(cooliePan, "txt_salary_num");

        CoolieServVo cfg = servCfg.Cfg.coolie.GetCoolieCfgInfo(type);
        bool isWork = (workInfo.coolieInfo != null);

        SetSalary(txtSalary, type);
        tbtnSetUp.onClick.RemoveAllListeners();
        tbtnSetUp.onClick.AddListener(() =>
        {
            CompanyUpgrade(type);
        });
    }

    /// <summary>
    /// Null-safe wrapper, so optional nodes such as img_bg_earn may be absent.
    /// </summary>
    private void SetTransformActive(Transform trans, bool isActive)
    {
        if (trans != null)
        {
            trans.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Picks a skill by work type (Dealer 4, Mine 6, any other 5), reads the player's level in it,
    /// and adds that level's effect (0 if no config entry) to the base coin_per_minute.
    /// </summary>
    private void SetSalary(TextMeshProUGUI txtSalary, WorkType type)
    {
        SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
        int skillType = 0;
        if (type == WorkType.Dealer)
        {
            skillType = 4;
        }
        else if (type == WorkType.Mine)
        {
            skillType = 6;
        }
        else
        {
            skillType = 5;
        }
        SkillInfo info = skillProxy.GetInfo(skillType);

        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        SkillServInfo skillInfo = servCfg.Cfg.skill.GetSkill(info.typeId, info.level);
        
        float earn = 0;
        if (skillInfo != null)
        {
            earn = skillInfo.effect;
        }

        var cfg = servCfg.Cfg.coolie.GetCoolieCfgInfo(type);
        // The float sum is truncated before multiplying: effect 1.5 plus base 3 gives 4 * 30 =
        // 120, shown as "120/30".
        long workTime = (long)(earn + cfg.coin_per_minute) * Minute;
        LanguageVo workCoinStr = new LanguageVo(workTime.ToString() + "/" + Minute, string.Empty, string.Empty, string.Empty);
        LanguageVo tempStr = MultLanguageUtil.Append(workCoinStr, I18nCfg.GetI18n("txt_work_min"));
        UIHelper.SetText(txtSalary, tempStr);
    }

    /// <summary>
    /// Returns the config at min(level, levelLimit): level 5 with limit 3 yields the level 3 entry.
    /// </summary>
    private CompanyInfoStruct GetLimitCompanyCfg(WorkType type)
    {
        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        WorkInfo workInfo = proxy.GetWorkInfo(type);
        CompanyInfo companyInfo = workInfo.company;
        int limitLevel = Math.Min(companyInfo.level, companyInfo.levelLimit);
        return servCfg.Cfg.coolie.GetCompanyCfgInfo(type, limitLevel);
    }

    /// <summary>
    /// Shows a confirm box to open or upgrade the company, or a red "company limit" tip when level
    /// + 1 has no config.
    /// </summary>
    private void CompanyUpgrade(WorkType type)
    {
        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        WorkInfo workInfo = proxy.GetWorkInfo(type);

        CompanyInfoStruct companyInfo = servCfg.Cfg.coolie.GetCompanyCfgInfo(type, workInfo.company.level);
        CompanyInfoStruct nextCompanyInfo = servCfg.Cfg.coolie.GetCompanyCfgInfo(type, workInfo.company.level + 1);
        if (nextCompanyInfo != null)
        {
            int upgradeType = nextCompanyInfo.upgrade.skillType;
            int skillLevel = nextCompanyInfo.upgrade.skillLevel;
            int costCoin = nextCompanyInfo.upgrade.coin;
            // A next level that lists skill level 0 falls back to the current level's requirement.
            if (skillLevel == 0)
            {
                skillLevel = companyInfo.upgrade.skillLevel;
            }
            string upgradeTypeName = I18nCfg.GetI18nWithLang("txt_skill_name" + upgradeType);
            string tips = string.Empty;
            MessageBoxCallback msgBoxCB = new MessageBoxCallback();
            // At level 0 the box uses the "open company" wording with no income figures. Otherwise
            // it also shows the next level's rate as coin_per_minute * Minute and Minute.
            if (workInfo.company.level != 0)
            {
                msgBoxCB.rightName = I18nCfg.GetI18nWithLang("txt_skill_up_lv");
                tips = string.Format(I18nCfg.GetI18nWithLang("txt_work_up_company_content"), upgradeTypeName, skillLevel, costCoin, nextCompanyInfo.coin_per_minute * Minute, Minute);
            }
            else
            {
                msgBoxCB.rightName = I18nCfg.GetI18nWithLang("txt_work_open_company");
                tips = string.Format(I18nCfg.GetI18nWithLang("txt_work_open_company_content"), upgradeTypeName, skillLevel, costCoin);
            }
            // Turns a literal backslash-n in the localized text into a real line break.
            tips = tips.Replace("\\n", "\n");
            msgBoxCB.content = tips;
            msgBoxCB.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
            msgBoxCB.leftBtnCb = () =>
            {
            };
            // Checks at click time. A skill level below the requirement gives a red tip. Enough
            // skill but fewer coins than costCoin (e.g. 3000 against 5000) opens CoinLessView with
            // an action that sends the upgrade request. Otherwise the request is sent directly.
            msgBoxCB.rightBtnCb = () =>
            {
                SkillProxy skillProxy = AppFacade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy;
                SkillInfo info = skillProxy.GetInfo((int)upgradeType);
                if (info.level >= skillLevel)
                {
                    if (userProxy.UserInfo.coin < costCoin)
                    {
                        // 金币不足
                        Action action = new Action(() =>
                        {
                            proxy.CompanyUpgradeReq(type);
                        });
                        CoinFill coinFill = new CoinFill(costCoin, action);
                        SingletonMonoBehaviour<UIMgr>.Instance.Show<CoinLessView>(coinFill);
                    }
                    else
                    {
                        proxy.CompanyUpgradeReq(type);
                    }
                }
                else
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_work_skill_tips"), 0f);
                }
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(msgBoxCB);
        }
        else
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_work_company_limit"), 0f);
        }
    }

    /// <summary>
    /// Swaps typePan out for workPan and fills the countdown, progress fill and earned coins, then
    /// wires the end and back buttons. UpdateTime calls it every tick while workPan is visible.
    /// </summary>
    private void ShowWorkInfo(WorkType type, Transform typePan, Transform workPan)
    {
        typePan.gameObject.SetActive(false);
        workPan.gameObject.SetActive(true);

        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        WorkInfo workInfo = proxy.GetWorkInfo(type);
        CoolieServVo cfg = servCfg.Cfg.coolie.GetCoolieCfgInfo(type);
        CoolieInfo cooliInfo = workInfo.coolieInfo;

        TextMeshProUGUI txtSalary = GoHelper.Get<TextMeshProUGUI>(workPan, "txt_salary_num");
        Image imgWorkLoad = GoHelper.Get<Image>(workPan, "img_work_load");
        TextMeshProUGUI txtWorkTime = GoHelper.Get<TextMeshProUGUI>(workPan, "txt_work_time");
        TextMeshProUGUI txtEarmCoin = GoHelper.Get<TextMeshProUGUI>(workPan, "txt_earm_coin");
        TButton tbtnEnd = GoHelper.Get<TButton>(workPan, "btn_end");
        TButton tbtnBack = GoHelper.Get<TButton>(workPan, "btn_work_back");

        int leftTime = proxy.GetWorkLeftTime(type);
        string leftTimeStr = TimeHelper.TimeSpan2Hms(leftTime);
        SetSalary(txtSalary, type);
        UIHelper.SetText(txtWorkTime, I18nCfg.GetI18n("txt_work_left_time"), leftTimeStr);
        // Fill is remaining over total, e.g. 1800 of 3600 gives 0.5, so the bar drains as time
        // runs out.
        imgWorkLoad.fillAmount = (float)leftTime / (float)cooliInfo.expires;
        UIHelper.SetText(txtEarmCoin, (workInfo.coolieInfo.coin + proxy.GetEventCoin(type)).ToString());
        tbtnEnd.onClick.RemoveAllListeners();
        // Ending early asks for confirmation, then sends the same WorkRewardReq used to collect
        // pay.
        tbtnEnd.onClick.AddListener(() =>
        {
            MessageBoxCallback msgBoxCB = new MessageBoxCallback();
            msgBoxCB.content = I18nCfg.GetI18nWithLang("txt_work_endwork_tips").Replace("\\n", "\n");
            msgBoxCB.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
            msgBoxCB.leftBtnCb = () =>
            {

            };
            msgBoxCB.rightName = I18nCfg.GetI18nWithLang("txt_sure");
            msgBoxCB.rightBtnCb = () =>
            {
                proxy.WorkRewardReq(type);
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(msgBoxCB);
        });

        tbtnBack.onClick.RemoveAllListeners();
        // Going back hides the working node, and UpdateTime only redraws sections whose working
        // node is visible, so redraws stop for this section.
        tbtnBack.onClick.AddListener(() =>
        {
            workPan.gameObject.SetActive(false);
            typePan.gameObject.SetActive(true);
        });
        // Safe to call every tick: the sequence is created only when none exists.
        ActiveUpdate();
    }

    /// <summary>
    /// Uses the same enum-minus-one slot mapping as ShowInfo.
    /// </summary>
    private Transform GetCompanyPan(WorkType type)
    {
        int index = (int)type - 1;
        Transform trans = m_nodePan[index];
        Transform companyPan = GoHelper.Find<Transform>(trans, "node_company");
        return companyPan;
    }

    /// <summary>
    /// Loads UI_WorkBox once and parents it under this view at unit scale and origin. Widgets are
    /// bound only on that first load, using that call's type; later calls just reactivate the box.
    /// </summary>
    private void ShowWorkBox(WorkType type)
    {
        if (m_workBox == null)
        {
            string uiPath = PathUtil.GetUIPath("UI_WorkBox");
            m_workBox = PathUtil.GetAb2Obj<GameObject>(uiPath).transform;
            m_workBox.SetParent(this.transform);
            m_workBox.localScale = Vector3.one;
            m_workBox.localPosition = Vector3.zero;
            BindWorkBoxWidgets(type);
        }
        m_workBox.gameObject.SetActive(true);
    }

    /// <summary>
    /// Caches the title, salary text and the toggles tog_check_1 to tog_check_3. Listeners are
    /// added without clearing, which relies on this running once. Sure sends WorkReq with
    /// DurationTime.
    /// </summary>
    private void BindWorkBoxWidgets(WorkType type)
    {
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;

        m_txtTitleBox = GoHelper.Get<TextMeshProUGUI>(m_workBox, "txt_title");
        m_txtSalaryBox = GoHelper.Get<TextMeshProUGUI>(m_workBox, "txt_salary_num");
        for (int i = 0; i < 3; i++)
        {
            m_tog[i] = GoHelper.Get<Toggle>(m_workBox, "tog_check_" + (i + 1));
        }
        Button btnSure = GoHelper.Get<Button>(m_workBox, "btn_middle");
        TButton tbtnClose = GoHelper.Get<TButton>(m_workBox, "btn_close");
        tbtnClose.onClick.AddListener(() =>
        {
            SetBoxActive(false);
        });
        btnSure.onClick.AddListener(() =>
        {
            int durationTime = DurationTime;
            proxy.WorkReq(type, durationTime);
        });
    }

    /// <summary>
    /// Loads the checkout popup once, then rebuilds its list: one row per worker event, each
    /// showing the type's event text with ":" and that event's coin.
    /// </summary>
    private void ShowWorkCheck(WorkType type)
    {
        if (m_workCheck == null)
        {
            string uiPath = PathUtil.GetUIPath("UI_WorkCheckOut");
            m_workCheck = PathUtil.GetAb2Obj<GameObject>(uiPath).transform;
            m_workCheck.SetParent(this.transform);
            m_workCheck.localScale = Vector3.one;
            m_workCheck.localPosition = Vector3.zero;
            BindWorkCheckWidgets();
        }
        m_workCheck.gameObject.SetActive(true);
        // Rows from the previous opening are removed first. The template survives because
        // BindWorkCheckWidgets moved it out of m_content.
        GoHelper.ClearChild(m_content);
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        WorkInfo info = proxy.GetWorkInfo(type);
        // The checkout button that leads here is shown by ShowInfo only when coolieInfo exists and
        // has events.
        foreach (var item in info.coolieInfo.events)
        {
            Transform itemTrans = GameObject.Instantiate(m_itemTemplate);
            itemTrans.SetParent(m_content);
            itemTrans.gameObject.SetActive(true);
            itemTrans.localPosition = Vector3.zero;
            itemTrans.localScale = Vector3.one;
            Text txtContent = GoHelper.Get<Text>(itemTrans, "txt_event_content");
            TextMeshProUGUI txtNum = GoHelper.Get<TextMeshProUGUI>(itemTrans, "txt_event_num");
            LanguageVo str = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_work_event_content" + (int)type), ":");
            UIHelper.SetText(txtContent, str);
            UIHelper.SetText(txtNum, item.coin.ToString());
        }
        // The header uses a full-width colon, unlike the rows' ":".
        LanguageVo tempStr = MultLanguageUtil.Append(I18nCfg.GetI18n("txt_work_event_content" + (int)type), new LanguageVo("：", string.Empty, string.Empty, string.Empty));
        UIHelper.SetText(m_txtEventTips, tempStr);
        // Each type shows its own fixed coin range text.
        if (type == WorkType.Dealer)
        {
            UIHelper.SetText(m_txtEventNum, string.Format("300-1500",300,1500));
        }
        else if (type == WorkType.Stock)
        {
            UIHelper.SetText(m_txtEventNum, string.Format("500-2500",500,2500));
        }
        else if (type == WorkType.Mine)
        {
            UIHelper.SetText(m_txtEventNum, string.Format("1000-4200", 1000, 4200));
        }
        // The scroll bar area shows only for more than three events, e.g. 4 events show it and 3
        // do not.
        m_bar.gameObject.SetActive(info.coolieInfo.events.Count > 3);
    }
    /// <summary>
    /// The template is hidden and moved under varBridge.ViewTemplateRoot so that ClearChild on
    /// m_content keeps it. The two event labels are looked up from the whole view, not from the
    /// popup.
    /// </summary>
    private void  BindWorkCheckWidgets()
    {
        m_content = GoHelper.Get<Transform>(m_workCheck, "content_event");
        m_itemTemplate = GoHelper.Get<Transform>(m_content, "item_event");
        m_itemTemplate.gameObject.SetActive(false);
        m_itemTemplate.SetParent(varBridge.ViewTemplateRoot);
        m_bar = GoHelper.Get<Transform>(m_workCheck, "Sliding Area");
        m_txtEventTips = GoHelper.Get<Text>(this.transform, "txt_event_tips");
        m_txtEventNum = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_event_num");


        TButton tbtnClose = GoHelper.Get<TButton>(m_workCheck, "btn_close");
        tbtnClose.onClick.AddListener(() =>
        {
            m_workCheck.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Slots 0, 1 and 2 hold node_dealer, node_mine and node_stock, as set in BindWidgets.
    /// </summary>
    private Transform[] m_nodePan;
    private Transform m_workBox;
    private TextMeshProUGUI m_txtTitleBox;
    private TextMeshProUGUI m_txtSalaryBox;
    private Toggle[] m_tog;

    private Transform m_workCheck;
    private Transform m_content;
    private Transform m_itemTemplate;

    private Transform m_bar;

    private Text m_txtEventTips;
    private TextMeshProUGUI m_txtEventNum;

    /// <summary>
    /// The looping per-tick driver; it is null whenever none is running, which is what ActiveUpdate
    /// checks.
    /// </summary>
    private Sequence m_seq;
    /// <summary>
    /// The left time at the last minute-change request; Active resets it to 0.
    /// </summary>
    private int m_preLeftTime;
    /// <summary>
    /// Server time of the last 3-second checkpoint, set in Active and each time UpdateTime passes
    /// the gate.
    /// </summary>
    private int m_time;

    /// <summary>
    /// Used both as multiplier and as divisor in the rate labels, giving texts like "120/30".
    /// </summary>
    private const int Minute = 30;
    /// <summary>
    /// The duration sent with every WorkReq from this view.
    /// </summary>
    private const int DurationTime = 36000;

    /// <summary>
    /// SetLoops(-1) keeps the sequence looping, so OnUpdate keeps calling UpdateTime until Hide
    /// kills it.
    /// </summary>
    private void ActiveUpdate()
    {
        if (m_seq == null)
        {
            m_seq = DOTween.Sequence();
            m_seq.SetLoops(-1);
            m_seq.OnUpdate(() =>
            {
                UpdateTime();
            });
        }
    }

    /// <summary>
    /// Redraws the first section whose working node is visible, and requests work info when its
    /// time has run out. At most every 3 seconds of server time, it also requests work info when
    /// the minute part of the left time has changed.
    /// </summary>
    private void UpdateTime()
    {
        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        int leftTime = 0;
        for (int i = 0; i < 3; i++)
        {
            Transform trans = m_nodePan[i];
            Transform nodeWorkInfo = GoHelper.Find<Transform>(trans, "node_note");
            Transform nodeWork = GoHelper.Find<Transform>(trans, "node_working");
            Transform companyWork = GoHelper.Find<Transform>(trans, "node_company");
            WorkType workType = (WorkType)(i + 1);
            WorkInfo info = proxy.GetWorkInfo(workType);
            if (nodeWork.gameObject.activeSelf && info != null)
            {
                int levelUp = info.company.level;
                leftTime = proxy.GetWorkLeftTime((WorkType)(i + 1));
                ShowWorkInfo((WorkType)(i + 1), levelUp > 0 ? companyWork : nodeWorkInfo, nodeWork);
                if (leftTime <= 0 && TJTimeMgr.Instance.GetServerTime() - m_time >= 3)
                {
                    proxy.WorkInfoReq();
                }
                // Only one section is handled per tick. If none is visible, leftTime stays 0 and
                // the final request is skipped.
                break;
            }
        }
        // Throttle measured on server time, so ticks within 3 seconds of m_time stop here.
        if (TJTimeMgr.Instance.GetServerTime() - m_time < 3)
        {
            return;
        }
        // Set before the minute check, so the 3-second window restarts even when no request
        // follows.
        m_time = TJTimeMgr.Instance.GetServerTime();
        var timeSpan = new System.TimeSpan(0, 0, leftTime);
        var timeSpan1 = new System.TimeSpan(0, 0, m_preLeftTime);
        // TimeSpan.Minutes is the 0–59 minute part, not total minutes. For example, 3725 s
        // (1h02m05s) against 125 s (2m05s) both give 2, so no request is sent.
        if (timeSpan.Minutes == timeSpan1.Minutes || leftTime == 0)
        {
            return;
        }
        m_preLeftTime = leftTime;
        proxy.WorkInfoReq();
    }

    /// <summary>
    /// Notifies the registered command with this view before base.Awake, then adds the safe-area
    /// adapter and binds widgets.
    /// </summary>
    public override void Awake(GameObject go)
    {
        AppFacade.Instance.SendNotification("COMMAND_WORK", this);
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        BindWidgets();
    }

    private void BindWidgets()
    {
        Transform trans = GoHelper.Get<Transform>(this.transform, "node_dealer");
        m_nodePan[0] = trans;
        trans = GoHelper.Get<Transform>(this.transform, "node_mine");
        m_nodePan[1] = trans;
        trans = GoHelper.Get<Transform>(this.transform, "node_stock");
        m_nodePan[2] = trans;

        // The yellow and green styles are the prefab's initial looks of the dealer company's two
        // level labels. They must be captured before ShowCompanyInfo first swaps them.
        var tipTxt = transform.Find("node_content/node_dealer/node_company/node_company_lv/txt_lv");
        var txtCompanyLvTip = tipTxt.Find("txt_company_lv").GetComponent<TextMeshProUGUI>();
        var txtSkillLvTip = tipTxt.Find("txt_skill_lv").GetComponent<TextMeshProUGUI>();
        txtYellowMat = txtCompanyLvTip.materialForRendering;
        txtGreenMat = txtSkillLvTip.materialForRendering;
        fontColorYellow = txtCompanyLvTip.color;
        fontColorGreen = txtSkillLvTip.color;
    }

    /// <summary>
    /// Resets m_preLeftTime and m_time, so UpdateTime's 3-second gate counts from this opening, and
    /// requests fresh work info on every opening.
    /// </summary>
    public override void Active()
    {
        base.Active();
        m_preLeftTime = 0;
        m_time = TJTimeMgr.Instance.GetServerTime();

        WorkProxy proxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        proxy.WorkInfoReq();

        if (m_isFirstOpen)
        {
            m_isFirstOpen = false;
            AppFacade.Instance.SendNotification("VIEW_WORK_UPDATE_ALL_INFO");
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        }
    }

    public override void Refresh() 
    {
        base.Refresh();
    }

    /// <summary>
    /// Kill(false) stops the sequence without completing it. Clearing m_seq lets ActiveUpdate build
    /// a new one, and both lazily loaded popups are hidden if they exist.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (m_seq != null)
        {
            m_seq.Kill(false);
            m_seq = null;
        }
        SetBoxActive(false);
        if (m_workCheck != null)
        {
            m_workCheck.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Filled once in BindWidgets; ShowCompanyInfo assigns them to swap the two level labels'
    /// looks.
    /// </summary>
    private Material txtYellowMat;
    private Material txtGreenMat;
    private Color fontColorYellow;
    private Color fontColorGreen;
}
