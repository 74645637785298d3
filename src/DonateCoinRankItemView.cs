/*
 * Fills one row of the donation rank list, used both for scroll-list rows and for the player's own
 * row: rank badge or number, avatar, level, name, coin total and reward icons. Callers set the
 * public properties and then call InitView, which binds the widgets once on first use and redraws
 * from the properties on every call. One reward template is taken from the first row that finds
 * one and kept inactive under varBridge.ViewTemplateRoot. All rows share it through a static field
 * and copy it once per reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DonateCoinRankItemView : BaseRootPanel
{
    private bool m_bInitTransform = false;
    private Transform m_rankValue;
    private Image m_imgRankValueBg;
    private TMPro.TextMeshProUGUI m_txtRankValue;
    private TMPro.TextMeshProUGUI m_txtLevel;
    private Text m_txtName;
    private TMPro.TextMeshProUGUI m_txtValue;
    private Image m_headIcon;
    private Button m_userInfoBtn;
    private Transform m_reward;
    private Transform m_rewardContent;
    /// <summary>
    /// Static, so every instance shares it; it is assigned only while it is still null.
    /// </summary>
    private static Transform m_rewardTemplate = null;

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

    void Initwidget()
    {
        // Widget lookup and listener binding run once per instance, while InitView may be called
        // repeatedly as rows are reused.
        if (m_bInitTransform)
        {
            return;
        }
        m_bInitTransform = true;
        m_rankValue = GoHelper.Get<Transform>(transform, "img_bg_rank3");
        m_imgRankValueBg = GoHelper.Get<Image>(transform, "img_rank");
        m_txtRankValue = m_rankValue.Find("txt_rank").GetComponent<TMPro.TextMeshProUGUI>();
        m_txtLevel = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_lv_play");
        m_txtName = GoHelper.Get<Text>(transform, "txt_name");
        m_txtValue = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_coin_num");
        m_headIcon = GoHelper.Get<Image>(transform, "img_avatar");
        m_userInfoBtn = GoHelper.Get<TButton>(transform, "img_bg_avatar");

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        m_userInfoBtn.onClick.RemoveAllListeners();
        // UserID and UserInfo are read at click time, so the click reflects the latest InitView
        // data.
        m_userInfoBtn.onClick.AddListener(() => {

            // The player's own row opens their profile view, which doesn't need UserInfo;
            // SetMyItem never sets it.
            if (userProxy.UserInfo.uid == UserID)
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<UserInfoView>();
            }
            else
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(UserInfo.uid);
            }
        });

        m_rewardContent = GoHelper.Get<Transform>(transform, "content_reward");
        if (m_rewardContent != null && m_rewardTemplate == null)
        {
            m_rewardTemplate = GoHelper.Get<Transform>(m_rewardContent, "item_reward");
            if (m_rewardTemplate != null)
            {
                // Moving the template out of m_rewardContent keeps it apart from the copies added
                // there.
                m_rewardTemplate.SetParent(varBridge.ViewTemplateRoot);
                m_rewardTemplate.gameObject.SetActive(false);
            }
        }
    }
    public void InitView()
    {
        Initwidget();

        GoHelper.ClearChild(m_rewardContent);

        // A rank of 0 or below means unranked, shown with the invalid-rank image and a localized
        // text.
        if (this.Rank <= 0)
        {
            m_txtRankValue.gameObject.SetActive(true);
            m_imgRankValueBg.gameObject.SetActive(true);
            m_imgRankValueBg.sprite = AtlasUtil.GetCommonImage(RankConst.ImgRankInvalid);

            UIHelper.SetText(m_txtRankValue, I18nCfg.GetI18n("txt_donate_coin_my_rank_0"));
        }
        else
        {
            m_rankValue.gameObject.SetActive(true);
            // Ranks 1..ImgRankBg.Length use an image, e.g. Rank 2 uses ImgRankBg[1]; higher ranks
            // show the number as text.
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
        }

        // These are Unity object checks, so a row whose prefab lacks these widgets skips them.
        if (m_headIcon)
            m_headIcon.sprite = AtlasUtil.GetAvatar(AvatarID);
        if (m_txtLevel)
            UIHelper.SetText(m_txtLevel, Level.ToString());
        UIHelper.SetText(m_txtName, UserName);
        if (m_txtValue != null)
            UIHelper.SetText(m_txtValue, Value);

        RewardItem();
    }

    private void RewardItem()
    {
        // A null Reward adds nothing, and entries whose item data can't be resolved are skipped.
        if (Reward != null)
        {
            foreach (RewardCfgVo reward in Reward)
            {
                ItemGeneralVo itemData = ItemUtil.GetItemGeneralVo(reward);
                if (itemData != null)
                {
                    Transform rewardItemView = UnityEngine.Object.Instantiate(m_rewardTemplate);
                    rewardItemView.SetParent(m_rewardContent);
                    // Each copy must be activated because the template is kept inactive.
                    rewardItemView.gameObject.SetActive(true);
                    rewardItemView.localScale = Vector3.one;

                    Image itemIcon = GoHelper.Get<Image>(rewardItemView, "img_icon_reward");
                    if (itemIcon != null)
                    {
                        itemIcon.sprite = itemData.GetIconSprite();
                    }

                    TMPro.TextMeshProUGUI itemName = GoHelper.Get<TMPro.TextMeshProUGUI>(rewardItemView, "txt_reward_num");
                    if (itemName != null)
                    {
                        // Shows the quantity as "x N".
                        UIHelper.SetText(itemName, string.Format("x {0}", reward.quantity));
                    }
                }
            }
        }
    }

}
