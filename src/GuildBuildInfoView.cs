/*
 * Shows one guild building's level, its current and next-level effects and its upgrade progress,
 * and lets the player pick an investment amount and send it; a second tab lists the building's
 * contribution ranking. Active runs ShowInfo, which works out the remaining upgrade cost into
 * m_buildInvestInfo and sizes the slider through SetMaxVaule. The slider and the minus and plus
 * buttons all lead to SetTextCost, which writes the amount into the invest button's label.
 * OnClickInvest later parses that label, so the label text is the amount actually sent. Data must
 * hold a BuildInfo before Active runs.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuildBuildInfoView : UIView
{
    /// <summary>
    /// Time.time of the last click that passed the throttle; it is compared with investSendGap to
    /// drop clicks that come too soon.
    /// </summary>
    private float lastOperateTime;

    public GuildBuildInfoView()
            : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_GuildLvUp";
        UIPath = PathUtil.GetUIPath(UIName);
        // Created once and reused across openings; ShowInfo overwrites its leftCost and typeId on
        // every Active.
        m_buildInvestInfo = new BuildInvestInfo();
    }

    Toggle m_togInfo;

    Transform m_panInfo;
    Transform m_panRank;

    ScrollDynamicContent m_contentDynamic;

    Image m_imgBuild;
    TextMeshProUGUI m_txtName;
    TextMeshProUGUI m_txtLv;

    Transform m_panDisplay1;
    Text m_txtMemberLimit;
    Text m_txtLvUpCost;

    Transform m_panFunds;
    Text m_txtFunds;

    Transform m_panDesc;
    Text m_txtDesc;

    Image m_imgPro;
    TextMeshProUGUI m_txtPro;
    TextMeshProUGUI m_txtProLv;
    TextMeshProUGUI m_txtCost;

    Slider m_slider;
    TButton m_btnMinus;
    TButton m_btnAdd;

    /// <summary>
    /// Shared state: leftCost caps the slider and clamps the amount in SetTextCost, and info.typeId
    /// picks which building the ranking tab asks about.
    /// </summary>
    BuildInvestInfo m_buildInvestInfo;
    /// <summary>
    /// Minimum number of seconds between two invest clicks that get through.
    /// </summary>
    float investSendGap = 1.5f;

    /// <summary>
    /// Reads the level from Data but reads the coins already invested (totalCoin) from the proxy's
    /// copy of the same building. For each of the three handled types, the config entries for level
    /// - 1, level and level + 1 give cumulative coin thresholds. needCost is the width of the
    /// current step and upgradeCost is the threshold to reach. Any other type leaves both costs at
    /// 0.
    /// </summary>
    void ShowInfo()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildServCfg guild = servCfgProxy.Cfg.guild;
        BuildServCfg building = guild.building;
        BuildInfo buildInfo = Data as BuildInfo;
        BuildInfo guildBuildInfo = guildProxy.GetBuildInfo(buildInfo.typeId);
        long needCost = 0;
        long upgradeCost = 0;
        enBuildType buildType = (enBuildType)buildInfo.typeId;
        LanguageVo langVo = null;
        UIHelper.SetText(m_txtName, GuildUtil.GetBuildName(buildInfo.typeId));
        UIHelper.SetText(m_txtLv, buildInfo.level.ToString());
        if (buildType == enBuildType.Total)
        {
            BuildTotalInfoVo currBuildTotalInfoVo = building.GetTotalInfo(buildInfo.level - 1);
            BuildTotalInfoVo nextBuildTotalInfoVo = building.GetTotalInfo(buildInfo.level);
            BuildTotalInfoVo upBuildTotalInfoVo = building.GetTotalInfo(buildInfo.level + 1);
            // Example: the threshold is 1000 at level 1 and 3000 at level 2, and the building is
            // at level 2, so needCost is 3000 - 1000 = 2000. At level 1, with no level 0 entry,
            // needCost is the whole level-1 threshold.
            needCost = currBuildTotalInfoVo == null ? nextBuildTotalInfoVo.coin : (nextBuildTotalInfoVo.coin - currBuildTotalInfoVo.coin);
            upgradeCost = nextBuildTotalInfoVo.coin;
            // With no entry above the next one, the building is at its top level. upgradeCost is
            // set to what is already invested, so leftCost becomes 0, and single-value texts
            // replace the value-plus-increase texts.
            if (upBuildTotalInfoVo == null)
            {
                upgradeCost = guildBuildInfo.totalCoin;
                UIHelper.SetText(m_txtMemberLimit, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_member_num_max"), nextBuildTotalInfoVo.max_member));
                UIHelper.SetText(m_txtFunds, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_coin_hold_back"), nextBuildTotalInfoVo.leave_coin));
            }
            else
            {
                // The second argument is the increase the following level brings; for example, 30
                // members now and 35 next gives 5.
                LanguageVo will = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_member_num_max2"), nextBuildTotalInfoVo.max_member, upBuildTotalInfoVo.max_member - nextBuildTotalInfoVo.max_member);
                LanguageVo funds = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_coin_hold_back2"), nextBuildTotalInfoVo.leave_coin, upBuildTotalInfoVo.leave_coin - nextBuildTotalInfoVo.leave_coin);
                UIHelper.SetText(m_txtMemberLimit, will);
                UIHelper.SetText(m_txtFunds, funds);
            }
            UIHelper.SetText(m_txtDesc, I18nCfg.GetI18n("txt_guild_build_total_content"));
            // Only the Total building shows the retained-funds panel; the Bank and Library
            // branches hide it.
            m_panFunds.gameObject.SetActive(true);
            m_panDesc.gameObject.SetActive(true);
        }
        else if (buildType == enBuildType.Bank)
        {
            BuildBankInfoVo currBankBuild = building.GetBankInfo(buildInfo.level - 1);
            BuildBankInfoVo nextBankBuild = building.GetBankInfo(buildInfo.level);
            BuildBankInfoVo upBankBuild = building.GetBankInfo(buildInfo.level + 1);
            needCost = currBankBuild == null ? nextBankBuild.coin : (nextBankBuild.coin - currBankBuild.coin);
            upgradeCost = nextBankBuild.coin;
            if (upBankBuild == null)
            {
                upgradeCost = guildBuildInfo.totalCoin;
                langVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_commission_house"), nextBankBuild.tax);
                UIHelper.SetText(m_txtMemberLimit, langVo);
            }
            else
            {
                langVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_commission_house2")
                                        , nextBankBuild.tax, upBankBuild.tax - nextBankBuild.tax);
                UIHelper.SetText(m_txtMemberLimit, langVo);
            }
            var bankContent = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_build_bank_content"));
            UIHelper.SetText(m_txtDesc, bankContent);
            m_panFunds.gameObject.SetActive(false);
            m_panDesc.gameObject.SetActive(true);
        }
        else if (buildType == enBuildType.Library)
        {
            BuildLibraryInfoVo currLibraryBuild = building.GetLibrarytInfo(buildInfo.level - 1);
            BuildLibraryInfoVo nextLibraryBuild = building.GetLibrarytInfo(buildInfo.level);
            BuildLibraryInfoVo upLibraryBuild = building.GetLibrarytInfo(buildInfo.level + 1);
            needCost = currLibraryBuild == null ? nextLibraryBuild.coin : (nextLibraryBuild.coin - currLibraryBuild.coin);
            upgradeCost = nextLibraryBuild.coin;
            if (upLibraryBuild == null)
            {
                upgradeCost = guildBuildInfo.totalCoin;
                langVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_exp_add"), nextLibraryBuild.exp_add);
                UIHelper.SetText(m_txtMemberLimit, langVo);
            }
            else
            {
                langVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_exp_add2"), nextLibraryBuild.exp_add, upLibraryBuild.exp_add - nextLibraryBuild.exp_add);
                UIHelper.SetText(m_txtMemberLimit, langVo);
            }

            var libraryContent = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_build_library_content"));
            UIHelper.SetText(m_txtDesc, libraryContent);
            m_panFunds.gameObject.SetActive(false);
            m_panDesc.gameObject.SetActive(true);
        }

        m_imgBuild.sprite = AtlasUtil.GetGuildBuildImg(buildInfo.typeId);
        m_imgBuild.SetNativeSize();

        // Example: an upgradeCost of 3000 with 2500 already invested gives a leftCost of 500, and
        // at the top level it is 0. SetMaxVaule reads leftCost, so it has to run after this line.
        m_buildInvestInfo.leftCost = upgradeCost - guildBuildInfo.totalCoin;
        m_buildInvestInfo.info.typeId = buildInfo.typeId;
        SetMaxVaule();

        // Progress within the current step: a leftCost of 500 against a needCost of 2000 fills the
        // bar to 1 - 0.25 = 0.75.
        m_imgPro.fillAmount = 1f - ((float)m_buildInvestInfo.leftCost / needCost);
        // Multiplying by 1000, truncating and dividing by 10 keeps one decimal without rounding,
        // so 0.7567 becomes 756 and then 75.6%.
        UIHelper.SetText(m_txtPro, string.Format("{0}%", (int)(m_imgPro.fillAmount * 1000) / 10d));
        UIHelper.SetText(m_txtProLv, "Lv." + buildInfo.level);
        UIHelper.SetText(m_txtLvUpCost, m_buildInvestInfo.leftCost.ToString());

        // The initial cost label is the slider value times twice the player's coin; Active
        // overwrites it right afterwards through SetTextCost(0).
        var value = (long)(m_slider.value * userProxy.UserInfo.coin * 2);
        UIHelper.SetText(m_txtCost, value.ToString());
    }

    /// <summary>
    /// The slider maximum is the remaining cost whenever twice the player's coin covers it, and
    /// twice the coin otherwise; the first branch gives the same result as the second. Example: a
    /// leftCost of 1000 with 600 coin gives 1000, and with 300 coin gives 600. Amounts above the
    /// player's own coin go through the CoinLessView path in OnClickInvest.
    /// </summary>
    void SetMaxVaule()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (userProxy.UserInfo.coin >= m_buildInvestInfo.leftCost)
        {
            m_slider.maxValue = m_buildInvestInfo.leftCost;
        }
        else if ((userProxy.UserInfo.coin * 2) >= m_buildInvestInfo.leftCost)
        {
            m_slider.maxValue = m_buildInvestInfo.leftCost;
        }
        else
        {
            m_slider.maxValue = userProxy.UserInfo.coin * 2;
        }
    }

    /// <summary>
    /// Runs from the ranking request's reply. The row callback captures this rankInfo list, so rows
    /// built later still read the list fetched here.
    /// </summary>
    void ShowRank()
    {
        GuildProxy guildProxy = (GuildProxy)AppFacade.Instance.RetrieveProxy(GuildProxy.NAME);
        List<GuildContributeRankInfo> rankInfo = guildProxy.GetContributeRankList();
        m_contentDynamic.initItemView = (int nIndex, Transform item) =>
        {
            if (nIndex < 0 || nIndex >= rankInfo.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            // Rows are recycled: the item view component is added only the first time a row object
            // is seen, and its rankInfo is replaced on every reuse.
            var itemView = item.gameObject.GetComponent<GuildMemberItemInvestView>();
            if (itemView == null)
            {
                itemView = item.gameObject.AddComponent<GuildMemberItemInvestView>();
                itemView.BindWidgets();
            }
            itemView.rankInfo = rankInfo[nIndex];
            itemView.BindWidgets();
            itemView.ShowInfo();
        };
        // The row count is set only after the row callback above is in place.
        m_contentDynamic.Init(rankInfo.Count);
    }

    void OnClickBack()
    {
        Hide();
    }

    /// <summary>
    /// The time stamp is taken before the level and amount checks, so a click rejected by those
    /// checks still starts a new gap. Clicks dropped by this first check do not move the stamp.
    /// Example: of clicks at 10.0, 11.0 and 11.6 seconds, the first and third pass.
    /// </summary>
    void OnClickInvest()
    {
        if (Time.time - lastOperateTime<investSendGap)
        {
            return;
        }
        lastOperateTime = Time.time;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        GuildProxy proxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildServCfg guild = servCfgProxy.Cfg.guild;
        BuildServCfg building = guild.building;
        BuildInfo info = Data as BuildInfo;
        // Investing is only allowed while a level above the next exists in this building's
        // table; otherwise a max-level tip is shown.
        enBuildType buildType = (enBuildType)info.typeId;
        bool hasUpLevel;
        if (buildType == enBuildType.Bank)
        {
            hasUpLevel = building.GetBankInfo(info.level + 1) != null;
        }
        else if (buildType == enBuildType.Library)
        {
            hasUpLevel = building.GetLibrarytInfo(info.level + 1) != null;
        }
        else
        {
            BuildTotalInfoVo upBuildLobbyVo = building.GetTotalInfo(info.level + 1);
            hasUpLevel = upBuildLobbyVo != null;
        }
        if (hasUpLevel)
        {
            // The amount is parsed from the cost label written by SetTextCost and ShowInfo, not
            // from a separate input field.
            string inputStr = m_txtCost.text;
            if (inputStr.Length <= 0)
            {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_input_coin"));
                return;
            }

            long coin = Convert.ToInt64(inputStr);
            if (coin <= 0)
            {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_build_invest_not_zero"));
                return;
            }

            // Amounts within the player's coin go straight to the server. Larger ones can occur
            // because the slider reaches up to twice the coin; they open CoinLessView with a
            // CoinFill whose callback sends the same amount.
            if (coin <= userProxy.UserInfo.coin)
            {
                proxy.SendInvest(proxy.Gid, info.typeId, coin);
            }
            else
            {
                Action fill = () =>
                {
                    proxy.SendInvest(proxy.Gid, info.typeId, coin);
                };
                SingletonMonoBehaviour<UIMgr>.Instance.Show<CoinLessView>(new CoinFill(coin, fill));
            }
        }
        else
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_build_max_lv"));
        }
    }

    /// <summary>
    /// The slider value is used as the coin amount itself, truncated to a whole number. A player
    /// with no coin is pinned at 0; that reset re-enters this handler with 0 and returns at the
    /// same check.
    /// </summary>
    void OnSilderChange(float percent)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int userHaveCoin = userProxy.UserInfo.coin;
        if (userHaveCoin <= 0)
        {
            m_slider.value = 0;
            return;
        }

        var value = (long)percent;
        SetTextCost(value);
    }

    /// <summary>
    /// Steps the slider down by 0.5% of its maximum and not below 0; with a maximum of 1000, a
    /// value of 300 becomes 295. When the value changes, the slider's change event runs SetTextCost
    /// through OnSilderChange, and this method then calls it again with the same amount.
    /// </summary>
    void OnClickMinus()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int userHaveCoin = userProxy.UserInfo.coin;
        if (userHaveCoin <= 0)
        {
            return;
        }

        var temp = m_slider.value;
        var curr = Math.Max(temp - 0.005f * m_slider.maxValue, 0f);
        var value = (long)curr;

        m_slider.value = curr;

        SetTextCost(value);
    }

    /// <summary>
    /// Mirrors OnClickMinus: steps up by 0.5% of the maximum and is capped at it, so 998 with a
    /// maximum of 1000 becomes 1000.
    /// </summary>
    void OnClickAdd()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int userHaveCoin = userProxy.UserInfo.coin;
        if (userHaveCoin <= 0)
        {
            return;
        }

        var temp = m_slider.value;
        var curr = Math.Min(temp + 0.005f * m_slider.maxValue, m_slider.maxValue);
        var value = (long)curr;

        m_slider.value = curr;

        SetTextCost(value);
    }

    /// <summary>
    /// Writes the chosen amount and the amount still missing after it. An amount beyond leftCost,
    /// or any amount once leftCost is 0, is clamped to leftCost with nothing left over. Example: a
    /// leftCost of 1000 and an amount of 1200 shows 1000 and 0.
    /// </summary>
    void SetTextCost(long costCoin)
    {
        long leftCoin = m_buildInvestInfo.leftCost - costCoin;
        if (leftCoin < 0 || m_buildInvestInfo.leftCost == 0)
        {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            int userHaveCoin = userProxy.UserInfo.coin;
            if (userHaveCoin == 0)
            {
                // Keeps the division below from dividing by zero when the player has no coin.
                userHaveCoin = 1;
            }
            leftCoin = 0;
            costCoin = m_buildInvestInfo.leftCost;
            //Reset Slider
            float percent = costCoin * 0.5f / userHaveCoin;
            // Setting the value raises the change event, which calls this method again before the
            // two texts below are written, so the clamped values written here are the ones left
            // showing. Example: a leftCost of 1000 with 2000 coin gives 0.25.
            m_slider.value = percent;
        }

        UIHelper.SetText(m_txtCost, costCoin.ToString());
        UIHelper.SetText(m_txtLvUpCost, leftCoin.ToString());
    }

    /// <summary>
    /// Widgets are looked up and listeners attached once here; Active only refreshes what they
    /// show.
    /// </summary>
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    void BindWidgets()
    {
        m_panInfo = GoHelper.Get<Transform>(transform, "node_info");
        m_panRank = GoHelper.Get<Transform>(transform, "node_rank");
        m_contentDynamic = GoHelper.Get<ScrollDynamicContent>(m_panRank, "content_rank");

        m_imgBuild = GoHelper.Get<Image>(transform, "img_edifice");
        m_txtName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_title");
        m_txtLv = GoHelper.Get<TextMeshProUGUI>(transform, "txt_chief_lv");

        m_panDisplay1 = GoHelper.Get<Transform>(transform, "item_display_1");
        m_txtMemberLimit = GoHelper.Get<Text>(m_panDisplay1, "txt_limit");
        m_txtLvUpCost = GoHelper.Get<Text>(transform, "txt_funds_num");

        m_panFunds = GoHelper.Get<Transform>(transform, "item_display_2");
        m_txtFunds = GoHelper.Get<Text>(m_panFunds, "txt_funds");

        m_panDesc=GoHelper.Get<Transform>(transform, "item_display_4");
        m_txtDesc = GoHelper.Get<Text>(m_panDesc, "txt_up_explan");

        var bg = GoHelper.Get<Image>(transform, "img_bg_loading");
        m_imgPro = GoHelper.Get<Image>(bg, "img_fill");
        m_txtPro =GoHelper.Get<TextMeshProUGUI>(bg, "txt_loading_lv");
        m_txtProLv = GoHelper.Get<TextMeshProUGUI>(bg, "txt_chief_lv");


        TButton btnInvest = GoHelper.Get<TButton>(transform, "btn_invest");
        btnInvest.onClick.AddListener(OnClickInvest);
        // This label inside the invest button holds the amount that OnClickInvest sends.
        m_txtCost = GoHelper.Get<TextMeshProUGUI>(btnInvest.transform, "txt_invest_num");
        UIHelper.SetText(m_txtCost, "0");

        m_slider = GoHelper.Get<Slider>(transform, "sli_num");
        m_slider.value = 0;
        m_slider.onValueChanged.AddListener((float percent) =>
        {
            OnSilderChange(percent);
        });

        m_btnMinus = GoHelper.Get<TButton>(transform, "-");
        m_btnMinus.onClick.AddListener(OnClickMinus);

        m_btnAdd = GoHelper.Get<TButton>(transform, "+");
        m_btnAdd.onClick.AddListener(OnClickAdd);

        m_togInfo = GoHelper.Get<Toggle>(transform, "tog_info");
        var togRank = GoHelper.Get<Toggle>(transform, "tog_rank");

        // Turns the info tab off, clears the list and asks the server for this building's ranking;
        // rows are built only once the reply arrives.
        togRank.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                m_togInfo.isOn = false;
                GuildProxy guildProxy = (GuildProxy)AppFacade.Instance.RetrieveProxy(GuildProxy.NAME);
                m_contentDynamic.Init();
                // The request uses the typeId stored by ShowInfo, so the ranking belongs to the
                // building last shown.
                guildProxy.SendIntributeRank(guildProxy.Gid, m_buildInvestInfo.info.typeId, () =>
                {
                    ShowRank();
                });

                MgrHelper.Sound.PlayOnClick();
            }
        });

        // Turning the info tab on switches the ranking tab off; unlike the ranking tab, it sends
        // no request.
        m_togInfo.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                togRank.isOn = false;
                MgrHelper.Sound.PlayOnClick();
            }
        });

        // The ranking panel starts hidden, so the first view is the info tab.
        m_panRank.gameObject.SetActive(false);
    }

    /// <summary>
    /// Order matters: ShowInfo sets leftCost and the slider maximum before SetTextCost(0) resets
    /// the amount labels, and the slider is zeroed last. Turning the info toggle on raises its
    /// listener when it was off, which switches the rank toggle off and plays the click sound.
    /// </summary>
    public override void Active()
    {
        base.Active();

        m_togInfo.isOn = true;
        ShowInfo();

        SetTextCost(0);
        m_slider.value = 0;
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
