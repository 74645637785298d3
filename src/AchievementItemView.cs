/*
 * Shows one achievement row: name, description, star objects, a progress bar, a list of reward
 * icons cloned from hidden templates, and a claim button. The owner calls BindWidgets once to look
 * up child objects and move the templates aside, then fills the public fields and calls InitView,
 * which can be called again to redraw. When CurValue has reached DestValue, the claim button sends
 * "view_achievement_reward" with AchievementId; otherwise it shows a green tip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// 成就视图
/// </summary>
public class AchievementItemView : BaseRootPanel
{
    /// <summary>
    /// Sent as the body of the claim notification, and the mediator casts that body back to int.
    /// </summary>
    public int AchievementId;

    /// <summary>
    /// Passed to SetStar by InitView, which hides that many star objects.
    /// </summary>
    public int Star;
    /// <summary>
    /// When true, InitView hides the claim button and shows the img_already marker instead of
    /// reflecting progress.
    /// </summary>
    public bool FullStar = false;

    public int CurValue = 0;
    public LanguageVo Name = new LanguageVo();
    public LanguageVo Content = new LanguageVo();
    public List<RewardVo> RewardList = new List<RewardVo>();
    /// <summary>
    /// Starts at 1, so with the default CurValue of 0 the claim check (0 &gt;= 1) counts as not
    /// reached.
    /// </summary>
    public int DestValue = 1;

    /// <summary>
    /// Child object names of the star slots; the array length sets how many slots BindWidgets looks
    /// up and SetStar toggles.
    /// </summary>
    private static string[] s_ToggleName = { "star_b_1", "star_b_2", "star_b_3", "star_b_4", "star_b_5" };

    private Transform[] m_star;

    private Image m_progress;
    private TextMeshProUGUI m_progressText;

    private TextMeshProUGUI m_txtName;
    private TextMeshProUGUI m_txtContent;

    private Transform m_rewardContent;
    private Transform m_itemReward;

    private Button m_btnGet;
    private Transform m_already;

    private Transform m_itemTitle;

    public void BindWidgets()
    {
        m_txtName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_title");
        m_txtContent = GoHelper.Get<TextMeshProUGUI>(transform, "txt_explan2");

        m_rewardContent = GoHelper.Get<Transform>(transform, "reward_title");
        m_itemReward = GoHelper.Get<Transform>(m_rewardContent, "item_reward");
        m_itemReward.gameObject.SetActive(false);
        // Moving the template under ViewTemplateRoot takes it out of m_rewardContent, so the
        // GoHelper.ClearChild call that InitView makes on that container leaves it alone.
        m_itemReward.SetParent(varBridge.ViewTemplateRoot);

        m_itemTitle = GoHelper.Get<Transform>(transform, "item_title");
        m_itemTitle.gameObject.SetActive(false);
        // The title template is set aside the same way and is cloned once per title-type reward.
        m_itemTitle.SetParent(varBridge.ViewTemplateRoot);

        m_already = GoHelper.Get<Transform>(transform, "img_already");

        m_btnGet = GoHelper.Get<Button>(transform, "btn_receive");
        // The listener is added here and not in InitView, so BindWidgets must run only once per
        // item or a click would fire several handlers.
        m_btnGet.onClick.AddListener(() =>
        {
            MgrHelper.Sound.PlayGetItem();
            // Example: CurValue 3 and DestValue 5 show the "not reached" tip; 5 and 5 send the
            // claim notification.
            if (this.CurValue >= this.DestValue)
            {
                AppFacade.Instance.SendNotification("view_achievement_reward", this.AchievementId);
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_achieve_not_reach"));
            }
        });

        m_star = new Transform[s_ToggleName.Length];
        for (var i = 0; i < s_ToggleName.Length; i++)
        {
            m_star[i] = GoHelper.Get<Transform>(transform, s_ToggleName[i]);
            // A missing star object is only logged, so binding continues for the other slots.
            if (m_star[i] == null)
            {
                Debug.LogFormat("Lost star : {0}", s_ToggleName[i]);
            }
        }

        m_progress = GoHelper.Get<Image>(transform, "img_load2");
        m_progressText = GoHelper.Get<TextMeshProUGUI>(transform, "txt_load_num");
    }

    /// <summary>
    /// Reads the public fields, so set them and call BindWidgets first.
    /// </summary>
    public void InitView()
    {
        UIHelper.SetText(m_txtName, this.Name);
        UIHelper.SetText(m_txtContent, this.Content);

        SetStar(Star);
        SetProgress(CurValue, DestValue);

        // The reward list is rebuilt from scratch on every call, so a redraw does not stack old
        // icons.
        GoHelper.ClearChild(m_rewardContent);

        // With no rewards, the method returns before the FullStar branch, so m_already keeps
        // whatever visibility it had.
        if (RewardList.Count == 0)
        {
            this.m_btnGet.gameObject.SetActive(false);
            return;
        }
        for (var i = 0; i < RewardList.Count; i++)
        {
            var reward = RewardList[i];
            var generalVo = ItemUtil.GetItemGeneralVo(ObjectUtil.RewardVo2RewardCfgVo(reward));

            // Title rewards get a title graphic in a cloned title slot; every other reward type
            // gets an icon and a quantity.
            if (generalVo.RewardType == "title")
            {
                var itemTitle = Transform.Instantiate(m_itemTitle);
                itemTitle.gameObject.SetActive(true);
                itemTitle.SetParent(m_rewardContent);
                itemTitle.localScale = Vector3.one;

                var titleReward = GoHelper.Get<Transform>(itemTitle, "title_1");
                // Emptying title_1 first keeps exactly one title graphic in each cloned slot.
                GoHelper.ClearChild(titleReward);
                var titleGO = PathUtil.GetTitleGo(TitleCfg.GetImgName(reward.typeId));
                titleGO.transform.parent = titleReward;
                titleGO.transform.localPosition = Vector3.one;
                titleGO.transform.localScale = Vector3.one;


                // The clone may already carry a Button copied from the template, so it is reused
                // and its listeners are cleared to keep a single handler.
                var button = itemTitle.GetComponent<Button>();
                if (button == null)
                {
                    button = itemTitle.gameObject.AddComponent<Button>();
                }
                button.onClick.RemoveAllListeners();
                // The reward variable is declared inside the loop body, so each lambda captures
                // its own reward rather than the last one.
                button.onClick.AddListener(() =>
                {
                    DetailViewUtil.Open(reward);
                });
            }
            else
            {
                var itemReward = Transform.Instantiate(m_itemReward);
                itemReward.gameObject.SetActive(true);
                itemReward.SetParent(m_rewardContent);
                itemReward.localScale = Vector3.one;

                var imgIcon = GoHelper.Get<Image>(itemReward, "img_icon2");
                imgIcon.sprite = generalVo.GetIconSprite();

                var txtNum = GoHelper.Get<TextMeshProUGUI>(itemReward, "txt_num_gem");

                UIHelper.SetText(txtNum, new LanguageVo(reward.quantity.ToString()));

                var button = itemReward.GetComponent<Button>();
                if (button == null)
                {
                    button = itemReward.gameObject.AddComponent<Button>();
                }
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    MgrHelper.Sound.PlayOnClick();
                    DetailViewUtil.Open(reward);
                });
            }


        }

        // A full-star item shows the claimed marker whatever CurValue is.
        if (FullStar)
        {
            this.m_btnGet.gameObject.SetActive(false);
            this.m_already.gameObject.SetActive(true);
        }
        else
        {
            this.m_btnGet.gameObject.SetActive(true);
            this.m_already.gameObject.SetActive(false);

            var image = this.m_btnGet.GetComponent<Image>();
            // Only the sprite changes: btn_work_5 when reached, btn_work_8 otherwise. The button
            // stays clickable, and its handler checks the values again.
            var imageName = CurValue >= DestValue ? "btn_work_5" : "btn_work_8";
            image.sprite = AtlasUtil.GetCommonImage(imageName);


        }
    }

    /// <summary>
    /// Slots with index below star are hidden and the rest are shown. Example: star 2 hides slots 0
    /// and 1 and shows slots 2 to 4. Any value of 5 or more hides all five slots; 0 or less shows
    /// all of them.
    /// </summary>
    public void SetStar(int star)
    {
        for (var i = 0; i < s_ToggleName.Length; i++)
        {
            m_star[i].gameObject.SetActive(i < star ? false : true);
        }
    }
    /// <summary>
    /// The fill is cur/max clamped to the range 0 to 1, and the text shows the raw numbers.
    /// Example: 7 and 5 give a fill of 1 and the text "7/5". A max of 0 gives a fill of 0 and the
    /// text "cur/0".
    /// </summary>
    public void SetProgress(int cur, int max)
    {
        if (max != 0)
        {
            m_progress.fillAmount = Mathf.Max(Mathf.Min(cur / (float)max, 1), 0);
        }
        else
        {
            m_progress.fillAmount = 0;
        }
        UIHelper.SetText(m_progressText, new LanguageVo(string.Format("{0}/{1}", cur, max)));
    }
}
