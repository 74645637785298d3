/*
 * Fills one row of a cup reward table: a rank label for a single rank or a rank range, then one
 * clickable icon per reward. The owner sets Info and m_rewardTemplate, calls BindWidgets once,
 * then calls InitView. InitView can run again on the same row, because it clears the reward
 * container before rebuilding.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class CupItemRewardRankView : MonoBehaviour
{
    public CupRaceRankVo Info;

    TMPro.TextMeshProUGUI m_txtRank;
    Image m_imgRankBg;
    Image m_imgRank;
    Transform m_rewardContent;

    public Transform m_rewardTemplate;


    public void BindWidgets()
    {
        m_txtRank = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_rank", false);
        m_imgRankBg = GoHelper.Get<Image>(transform, "img_bg_rank3", false);
        m_imgRank = GoHelper.Get<Image>(transform, "img_rank", false);
        m_rewardContent = GoHelper.Get<Transform>(transform, "content_reward", false);
    }

    public void InitView()
    {
        // Both the rank background and the rank text are shown again first, so each branch below
        // only hides what it does not use. Without this, a reused row would keep the hidden state
        // from the previous call.
        m_imgRankBg.gameObject.SetActive(true);
        m_txtRank.gameObject.SetActive(true);

        // For a single rank, 0 shows the consolation text, and 1 to 3 show the sprite named rank_
        // plus the number with the text hidden. Any other value, such as 8, shows formatted rank
        // text. A range such as min 4, max 10 shows range text without the background.
        if (Info.min == Info.max)
        {
            if (Info.min == 0)
            {
                LanguageVo lang = I18nCfg.GetI18n("txt_consolation_prize");
                UIHelper.SetText(m_txtRank, lang);
                m_imgRankBg.gameObject.SetActive(false);
            }
            else if(Info.min>=1 && Info.min<=3)
            {
                m_txtRank.gameObject.SetActive(false);
                m_imgRank.sprite = AtlasUtil.GetCommonImage("rank_"+Info.min);
            }
            else
            {
                m_imgRankBg.gameObject.SetActive(false);
                LanguageVo lang = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_rank_num"), Info.min);
                UIHelper.SetText(m_txtRank, lang);
            }
        }
        else
        {
            LanguageVo lang = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_rank_rang_num"), Info.min, Info.max);
            UIHelper.SetText(m_txtRank, lang);
            m_imgRankBg.gameObject.SetActive(false);
        }

        GoHelper.ClearChild(m_rewardContent);

        foreach (CupRaceReward reward in Info.reward)
        {
            // Each reward is copied into a fresh RewardCfgVo so ItemUtil can resolve it. Rewards
            // that resolve to null get no icon at all.
            RewardCfgVo rewardVo = new RewardCfgVo();
            rewardVo.type = reward.type;
            rewardVo.type_id = reward.type_id;
            rewardVo.quantity = reward.quantity;

            ItemGeneralVo item = ItemUtil.GetItemGeneralVo(rewardVo);
            if (item != null)
            {
                Transform rewardObj = UnityEngine.Object.Instantiate(m_rewardTemplate);
                rewardObj.gameObject.SetActive(true);
                Button btnReward = rewardObj.GetComponent<Button>();
                Image imgReward = GoHelper.Get<Image>(rewardObj, "img_icon", false);
                TMPro.TextMeshProUGUI txtRewardNum = GoHelper.Get<TMPro.TextMeshProUGUI>(rewardObj, "txt_icon_num", false);

                // After parenting, the scale is reset to one, because SetParent keeps world scale
                // by default and would otherwise rescale the clone under the container.
                rewardObj.SetParent(m_rewardContent);
                rewardObj.localScale = Vector3.one;
                
                // Title rewards destroy the icon image and put a title object at 0.7 scale in its
                // place, with no count shown. Role rewards keep the icon but also clear the count.
                if (item.RewardType == "title")
                {
                    UnityEngine.Object.DestroyObject(imgReward);
                    GameObject titleGo = PathUtil.GetTitleGo(TitleCfg.GetImgName(System.Convert.ToInt32(item.Id)));
                    titleGo.transform.parent = rewardObj;
                    titleGo.transform.localPosition = Vector3.zero;
                    titleGo.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    UIHelper.SetText(txtRewardNum, string.Empty);
                }
                else
                {
                    imgReward.sprite = item.GetIconSprite();
                    UIHelper.SetText(txtRewardNum, StringHelper.GetCoinString(reward.quantity));


                    if (item.RewardType == "role")
                    {
                        UIHelper.SetText(txtRewardNum, string.Empty);
                    }
                }

 

                // rewardVo is declared inside the loop, so each button's handler captures its own
                // reward.
                btnReward.onClick.AddListener(() =>
                {
                    DetailViewUtil.Open(rewardVo, null);
                });
            }
        }
    }
	
}
