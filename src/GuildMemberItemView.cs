/*
 * Full member row with a settings button. BindWidgets caches widgets and wires the avatar and
 * settings buttons once; after that the owner sets MemberInfo and calls ShowInfo for each member
 * shown. ShowInfo fills level, name, trophies, total contribution, role and online status the same
 * way as the single-line row. It also decides whether the settings button is visible for this
 * viewer and member.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 成员条目item
/// </summary>
public class GuildMemberItemView : MonoBehaviour
{
    /// <summary>
    /// Assigned before ShowInfo; the button handlers read it when clicked, so a reused row acts on
    /// its current member.
    /// </summary>
    public GuildMemberVo MemberInfo;
    private TButton avatarBtn;
    private Image m_avatar;
    private TextMeshProUGUI m_txtLevel;
    private Text m_txtName;
    private Text m_txtPosition;
    private TextMeshProUGUI m_txtContribution;
    private TextMeshProUGUI m_txtInvestCoin;
    private Image m_imgOnline;
    private TextMeshProUGUI m_txtOnline;
    private Button m_btnSetting;

    public void ShowInfo()
    {
        UserProxy userOpt = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        //
        BriefUserInfoVo user = MemberInfo.profile;
        // Time since last activity by the server clock; under 500 picks img_line_2, otherwise
        // img_line_3, so 499 gives img_line_2 and 500 gives img_line_3, and isOnline forces
        // img_line_2.
        int offlineTime = TJTimeMgr.Instance.GetServerTime() - user.lastDateline;
        string res = offlineTime < 500 ? "img_line_2" : "img_line_3";
        if (user.isOnline)
        {
            res = "img_line_2";
        }
        m_avatar.sprite = AtlasUtil.GetAvatar(user.role);
        UIHelper.SetText(m_txtLevel, user.level.ToString());
        UIHelper.SetText(m_txtName, user.name);
        UIHelper.SetText(m_txtContribution, user.trophy.ToString());
        UIHelper.SetText(m_txtInvestCoin, MemberInfo.totalContribution.ToString());
        m_imgOnline.sprite = AtlasUtil.GetCommonImage(res);

        // Offline members show their last-seen time inside a rich-text color tag; online members
        // show the localized online label.
        LanguageVo mialstr = TimeHelper.Timestamp2MialTime(user.lastDateline);
        LanguageVo rtext = MultLanguageUtil.Append(new LanguageVo("<color=#b93826>"), mialstr);
        rtext = MultLanguageUtil.Append(rtext, new LanguageVo("</color>"));
        LanguageVo offline = user.isOnline ? I18nCfg.GetI18n("txt_online") : rtext;
        UIHelper.SetText(m_txtOnline, offline);
        UIHelper.SetText(m_txtPosition, GuildUtil.GetPositionName(MemberInfo.role));
        // The settings button needs all three conditions: the member is not the viewer, the
        // viewer's role passes CanKickLowMember, and the member is not the leader; for example, a
        // leader viewing their own row never sees it.
        m_btnSetting.gameObject.SetActive(userOpt.UserInfo.uid != user.uid && GuildUtil.CanKickLowMember(guildOpt.UserInfoResult.role) && MemberInfo.role != GuildConst.Leader);
    }

    public void BindWidgets()
    {
        // The avatar button is found or added here once per bind, unlike the single-line row,
        // which rewires it on each ShowInfo.
        Transform tranImgRoot = GoHelper.Get<Transform>(transform, "img_bg_avatar");
        avatarBtn = tranImgRoot.GetComponent<TButton>();
        if (avatarBtn == null)
        {
            avatarBtn = tranImgRoot.gameObject.AddComponent<TButton>();
        }

        // Clearing first keeps a repeated bind from stacking handlers.
        avatarBtn.onClick.RemoveAllListeners();
        avatarBtn.onClick.AddListener(() =>
        {
            if (MemberInfo == null)
            {
                return;
            }

            UserProxy user2 = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            if (user2.UserInfo.uid == MemberInfo.profile.uid)
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<UserInfoView>();
            }
            else
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(MemberInfo.profile.uid);
            }
        });
        m_avatar = GoHelper.Get<Image>(transform, "img_avatar");
        m_txtLevel = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv_play");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_txtPosition = GoHelper.Get<Text>(transform, "txt_position");
        m_txtContribution = GoHelper.Get<TextMeshProUGUI>(transform, "txt_value_num");
        m_txtInvestCoin = GoHelper.Get<TextMeshProUGUI>(transform, "txt_funds_num");
        m_imgOnline = GoHelper.Get<Image>(transform, "img_online");
        m_txtOnline = GoHelper.Get<TextMeshProUGUI>(transform, "txt_status_2");
        m_btnSetting = GoHelper.Get<Button>(transform, "btn_set_menber");
        // This listener is added without clearing, so BindWidgets should run once per row object.
        m_btnSetting.onClick.AddListener(OnClickSetting);

        TButton btnClick = GoHelper.Get<TButton>(transform, "img_bg_avatar");
        // This listener replaces the one above on the same avatar button, so one click runs the
        // profile logic once.
        btnClick.onClick.RemoveAllListeners();
        btnClick.onClick.AddListener(() =>
        {
            if (MemberInfo == null)
            {
                return;
            }

            UserProxy user2 = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            if (user2.UserInfo.uid == MemberInfo.profile.uid)
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<UserInfoView>();
            }
            else
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(MemberInfo.profile.uid);
            }
        });
    }

    /// <summary>
    /// 玩家设置按钮
    /// </summary>
    private void OnClickSetting()
    {
        // Opens the settings window with this member; the mediator later closes it and reopens the
        // member list on VIEW_GUILD_MEMBER_SET_DATE.
        SingletonMonoBehaviour<UIMgr>.Instance.Show<GuildMemberSetView>(MemberInfo);
    }
}
