/*
 * A profile panel that looks up its widgets by child name in Awake and fills them from a
 * UserResResult passed to SetUserInfo. The constructor registers UserInfoViewCommand under
 * "COMMAND_USER_INFO", and Awake then sends that notification with the view itself as the body.
 * Active broadcasts "VIEW_USER_INFO_SET_DATA" right away and again when UserProxy.SendUserGet
 * calls back, then pops the content in. SetUserInfo fills the avatar, level, experience, guild,
 * talents, title, buff rows and match counts. Every setter reads fields that stay null until Awake
 * has run.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserInfoView : UIView
{
    #region avatar

    /// <summary>
    /// Despite the region it sits in, this field is looked up under the "stat" node in Awake.
    /// </summary>
    Text m_avatarName;
    Image m_avatarIcom;

    #endregion

    #region info

    TextMeshProUGUI m_infoLvevl;
    /// <summary>
    /// Full-level marker toggled by SetLevelFull; it is shown only when IsLevelFull holds.
    /// </summary>
    Transform fullLevelTrans;
    TextMeshProUGUI m_infoExpValue;
    Image m_infoExpBar;

    Text m_txtGuildName;

    #region 称号

    /// <summary>
    /// Container for the title object; SetTitle clears its children and adds a new one on each
    /// call.
    /// </summary>
    Transform m_infoTitle;

    #endregion

    #region vip

    /// <summary>
    /// Hidden in Awake and shown only through SetVip(true).
    /// </summary>
    Image m_infoVip;

    #endregion

    #endregion

    #region state

    /// <summary>
    /// Filled with info.trophy in SetUserInfo.
    /// </summary>
    TextMeshProUGUI m_stateWinCount;
    /// <summary>
    /// Looked up from the view root, not from the "bg_content" node, and filled with
    /// gameStat.loseCount.
    /// </summary>
    TextMeshProUGUI m_stateLostCount;
    TextMeshProUGUI m_infoGiftPoint;
    TextMeshProUGUI m_stateDisconnectCount;
    /// <summary>
    /// Shows a localized prefix followed by gameStat.last100WinRate.
    /// </summary>
    TextMeshProUGUI m_last100WinRate;

    /// <summary>
    /// Parent of the buff rows; SetInfoBuff clears it and rebuilds every row on each call.
    /// </summary>
    Transform m_buffContent;
    /// <summary>
    /// Row prototype that is cloned once per buff; Awake moves it out of m_buffContent so clearing
    /// that node leaves it in place.
    /// </summary>
    Transform m_buffItemTemplate;

    #endregion

    /// <summary>
    /// Three talent slots, matching the scene children "skill_01" to "skill_03".
    /// </summary>
    SkillIconItem[] skillItemAry;

    /// <summary>
    /// Registering the command here means it already exists when Awake sends "COMMAND_USER_INFO".
    /// </summary>
    public UserInfoView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_UserInfo";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("COMMAND_USER_INFO", typeof(UserInfoViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        AppFacade.Instance.SendNotification("COMMAND_USER_INFO", this);

        #region avatar init

        Transform avatarTrans = GoHelper.Get<Transform>(transform, "avatar");
        m_avatarIcom = GoHelper.Get<Image>(avatarTrans, "img_head");

        #endregion

        #region info init

        Transform infoTrans = GoHelper.Get<Transform>(transform, "stat");

        //名字
        m_avatarName = GoHelper.Get<Text>(infoTrans, "txt_name");

        //等级
        m_infoLvevl = GoHelper.Get<TextMeshProUGUI>(infoTrans, "txt_levele");

        //满级
        fullLevelTrans = infoTrans.Find("img_lv_bar_bg/img_full_lv");
        // Runs right after the Find so the full-level marker starts hidden; a missing path leaves
        // fullLevelTrans null and this call would throw.
        SetLevelFull(false);

        //经验值条
        m_infoExpValue = GoHelper.Get<TextMeshProUGUI>(infoTrans, "txt_exp");
        m_infoExpBar = GoHelper.Get<Image>(infoTrans, "img_lv_bar");

        //帮会名称
        m_txtGuildName = GoHelper.Get<Text>(transform, "txt_guild_name");

        //称号
        m_infoTitle = GoHelper.Get<Transform>(transform, "node_title");

        //vip
        m_infoVip = transform.Find("node_content/play_info/img_vip_bg").GetComponent<Image>();
        m_infoVip.gameObject.SetActive(false);

        //技能
        Transform play_infoTrans = transform.Find("node_content/play_info");
        // The length set here drives both the lookup loop below and the talent loop in
        // SetInfoUser.
        skillItemAry = new SkillIconItem[3];
        Transform skillTrans = play_infoTrans.Find("img_bg_skill/grid");
        for (int i = 0; i < skillItemAry.Length; i++)
        {
            // The format pads with a literal zero: i = 0 gives "skill_01" and i = 2 gives
            // "skill_03".
            Transform item = skillTrans.Find(string.Format("skill_0{0}", (i + 1)));
            SkillIconItem skillItem = new SkillIconItem(item);
            // Each slot starts hidden; SetInfoUser shows only the slots that receive a talent.
            skillItem.JustHide();
            skillItemAry[i] = skillItem;
        }

        #endregion

        #region state init

        Transform stateTrans = GoHelper.Get<Transform>(transform, "bg_content");

        //总计
        m_stateWinCount = GoHelper.Get<TextMeshProUGUI>(stateTrans, "txt_winning_1");

        //逃跑数
        m_stateLostCount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lose_1");

        //人气度
        m_infoGiftPoint = GoHelper.Get<TextMeshProUGUI>(stateTrans, "txt_char_1");

        //掉线
        m_stateDisconnectCount = GoHelper.Get<TextMeshProUGUI>(stateTrans, "txt_runoff");

        //最近十场比赛胜率
        m_last100WinRate = GoHelper.Get<TextMeshProUGUI>(transform, "txt_win");

        //传力增益
        m_buffContent = GoHelper.Get<Transform>(transform, "buff_content");
        // The buff template is found under m_buffContent, then disabled and moved under
        // varBridge.ViewTemplateRoot.
        m_buffItemTemplate = GoHelper.Get<Transform>(m_buffContent, "item_buff");
        m_buffItemTemplate.gameObject.SetActive(false);
        m_buffItemTemplate.SetParent(varBridge.ViewTemplateRoot);

        #endregion

        #region 按钮注册

        //修改名字
        TButton btnModifyInfo = GoHelper.Get<TButton>(transform, "btn_modfiy_info");
        // These buttons only open other views and pass no data to them.
        btnModifyInfo.onClick.AddListener(() =>
        {
            UIMgr.Instance.Show<ModifyUserInfoView>();
        });

        //修改称号
        TButton btnChangeTitle = GoHelper.Get<TButton>(transform, "btn_change_title");
        btnChangeTitle.onClick.AddListener(() =>
        {
            UIMgr.Instance.Show<ChangeTitleView>();
        });

        #endregion
    }

    public override void Active()
    {
        base.Active();
        // The first notification fills the panel with whatever data is current when it opens; the
        // one in the callback repeats it after the user request returns.
        AppFacade.Instance.SendNotification("VIEW_USER_INFO_SET_DATA");

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        userProxy.SendUserGet(() =>
        {
            AppFacade.Instance.SendNotification("VIEW_USER_INFO_SET_DATA");
        });
        // Plays the pop-in on "node_content", the same node that Hide() fades out.
        PopupHelper.Popup(this, transform.Find("node_content"), true);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // base.Hide is deferred into the fade callback, so the view stays active until the fade
        // finishes.
        PopupHelper.Fade(this, transform.Find("node_content"), () => { base.Hide(); });
    }

    /// <summary>
    /// Fades the "pan_content" node, then hides and invokes callback, which is called directly and
    /// so must not be null.
    /// </summary>
    public void Hide(TweenCallback callback)
    {
        PopupHelper.Fade(this, transform.Find("pan_content"), () =>
        {
            base.Hide();
            callback();
        });
    }

    public void SetName(string newName)
    {
        UIHelper.SetText(m_avatarName, newName);
    }

    public void SetAvatar(int id)
    {
        // Uses Unity's object truth test, so an unassigned or destroyed Image is skipped.
        if (m_avatarIcom)
        {
            m_avatarIcom.sprite = AtlasUtil.GetAvatar(id);
        }
    }

    public void SetVip(bool vipLevel)
    {
        if (m_infoVip != null)
        {
            // Clearing the material sends the badge back to the default UI material before it is
            // shown or hidden.
            m_infoVip.material = null;
            m_infoVip.gameObject.SetActive(vipLevel);
        }
    }

    /// <summary>
    /// expLevelMax is the experience needed for the current level; info.gameStat and info.buff must
    /// be non-null, since both are dereferenced without checks.
    /// </summary>
    public void SetUserInfo(UserResResult info, int expLevelMax)
    {
        SetValue_InfoAvatar(info);
        SetInfoUser(info, expLevelMax);
        SetInfoBuff(info);

        UIHelper.SetText(m_stateWinCount, info.trophy.ToString());
        UIHelper.SetText(m_stateLostCount, info.gameStat.loseCount.ToString());
        UIHelper.SetText(m_stateDisconnectCount, info.gameStat.disconnectCount.ToString());
        UIHelper.SetText(m_last100WinRate, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_user_last_100_rate"), info.gameStat.last100WinRate.ToString()));
    }

    void SetValue_InfoAvatar(UserResResult info)
    {
        SetName(info.name);
        SetAvatar(info.role);
    }

    void SetInfoUser(UserResResult info, int expLevelMax)
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;

        UIHelper.SetText(m_infoLvevl, string.Format("{0}", info.level));
        UIHelper.SetText(m_infoExpValue, string.Format("{0}/{1}", info.exp, expLevelMax));
        // The float cast avoids integer division: exp 30 with max 120 gives 0.25. Zero experience
        // or a zero max gives 0.01, which also avoids dividing by zero.
        m_infoExpBar.fillAmount = (info.exp > 0 && expLevelMax > 0) ? (float)info.exp / expLevelMax : 0.01f;
        SetTitle(info.title);

        // A positive Gid is treated as guild membership; otherwise the localized "no guild" text
        // is shown.
        if (guildProxy.Gid > 0)
        {
            UIHelper.SetText(m_txtGuildName, guildProxy.Info.profile.name);
        }
        else
        {
            UIHelper.SetText(m_txtGuildName, I18nCfg.GetI18n("txt_no_guild"));
        }
        UIHelper.SetText(m_infoGiftPoint, string.Format("{0}", info.giftPoint));
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        var roleCfgTemplate = servProxy.Cfg.role;
        var talentList = new System.Collections.Generic.List<RoleTalentTemplateVo>();
        // Entries with no talent, a talent type id of 0, or no matching role template are skipped,
        // so the list holds only displayable talents in talentGrid's enumeration order.
        foreach (var item in info.talentGrid)
        {
            var tmpTalent = item.Value.talent;
            if (tmpTalent == null || tmpTalent.talentTypeId == 0) continue;
            var roleTemp = roleCfgTemplate.GetRoleTalent(tmpTalent.talentTypeId);
            if (roleTemp == null) continue;
            talentList.Add(roleTemp);
        }
        
        // With 2 talents, slots 0 and 1 are filled and shown and slot 2 is hidden; with 5 talents,
        // the last two are ignored.
        for (int i = 0; i < skillItemAry.Length; i++)
        {
            if (i < talentList.Count)
            {
                skillItemAry[i].SetValue(talentList[i]);
                skillItemAry[i].JustShow();
            }
            else
            {
                skillItemAry[i].JustHide();
            }
        }

        // Runs last, so at full level it overrides the fill and text set above. With max_level 60,
        // level 60 sets the bar to 1 and blanks the text.
        if(IsLevelFull(info, servProxy))
        {
            SetLevelFull(true);
            m_infoExpBar.fillAmount = 1;
            UIHelper.SetText(m_infoExpValue, string.Empty);
        }
        else
        {
            SetLevelFull(false);
        }
    }

    public void SetTitle(int title)
    {
        // Clears the old title first so repeated calls never stack title objects.
        GoHelper.ClearChild(m_infoTitle);
        GameObject titleGo = PathUtil.GetTitleGo(TitleCfg.GetImgName(title));
        titleGo.transform.SetParent(m_infoTitle);
        titleGo.transform.localPosition = Vector3.one;
        titleGo.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Builds five rows from the template: four timed buffs and one VIP row. Each timed row is
    /// queued in trOns and handed to TimerHelper with its buff value. That callback grays the icon,
    /// hides the state label and moves the row to the end. The final loop inserts each queued row
    /// as the first sibling, which reverses the queue order.
    /// </summary>
    void SetInfoBuff(UserResResult info)
    {
        GoHelper.ClearChild(m_buffContent);

        int now = TJTimeMgr.Instance.GetServerTime();
        List<Transform> trOns = new List<Transform>();
        List<Transform> trOffs = new List<Transform>();

        {
            string str = I18nCfg.GetI18nWithLang("txt_user_double_exp");
            // Each row is a fresh clone because ClearChild above has emptied m_buffContent.
            Transform buffItem = Transform.Instantiate<Transform>(m_buffItemTemplate);

            Image img_buff_icon = GoHelper.Get<Image>(buffItem, "img_icon");
            img_buff_icon.sprite = AtlasUtil.GetCommonImage("but_3");
            img_buff_icon.SetNativeSize();

            TextMeshProUGUI name = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_name");
            UIHelper.SetText(name, str);

            TextMeshProUGUI txtState = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_state");

            trOns.Add(buffItem);
            TimerHelper.AddCloc4TextMeshProUGUI(txtState, info.buff.doubleExp, () =>
            {
                img_buff_icon.material = PathUtil.GetGrayMaterial();
                txtState.gameObject.SetActive(false);

                buffItem.gameObject.SetActive(true);
                buffItem.SetParent(m_buffContent);
                buffItem.SetAsLastSibling();
                buffItem.localPosition = Vector3.zero;
                buffItem.localScale = Vector3.one;
            });
        }
        {
            string str = I18nCfg.GetI18nWithLang("txt_user_card_count");
            Transform buffItem = Transform.Instantiate<Transform>(m_buffItemTemplate);

            Image img_buff_icon = GoHelper.Get<Image>(buffItem, "img_icon");
            img_buff_icon.sprite = AtlasUtil.GetCommonImage("but_4");
            img_buff_icon.SetNativeSize();

            TextMeshProUGUI name = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_name");
            UIHelper.SetText(name, str);

            TextMeshProUGUI txtState = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_state");

            trOns.Add(buffItem);
            TimerHelper.AddCloc4TextMeshProUGUI(txtState, info.buff.countCard, () =>
            {
                img_buff_icon.material = PathUtil.GetGrayMaterial();
                txtState.gameObject.SetActive(false);

                buffItem.gameObject.SetActive(true);
                buffItem.SetParent(m_buffContent);
                buffItem.SetAsLastSibling();
                buffItem.localPosition = Vector3.zero;
                buffItem.localScale = Vector3.one;
            });
        }


        {
            string str = I18nCfg.GetI18nWithLang("txt_user_history_record");
            Transform buffItem = Transform.Instantiate<Transform>(m_buffItemTemplate);

            Image img_buff_icon = GoHelper.Get<Image>(buffItem, "img_icon");
            img_buff_icon.sprite = AtlasUtil.GetCommonImage("but_5");
            img_buff_icon.SetNativeSize();

            TextMeshProUGUI name = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_name");
            UIHelper.SetText(name, str);

            TextMeshProUGUI txtState = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_state");

            trOns.Add(buffItem);
            // The three timed blocks around this one repeat the same steps; only the i18n key,
            // icon sprite and buff field differ.
            TimerHelper.AddCloc4TextMeshProUGUI(txtState, info.buff.historyRecord, () =>
            {
                img_buff_icon.material = PathUtil.GetGrayMaterial();
                txtState.gameObject.SetActive(false);

                buffItem.gameObject.SetActive(true);
                buffItem.SetParent(m_buffContent);
                buffItem.SetAsLastSibling();
                buffItem.localPosition = Vector3.zero;
                buffItem.localScale = Vector3.one;
            });
        }
        {
            string str = I18nCfg.GetI18nWithLang("txt_user_high_level_ai_auto");
            Transform buffItem = Transform.Instantiate<Transform>(m_buffItemTemplate);

            Image img_buff_icon = GoHelper.Get<Image>(buffItem, "img_icon");
            img_buff_icon.sprite = AtlasUtil.GetCommonImage("but_6");
            img_buff_icon.SetNativeSize();

            TextMeshProUGUI name = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_name");
            UIHelper.SetText(name, str);

            TextMeshProUGUI txtState = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_state");

            trOns.Add(buffItem);
            TimerHelper.AddCloc4TextMeshProUGUI(txtState, info.buff.highLevelAiAuto, () =>
            {
                img_buff_icon.material = PathUtil.GetGrayMaterial();
                txtState.gameObject.SetActive(false);

                buffItem.gameObject.SetActive(true);
                buffItem.SetParent(m_buffContent);
                buffItem.SetAsLastSibling();
                buffItem.localPosition = Vector3.zero;
                buffItem.localScale = Vector3.one;
            });
        }

        {
            string vipStr = I18nCfg.GetI18nWithLang("txt_user_vip_power");
            Transform buffItem = Transform.Instantiate<Transform>(m_buffItemTemplate);
            Image img_buff_icon = GoHelper.Get<Image>(buffItem, "img_icon");
            img_buff_icon.sprite = AtlasUtil.GetCommonImage("but_2");
            img_buff_icon.SetNativeSize();

            TextMeshProUGUI name = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_name");
            UIHelper.SetText(name, vipStr);

            TextMeshProUGUI txtState = GoHelper.Get<TextMeshProUGUI>(buffItem, "txt_state");
            // A VIP row gets the time text and joins the queue; a non-VIP row is grayed and
            // appended to the end at once, like an expired timed row.
            if (info.vip)
            {
                UIHelper.SetText(txtState, I18nCfg.GetI18nWithLang("txt_user_vip_time"));
                trOns.Add(buffItem);
            }
            else
            {
                img_buff_icon.material = PathUtil.GetGrayMaterial();
                txtState.gameObject.SetActive(false);

                buffItem.gameObject.SetActive(true);
                buffItem.SetParent(m_buffContent);
                buffItem.SetAsLastSibling();
                buffItem.localPosition = Vector3.zero;
                buffItem.localScale = Vector3.one;
            }
        }


        // SetAsFirstSibling prepends each row, so the queue [doubleExp, card, history, ai, vip]
        // ends up ordered vip, ai, history, card, doubleExp, followed by any rows already
        // appended.
        foreach (Transform go in trOns)
        {
            go.gameObject.SetActive(true);
            go.SetParent(m_buffContent);
            go.SetAsFirstSibling();
            go.localPosition = Vector3.zero;
            go.localScale = Vector3.one;
        }
    }

    private void SetLevelFull(bool isFull)
    {
        // fullLevelTrans comes from Awake, so this must not run before it.
        fullLevelTrans.gameObject.SetActive(isFull);
    }

    private bool IsLevelFull(UserResResult info, ServCfgProxy servProxy)
    {
        // Uses >=, so any level at or above the server's max_level counts as full.
        return info.level >= servProxy.Cfg.User.max_level;
    }
}
