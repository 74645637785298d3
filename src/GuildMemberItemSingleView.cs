/*
 * Single-line member row. Once MemberInfo is set and BindWidgets has run, ShowInfo fills the
 * avatar, level, name, trophy count, total contribution, role label and icon, and online status.
 * It also attaches the avatar click handler, which opens the player's own info window or another
 * player's profile.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 成员条目item - 单行用
/// </summary>
public class GuildMemberItemSingleView : MonoBehaviour
{
    /// <summary>
    /// Assigned by the owner before ShowInfo; the avatar click handler reads it again at click
    /// time.
    /// </summary>
    public GuildMemberVo MemberInfo;
    private TextMeshProUGUI m_txtLevel;
    private Text m_txtName;
    private Text m_txtPosition;
    private Image m_imgPosition;
    private TButton avatarBtn;
    private TextMeshProUGUI m_txtContribution;
    private TextMeshProUGUI m_txtInvestCoin;
    private Image m_imgOnline;
    private TextMeshProUGUI m_txtOnline;
    private Image m_avatar;

    public void ShowInfo()
    {
        UserProxy userOpt = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        //
        BriefUserInfoVo user = MemberInfo.profile;
        // Time elapsed since the member's last activity, in the units of the server clock.
        int offlineTime = TJTimeMgr.Instance.GetServerTime() - user.lastDateline;
        // Under 500 counts as recently active and gets img_line_2; for example server time 10000
        // with lastDateline 9700 gives 300 and img_line_2, while 9400 gives 600 and img_line_3.
        // The isOnline flag then overrides to img_line_2.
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

        // An offline member's last-seen time is wrapped in a rich-text color tag; an online member
        // shows the localized online label instead.
        LanguageVo mialstr = TimeHelper.Timestamp2MialTime(user.lastDateline);
        LanguageVo rtext = MultLanguageUtil.Append(new LanguageVo("<color=#b93826>"), mialstr);
        rtext = MultLanguageUtil.Append(rtext, new LanguageVo("</color>"));
        LanguageVo offline = user.isOnline ? I18nCfg.GetI18n("txt_online") : rtext;
        UIHelper.SetText(m_txtOnline, offline);
        UIHelper.SetText(m_txtPosition, GuildUtil.GetPositionName(MemberInfo.role));

        // Only the leader and co-leader get a role icon; the icon is re-enabled first so that a
        // reused row which hid it can show it again.
        m_imgPosition.gameObject.SetActive(true);
        if (MemberInfo.role == GuildConst.Leader)
        {
            m_imgPosition.sprite = AtlasUtil.GetItemMiniIcon("img_guild_17");
        }
        else if (MemberInfo.role == GuildConst.Coleader)
        {
            m_imgPosition.sprite = AtlasUtil.GetItemMiniIcon("img_guild_18");
        }
        else
        {
            m_imgPosition.gameObject.SetActive(false);
        }

        // The avatar button is found, or added if missing, on each ShowInfo rather than in
        // BindWidgets.
        Transform tranImgRoot = GoHelper.Get<Transform>(transform, "img_bg_avatar");
        avatarBtn = tranImgRoot.GetComponent<TButton>();
        if (avatarBtn == null)
        {
            avatarBtn = tranImgRoot.gameObject.AddComponent<TButton>();
        }

        // Listeners are cleared before adding, so repeated ShowInfo calls on a reused row leave
        // exactly one handler.
        avatarBtn.onClick.RemoveAllListeners();
        avatarBtn.onClick.AddListener(() =>
        {
            // Read at click time, so the handler follows whichever member the row currently holds.
            if (MemberInfo == null)
            {
                return;
            }

            UserProxy user2 = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // Clicking one's own avatar opens the own-profile view; any other uid opens the
            // other-player view for that uid.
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

    public void BindWidgets()
    {
        // Uses a path lookup, so img_avatar must sit directly under img_bg_avatar.
        m_avatar = transform.Find("img_bg_avatar/img_avatar").GetComponent<Image>();
        m_txtLevel = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_txtPosition = GoHelper.Get<Text>(transform, "txt_position");
        m_imgPosition = GoHelper.Get<Image>(transform, "img_position");
        m_txtContribution = GoHelper.Get<TextMeshProUGUI>(transform, "txt_strength_num");
        m_txtInvestCoin = GoHelper.Get<TextMeshProUGUI>(transform, "txt_invest_num");
        m_imgOnline = GoHelper.Get<Image>(transform, "img_online");
        m_txtOnline = GoHelper.Get<TextMeshProUGUI>(transform, "txt_online");
    }

    /// <summary>
    /// 玩家设置按钮
    /// </summary>
    private void OnClickSetting()
    {
        // Opens the member settings window for this row's member.
        SingletonMonoBehaviour<UIMgr>.Instance.Show<GuildMemberSetView>(MemberInfo);
    }
}
