/*
 * Shows one online-time reward in one of three states: all rewards taken, reward claimable, or
 * counting down until it can be claimed. Callers set Time, AllGot and the reward lists, then call
 * SetItemOnline. That method picks the state, fills the matching node from the first reward and,
 * while counting down, switches itself to the claimable state when the timer runs out.
 * SetNextReward separately fills the preview of the following reward. The claim button only sends
 * a request notification; nothing here changes AllGot or the lists.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Hall;

public class OnlineRewardView : MonoBehaviour {
    
    /// <summary>
    /// Seconds left before the reward can be claimed. Zero or less means claimable, and the
    /// countdown sets it to 0 when it ends.
    /// </summary>
    public int Time { get; set; }
    public int MaxTime { get; set; }
    public bool AllGot { get; set; } = false;
    public List<RewardCfgVo> RewardList { get; set; }
    public List<RewardCfgVo> NextRewardList { get; set; }
    
    private Transform m_GotNode;
    private Image m_GotrewardIcon;
    private TextMeshProUGUI m_GotrewardName;
    
    private Transform m_UnGotNode;
    private TButton m_unGetBtn;
    private Image m_UnGotrewardIcon;
    private TextMeshProUGUI m_UnGotrewardName;
    private TextMeshProUGUI m_txtTime;
    
    private TButton m_getBtn;

    private Transform m_allGot;

    private Transform m_NextNode;
    private Image m_NextRewardIcon;
    private TextMeshProUGUI m_nextReward;

    /// <summary>
    /// Listeners are added here rather than in SetItemOnline, so this must run once per instance.
    /// Each extra call adds another handler, and one tap would then send several requests.
    /// </summary>
    public void Initwidget() {
        m_UnGotNode = GoHelper.Get<Transform>(transform,"img_bg_not");
        m_unGetBtn = GoHelper.Get<TButton>(m_UnGotNode, "btn_not");
        m_txtTime = GoHelper.Get<TextMeshProUGUI>(m_UnGotNode, "txt_countdown");
        m_UnGotrewardIcon = GoHelper.Get<Image>(m_UnGotNode, "img_icon");
        m_UnGotrewardName = GoHelper.Get<TextMeshProUGUI>(m_UnGotNode, "reward_name2");
        m_unGetBtn.onClick.AddListener(() => {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_time_not_reach"));
        });

        m_GotNode = GoHelper.Get<Transform>(transform, "img_bg_draw");
        m_GotrewardIcon = GoHelper.Get<Image>(m_GotNode, "img_icon");
        m_GotrewardName = GoHelper.Get<TextMeshProUGUI>(m_GotNode, "reward_name2");
        m_getBtn = GoHelper.Get<TButton>(m_GotNode, "btn_draw_2");
        m_getBtn.onClick.AddListener(() => {
            AppFacade.Instance.SendNotification(NotiConst.VIEW_BOON_REWARD_ONLINE_REQ);
        });

        m_allGot = GoHelper.Get<Transform>(transform,"img_bg_finish");
        m_NextNode = GoHelper.Get<Transform>(transform, "img_next_icon");
        m_NextRewardIcon = GoHelper.Get<Image>(m_NextNode, "img_icon_next");
        m_nextReward = GoHelper.Get<TextMeshProUGUI>(m_NextNode,"txt_next_num");
    }

    public void SetItemOnline() {
        // The TimerHelper lives on the countdown text and is added on first use, so later calls
        // reuse the same timer.
        var m_timerHelper = m_txtTime.GetComponent<TimerHelper>();
        //自身加上计时器脚本
        if (m_timerHelper == null) {
            m_timerHelper = m_txtTime.gameObject.AddComponent<TimerHelper>();
        }

        // AllGot takes precedence over Time, so a finished set shows the all-got node even if Time
        // is still positive. Each Show call runs after its Set…Reward call, so its visibility
        // settings override the node activation done while filling the reward.
        if (AllGot) {
            SetGotReward();
            ShowAllGotNode();
        }else if (Time <= 0) {
            // Stops any countdown left running from an earlier call before the claimable state is
            // shown.
            m_timerHelper.StopClock();
            SetGotReward();
            ShowCanGotNode();
        } else {
            SetUnGotReward();
            ShowUnGotNode();
            m_timerHelper.SetFormatType(enTimerFormatType.HHMMSS);
            // When the timer reports one second or less, Time is set to 0 so that a later
            // SetItemOnline call goes straight to the claimable branch, and the view switches to
            // that state now.
            m_timerHelper.SecondCallback = ((int timeCb) => {
                if (timeCb <= 1) {
                    Time = 0;
                    m_timerHelper.StopClock();
                    SetGotReward();
                    ShowCanGotNode();
                }
            });
            // Starts the countdown from the current Time in seconds. The format is HHMMSS when it
            // starts and HHMMSS_TextMeshPro afterwards.
            m_timerHelper.SetBegin(Time, true);
            m_timerHelper.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
        }
    }
    
    private void SetGotReward() {
        // With no rewards, the claimable node is hidden and left unfilled; otherwise only the
        // first entry is shown.
        if (this.RewardList == null || this.RewardList.Count <= 0) {
            m_GotNode.gameObject.SetActive(false);
            return;
        }
         
        Debug.LogFormat("rewardList = {0}", RewardList.Count);
        m_GotNode.gameObject.SetActive(true);
        var reward = this.RewardList[0];
        var itemGeneralVo = ItemUtil.GetItemGeneralVo(reward);
        m_GotrewardIcon.sprite = itemGeneralVo.GetIconSprite();
        var name = new LanguageVo(itemGeneralVo.Name);
        // The quantity is placed in a colored, size-32 rich-text span and appended after the item
        // name, so a reward of 500 shows the name followed by 500 in that style.
        var numberDesc = new LanguageVo("<color=#FFE05CFF><size=32>{0}</size></color>")
            .Format(reward.quantity);
        UIHelper.SetText(m_GotrewardName, name.Append(numberDesc));
        
    }

    /// <summary>
    /// Same steps as SetGotReward, but fills the countdown node, and an empty list hides that node.
    /// </summary>
    private void SetUnGotReward() {
        if (this.RewardList == null || this.RewardList.Count <= 0) {
            m_UnGotNode.gameObject.SetActive(false);
            return;
        }
         
        Debug.LogFormat("rewardList = {0}", RewardList.Count);
        m_UnGotNode.gameObject.SetActive(true);
        var reward = this.RewardList[0];
        var itemGeneralVo = ItemUtil.GetItemGeneralVo(reward);
        m_UnGotrewardIcon.sprite = itemGeneralVo.GetIconSprite();
        var name = new LanguageVo(itemGeneralVo.Name);
        var numberDesc = new LanguageVo("<color=#FFE05CFF><size=32>{0}</size></color>")
            .Format(reward.quantity);
        UIHelper.SetText(m_UnGotrewardName, name.Append(numberDesc));
        
    }

    /// <summary>
    /// Each call replaces the click listener, so a tap opens the detail view for the current next
    /// reward only.
    /// </summary>
    public void SetNextReward() {
        if (this.NextRewardList == null || this.NextRewardList.Count <= 0) {
            m_NextNode.gameObject.SetActive(false);
            return;
        }
         
        Debug.LogFormat("nextRewardList = {0}", NextRewardList.Count);
        m_NextNode.gameObject.SetActive(true);
        var reward = this.NextRewardList[0];
        var itemGeneralVo = ItemUtil.GetItemGeneralVo(reward);
        m_NextRewardIcon.sprite = itemGeneralVo.GetIconSprite();
        UIHelper.SetText(m_nextReward, reward.quantity.ToString());
        //添加点击事件
        var button = m_NextNode.GetComponent<Button>();
        if (button == null) {
            button = m_NextNode.gameObject.AddComponent<Button>();
        }
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            DetailViewUtil.Open(reward);
        });
    }

    /// <summary>
    /// Each of the three Show methods activates exactly one of the got, un-got and all-got nodes
    /// and hides the other two.
    /// </summary>
    private void ShowAllGotNode() {
        m_GotNode.gameObject.SetActive(false);
        m_UnGotNode.gameObject.SetActive(false);
        m_allGot.gameObject.SetActive(true);
    }
    
    private void ShowUnGotNode() {
        m_GotNode.gameObject.SetActive(false);
        m_UnGotNode.gameObject.SetActive(true);
        m_allGot.gameObject.SetActive(false);
    }
    
    private void ShowCanGotNode() {
        m_GotNode.gameObject.SetActive(true);
        m_UnGotNode.gameObject.SetActive(false);
        m_allGot.gameObject.SetActive(false);
    }
}
