/*
 * Summary panel of the donation feature: it shows the player's donated coins and rank, opens the
 * donate and ranking popups, and lists the reward tiers. A caller sets MyCoin, MyRank and
 * RewardList, then calls the matching Set methods. Initwidget must run first, because it looks up
 * the widgets and the four hidden row templates. Reward tiers are built once, from copies of those
 * templates chosen by each tier's rank range.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class DonateCoinView : MonoBehaviour
{
    private bool m_bInitReward = false;

    private TMPro.TextMeshProUGUI m_myRank;
    private TMPro.TextMeshProUGUI m_myDonateCoin;
    private TButton m_btnDonate;
    private TButton m_btnRank;

    private Transform m_templateRank_1;
    private Transform m_templateRank_2;
    private Transform m_templateRank_3;
    private Transform m_templateRank_4;

    public long MyCoin { get; set; }
    public int MyRank { get; set; }

    public List<DonationRankVo> RewardList { get; set; }

    /// <summary>
    /// Each call adds another click listener to the buttons, so call it once.
    /// </summary>
    public void Initwidget()
    {
        m_myRank = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_rank_me");
        m_myDonateCoin = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_donate_me");
        var btn_donate = GoHelper.Get<TButton>(transform, "btn_donate");
        m_btnRank = GoHelper.Get<TButton>(transform, "btn_check");

        if (btn_donate != null)
        {
            btn_donate.onClick.AddListener(delegate {

                SingletonMonoBehaviour<UIMgr>.Instance.Show<DonateCoinOperatorView>();

            });
        }

        if (m_btnRank != null)
        {
            m_btnRank.onClick.AddListener(delegate {

                SingletonMonoBehaviour<UIMgr>.Instance.Show<DonateCoinRankView>();

            });
        }


        var content = GoHelper.Get<Transform>(transform, "content_rank_donate");
        // The templates stay inactive; SetReward shows copies placed beside them under the same
        // parent.
        m_templateRank_1 = GoHelper.Get<Transform>(content, "item_rank_donate_1");
        m_templateRank_1.gameObject.SetActive(false);

        m_templateRank_2 = GoHelper.Get<Transform>(content, "item_rank_donate_2");
        m_templateRank_2.gameObject.SetActive(false);

        m_templateRank_3 = GoHelper.Get<Transform>(content, "item_rank_donate_3");
        m_templateRank_3.gameObject.SetActive(false);

        m_templateRank_4 = GoHelper.Get<Transform>(content, "item_rank_donate_4");
        m_templateRank_4.gameObject.SetActive(false);
    }

    public void SetMyDonateCoin()
    {
        if(m_myDonateCoin != null)
        {
            UIHelper.SetText(m_myDonateCoin, MyCoin.ToString());
        }
    }

    public void SetMyRank()
    {
        if(m_myRank != null)
        {
            // A negative rank disables the ranking button and clears the rank text.
            if (MyRank < 0)
            {
                m_btnRank.interactable = false;
                UIHelper.SetText(m_myRank, string.Empty);
            }
            else
            {
                m_btnRank.interactable = true;

                LanguageVo info0 = I18nCfg.GetI18n("txt_donate_coin_my_rank_0");
                // The rank number fills all four LanguageVo fields; a rank of 0 uses the localized
                // text instead.
                LanguageVo info = new LanguageVo(MyRank.ToString(), MyRank.ToString(), MyRank.ToString(), MyRank.ToString());
                LanguageVo donateMyRank = MyRank == 0 ? info0 : info;

                UIHelper.SetText(m_myRank, donateMyRank);
            }
        }
    }

    public void SetReward()
    {
        if (m_bInitReward)
        {
            return;
        }
        // The flag is set before the null check, so even a call made without a list uses up the
        // one-time build.
        m_bInitReward = true;

        if (RewardList == null)
        {
            return;
        }

        foreach (DonationRankVo reward in RewardList)
        {
            Transform itemView = null;
            // Single ranks 1, 2 and 3 use their own templates; any other single rank, or a range,
            // uses template 4 with a rank label.
            if(reward.min == reward.max)
            {
                if(reward.min == 1)
                {
                    itemView = UnityEngine.Object.Instantiate(m_templateRank_1);
                    itemView.SetParent(m_templateRank_1.parent);
                }
                else if(reward.min == 2)
                {
                    itemView = UnityEngine.Object.Instantiate(m_templateRank_2);
                    itemView.SetParent(m_templateRank_2.parent);
                }
                else if (reward.min == 3)
                {
                    itemView = UnityEngine.Object.Instantiate(m_templateRank_3);
                    itemView.SetParent(m_templateRank_3.parent);
                }
                else
                {
                    itemView = UnityEngine.Object.Instantiate(m_templateRank_4);
                    itemView.SetParent(m_templateRank_4.parent);
                    // Example: min = max = 5 gives the label "5".
                    SetRewardRank(itemView, reward.min, reward.max);
                }
            }
            else
            {
                itemView = UnityEngine.Object.Instantiate(m_templateRank_4);
                itemView.SetParent(m_templateRank_4.parent);
                // Example: min 4 and max 10 give the label "4-10".
                SetRewardRank(itemView, reward.min, reward.max);
            }

            itemView.gameObject.SetActive(true);
            itemView.localScale = Vector3.one;

            // Only the first reward's quantity is shown, and 0 when the tier lists none.
            int gemNum = 0;
            if(reward.reward != null && reward.reward.Count > 0)
            {
                gemNum = reward.reward[0].quantity;
            }

            SetRewardInfo(itemView, gemNum);
        }

        
    }

    /// <summary>
    /// Writes the gem count into "txt_gem_3" if the copy has that text.
    /// </summary>
    void SetRewardInfo(Transform item, int gem)
    {

        TMPro.TextMeshProUGUI information = GoHelper.Get<TMPro.TextMeshProUGUI>(item, "txt_gem_3");
        if (information != null)
        {
            UIHelper.SetText(information, gem.ToString());
        }
    }

    /// <summary>
    /// Builds the rank label, or does nothing when the template lacks the text.
    /// </summary>
    private void SetRewardRank(Transform item, int rankMin, int rankMax)
    {
        TMPro.TextMeshProUGUI txtRank = GoHelper.Get<TMPro.TextMeshProUGUI>(item, "txt_rank_other");
        if (txtRank == null)
        {
            return;
        }

        string content = "{0}";

        if (rankMin == rankMax)
        {
            content = string.Format(content, rankMin);
        }
        else
        {
            content = string.Format(content, rankMin.ToString() + "-" + rankMax.ToString());
        }

        UIHelper.SetText(txtRank, content);
    }
}
