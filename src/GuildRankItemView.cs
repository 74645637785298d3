/*
 * Builds one row of the guild ranking list and fills it from the properties set on it. BindWidgets
 * must run first: it finds the child widgets by name, wires the avatar click and takes the shared
 * reward template out of the row. After the properties are assigned, InitNormalView or
 * InitNullGuildView fills the widgets. InitNormalView shows the rank, the rank-change arrows, the
 * texts and one reward entry per resolvable reward. InitNullGuildView shows the invalid-rank image
 * with no arrows and no rewards.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildRankItemView : MonoBehaviour {

    #region 全局变量

    //第一个参赛者前面图标
    private Transform m_rankValue;

    //除第一个参赛者前图标用image显示
    private Image m_imgRankValueBg;

    //显示排名值
    private TMPro.TextMeshProUGUI m_txtRankValue;

    //排名上升标记节点
    private Transform m_rankChangeUp;

    //排名下降标记节点
    private Transform m_rankChangeDown;

    //显示等级
    private TMPro.TextMeshProUGUI m_txtLevel;

    //显示名称
    private Text m_txtName;

    //显示图片图标
    private Image m_imgGuild;

    //显示公会文本
    private TMPro.TextMeshProUGUI m_txtGuild;

    //显示公会名称
    private Text m_txtGuildName;

    //显示值 
    private TMPro.TextMeshProUGUI m_txtValue;

    //显示头像
    private Image m_headIcon;

    private TButton m_userInfoBtn;

    //奖励节点
    private Transform m_rewardContent;

    /// <summary>
    /// Static, so one template is shared by every row of this class. Only the first row whose
    /// content_reward holds an item_reward fills it, and later rows reuse it.
    /// </summary>
    private static Transform m_rewardTemplate = null;

    #endregion

    /// <summary>
    /// The avatar click handler reads this when clicked, not when bound, so reassigning it on a
    /// reused row changes the profile that opens.
    /// </summary>
    public BriefUserInfoVo UserInfo { get; set; }

    public int role { get; set; }

    public int Level { get; set; }

    public string Country { get; set; }

    public string Value { get; set; }

    public int Rank { get; set; }
    public int LastRank { get; set; }

    public List<RewardCfgVo> Reward { get; set; }

    public void BindWidgets()
    {
        m_rankValue = GoHelper.Get<Transform>(transform, "img_bg_rank3");
        m_imgRankValueBg = GoHelper.Get<Image>(transform, "img_rank");
        // The rank number lives under m_rankValue, so hiding m_rankValue also hides the number.
        m_txtRankValue = GoHelper.Get<TMPro.TextMeshProUGUI>(m_rankValue, "txt_rank");

        m_rankChangeUp = GoHelper.Get<Transform>(transform, "img_rank_up");
        m_rankChangeDown = GoHelper.Get<Transform>(transform, "img_rank_down");

        m_txtLevel = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_lv_play");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_headIcon = GoHelper.Get<Image>(transform, "img_avatar");
        m_userInfoBtn = GoHelper.Get<TButton>(transform, "img_bg_avatar");

        m_imgGuild = GoHelper.Get<Image>(transform, "img_guild_1");
        m_txtGuild = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_guild_1");    //公会文本，不用查
        m_txtGuildName = GoHelper.Get<Text>(transform, "txt_guild_name");
        m_txtValue = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_coin_num");

        // The guild label always reads the localized "leader" text followed by a colon.
        UIHelper.SetText(m_txtGuild, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("leader"), ":"));
        // 创建公会榜 会长没有图标
        m_imgGuild.gameObject.SetActive(false);
        // 默认点击事件
        if (m_userInfoBtn != null)
        {
            UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            m_userInfoBtn.onClick.RemoveAllListeners();
            // Existing listeners are removed first, so calling BindWidgets again does not stack
            // handlers. A click on your own row (same uid as the cached user proxy) opens your own
            // profile; any other uid opens the other-player view.
            m_userInfoBtn.onClick.AddListener(() =>
            {
                if (proxy.UserInfo.uid == UserInfo.uid)
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<UserInfoView>();
                }
                else
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(UserInfo.uid, false);
                }
            });
        }

        m_rewardContent = GoHelper.Get<Transform>(transform, "content_reward");

        // The first row detaches item_reward, unparents it and deactivates it, so later rows can
        // clone it and it never shows as a real entry.
        if (m_rewardContent != null && m_rewardTemplate == null)
        {
            m_rewardTemplate = GoHelper.Get<Transform>(m_rewardContent, "item_reward");
            if (m_rewardTemplate != null)
            {
                m_rewardTemplate.SetParent(null);
                m_rewardTemplate.gameObject.SetActive(false);
            }
        }
        // Clears the content so a row starts with no reward entries, whether or not it supplied
        // the template.
        GoHelper.ClearChild(m_rewardContent);
    }

    public void InitNormalView()
    {
        // Clearing first keeps repeated calls from piling up reward entries.
        GoHelper.ClearChild(m_rewardContent);
        // Zero or negative means unranked: the number is hidden and the invalid-rank image is
        // shown. The arrows are not touched on this path and keep their previous state.
        if (Rank <= 0)
        {
            m_rankValue.gameObject.SetActive(false);
            m_imgRankValueBg.gameObject.SetActive(true);
            m_imgRankValueBg.sprite = AtlasUtil.GetCommonImage(RankConst.ImgRankInvalid);
        }
        else
        {
            m_rankValue.gameObject.SetActive(true);
            // Ranks 1 to ImgRankBg.Length (three entries) get a medal sprite, e.g. Rank 2 uses
            // ImgRankBg[1], "rank_2". Rank 4 and above shows the number as text instead.
            if (Rank <= RankConst.ImgRankBg.Length)
            {
                m_txtRankValue.gameObject.SetActive(false);
                m_imgRankValueBg.gameObject.SetActive(true);
                m_imgRankValueBg.sprite = AtlasUtil.GetCommonImage(RankConst.ImgRankBg[Rank - 1]);
            }
            else
            {
                m_imgRankValueBg.gameObject.SetActive(false);
                m_txtRankValue.gameObject.SetActive(true);
                UIHelper.SetText(m_txtRankValue, Rank.ToString());
            }
            
            //开关
            if (Rank > 0)
            {
                // A smaller number means a better place. With no previous rank (LastRank <= 0), or
                // a move such as 5 to 3, the up arrow shows.
                if (LastRank <= 0 || LastRank > Rank)
                {
                    m_rankChangeUp.gameObject.SetActive(true);
                    m_rankChangeDown.gameObject.SetActive(false);
                }
                else
                {
                    // A move to a larger number, such as 2 to 4, shows the down arrow. An
                    // unchanged rank shows neither arrow.
                    if ((Rank <= 0 && LastRank > 0) || (LastRank > 0 && LastRank < Rank))
                    {
                        m_rankChangeUp.gameObject.SetActive(false);
                        m_rankChangeDown.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_rankChangeUp.gameObject.SetActive(false);
                        m_rankChangeDown.gameObject.SetActive(false);
                    }
                }
            }
        }
        
        // Checked through Unity's object bool conversion, so a row without the level widget is
        // skipped.
        if (m_txtLevel)
        {
            UIHelper.SetText(m_txtLevel, Level.ToString());
        }

        m_txtGuild.gameObject.SetActive(true);

        // The txt_name widget gets the guild name and the txt_guild_name widget gets the user
        // name.
        UIHelper.SetText(m_txtName, UserInfo.guildName);
        UIHelper.SetText(m_txtGuildName, UserInfo.name);
        UIHelper.SetText(m_txtValue, Value);

        // An empty guild name replaces the txt_guild_name text with a localized placeholder.
        if (UserInfo.guildName == string.Empty)
            UIHelper.SetText(m_txtGuildName, I18nCfg.GetI18n("txt_guild_name_null"));

        m_headIcon.sprite = AtlasUtil.GetAvatar(role);

        // No reward entries are built when Reward is null or no template was found.
        if (Reward != null && m_rewardTemplate != null)
        {
            foreach (RewardCfgVo reward in Reward)
            {
                ItemGeneralVo item = ItemUtil.GetItemGeneralVo(reward);
                if (item != null)
                {
                    // Clones start inactive like the template, so they are activated. Their scale
                    // is reset to one because SetParent keeps the world transform by default.
                    Transform go = GameObject.Instantiate(m_rewardTemplate);
                    go.SetParent(m_rewardContent);
                    go.gameObject.SetActive(true);
                    go.localScale = Vector3.one;

                    Image imgBg = GoHelper.Get<Image>(go, "img_icon");
                    if (imgBg != null)
                    {
                        imgBg.sprite = item.GetIconSprite();
                    }
                    Text textNum = GoHelper.Get<Text>(go, "txt_reward");
                    if (textNum != null)
                    {
                        // Quantity is shown with a prefix, e.g. 5 becomes "x 5".
                        UIHelper.SetText(textNum, string.Format("x {0}", reward.quantity));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewards are cleared and the rank change arrows are hidden. m_rankValue keeps whatever state
    /// a previous call left.
    /// </summary>
    public void InitNullGuildView() {
        GoHelper.ClearChild(m_rewardContent);
        m_imgRankValueBg.gameObject.SetActive(true);
        m_imgRankValueBg.sprite = AtlasUtil.GetCommonImage(RankConst.ImgRankInvalid);

        m_rankChangeUp.gameObject.SetActive(false);
        m_rankChangeDown.gameObject.SetActive(false);

        m_headIcon.sprite = AtlasUtil.GetAvatar(role);
        UIHelper.SetText(m_txtName, UserInfo.name);
        UIHelper.SetText(m_txtGuildName, UserInfo.guildName);
        // The guild label shows only when a guild name exists. Otherwise the guild-name text
        // becomes the localized placeholder.
        m_txtGuild.gameObject.SetActive(UserInfo.guildName != string.Empty);
        if (UserInfo.guildName == string.Empty)
            UIHelper.SetText(m_txtGuildName, I18nCfg.GetI18n("txt_guild_name_null"));
        UIHelper.SetText(m_txtValue, Value);
        UIHelper.SetText(m_txtLevel, Level.ToString());
    }
}
