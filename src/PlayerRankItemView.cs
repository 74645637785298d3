/*
 * Builds one row of the player ranking list from the properties assigned to it. BindWidgets finds
 * the child widgets by name, hides the guild label, wires the avatar click and, for the first row
 * of this class, moves the shared reward template under a template root. InitView then shows the
 * rank image or number, the change arrows, the avatar, the level, the name, the guild name and the
 * value. It builds reward entries only when the rank improved or there was no previous rank.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerRankItemView :BaseRootPanel {

    #region 全局变量
    /// <summary>
    /// Static, so it is shared by every row of this class and kept under varBridge.ViewTemplateRoot
    /// once it is taken from the first row.
    /// </summary>
    private static Transform m_rewardTemplate = null;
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

    //奖励图片
    private Transform m_reward;

    //奖励节点
    private Transform m_rewardContent;
    #endregion

    #region  属性

    /// <summary>
    /// The avatar click compares UserInfo.uid with the current user's uid at click time. The guild
    /// name shown also comes from here, while the name and avatar come from UserName and AvatarID.
    /// </summary>
    public BriefUserInfoVo UserInfo { get; set; }

    public int TitleId { get; set; }

    public int UserID { get; set; }

    public string UserName { get; set; }

    public int AvatarID { get; set; }

    public int Level { get; set; }

    public string Country { get; set; }

    public string Value { get; set; }

    public int Rank { get; set; }

    public int LastRank { get; set; }

    public List<RewardCfgVo> Reward { get; set; }

    #endregion

    #region  公共方法
    public void BindWidgets()
    {
        m_rankValue = GoHelper.Get<Transform>(transform, "img_bg_rank3");
        m_imgRankValueBg = GoHelper.Get<Image>(transform, "img_rank");
        m_txtRankValue = GoHelper.Get<TMPro.TextMeshProUGUI>(m_rankValue, "txt_rank");

        m_rankChangeUp = GoHelper.Get<Transform>(transform, "img_rank_up");
        m_rankChangeDown = GoHelper.Get<Transform>(transform, "img_rank_down");

        m_txtLevel = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_lv_play");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_imgGuild = GoHelper.Get<Image>(transform, "img_guild_1");
        m_txtGuild = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_guild_1");
        m_txtGuildName = GoHelper.Get<Text>(transform, "txt_guild_name");
        m_txtValue = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_coin_num");

        m_headIcon = GoHelper.Get<Image>(transform, "img_avatar");
        m_userInfoBtn = GoHelper.Get<TButton>(transform, "img_bg_avatar");

        m_txtGuild.gameObject.SetActive(false);
        // 默认点击事件
        if (m_userInfoBtn != null)
        {
            UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            m_userInfoBtn.onClick.RemoveAllListeners();
            // Existing listeners are removed first, so rebinding does not stack handlers. Your own
            // uid opens your profile; any other uid opens the other-player view.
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
        // Only the first row with a content_reward holding item_reward moves the template out of
        // the row and deactivates it. Later rows keep their own copy inside their content, which
        // InitView clears.
        if (m_rewardContent!=null&&m_rewardTemplate == null)
        {
            m_rewardTemplate = GoHelper.Get<Transform>(m_rewardContent, "item_reward");
            if (m_rewardTemplate != null)
            {
                m_rewardTemplate.SetParent(varBridge.ViewTemplateRoot);
                m_rewardTemplate.gameObject.SetActive(false);
            }
        }
    }

    #endregion
    #region 私有方法
    public void InitView()
    {
        // Clearing first keeps repeated calls from accumulating reward entries.
        GoHelper.ClearChild(m_rewardContent);
        // Unranked (zero or negative): the invalid-rank image shows, both arrows hide and no
        // rewards are built. m_rankValue keeps its previous state.
        if (Rank <= 0)
        {
            m_txtRankValue.gameObject.SetActive(true);
            m_imgRankValueBg.gameObject.SetActive(true);
            m_imgRankValueBg.sprite = AtlasUtil.GetCommonImage(RankConst.ImgRankInvalid);
            m_rankChangeUp.gameObject.SetActive(false);
            m_rankChangeDown.gameObject.SetActive(false);
        }
        else
        {
            m_rankValue.gameObject.SetActive(true);
            // Ranks up to ImgRankBg.Length (three) use a medal sprite, e.g. Rank 1 uses "rank_1".
            // Higher ranks show the number as text.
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
                UIHelper.SetText(m_txtRankValue, string.Format("{0}", Rank));
            }
                
            //开关
            if (Rank > 0)
            {
                // No previous rank, or a move to a smaller number such as 6 to 2, shows the up
                // arrow. Only this branch calls RewardItem.
                if (LastRank <= 0 || LastRank > Rank)
                {
                    m_rankChangeUp.gameObject.SetActive(true);
                    m_rankChangeDown.gameObject.SetActive(false);

                    RewardItem();
                }
                else
                {
                    // A move to a larger number shows the down arrow. An unchanged rank shows
                    // neither. No rewards are built in either case.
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

        if (m_headIcon)
        {
            m_headIcon.sprite = AtlasUtil.GetAvatar(AvatarID);
        }
        if (m_txtLevel)
        {
            UIHelper.SetText(m_txtLevel, Level.ToString());
        }
        UIHelper.SetText(m_txtName, UserName);
        UIHelper.SetText(m_txtGuildName, UserInfo.guildName);

        // An empty guild name is replaced by a localized placeholder text.
        if (UserInfo.guildName == string.Empty)
        {
            UIHelper.SetText(m_txtGuildName, I18nCfg.GetI18n("txt_sticker_upgrade_effect_0"));
        }
        if (m_txtValue != null)
        {
            UIHelper.SetText(m_txtValue, Value);
        }
    }
    /// <summary>
    /// Clones the shared template once for each reward that resolves to an item, activates each
    /// clone and resets its scale after parenting. It then sets the icon and the plain quantity,
    /// e.g. 5 becomes "5".
    /// </summary>
    private void RewardItem()
    {
        if (Reward != null)
        {
            foreach (var rewardVo in Reward)
            {
                ItemGeneralVo item = ItemUtil.GetItemGeneralVo(rewardVo);
                if (item != null)
                {
                    Transform go = GameObject.Instantiate(m_rewardTemplate);
                    go.SetParent(m_rewardContent);
                    go.gameObject.SetActive(true);
                    go.localScale = Vector3.one;

                    Image imgBg = GoHelper.Get<Image>(go, "img_icon_reward");
                    if (imgBg != null)
                    {
                        imgBg.sprite = item.GetIconSprite();
                    }
                    var textNum = GoHelper.Get<TMPro.TextMeshProUGUI>(go, "txt_reward_num");
                    if (textNum != null)
                    {
                        UIHelper.SetText(textNum, rewardVo.quantity.ToString());
                    }

                    TButton tBtn = GoHelper.Get<TButton>(go,"reward");
                    tBtn.onClick.RemoveAllListeners();
                    // The foreach variable is captured per iteration, so each button opens the
                    // detail view for its own reward.
                    tBtn.onClick.AddListener(()=>{
                        DetailViewUtil.Open(rewardVo, null);
                    });
                }
            }
        }
    }
    #endregion
}
