/*
 * Drives one login-reward panel. Initwidget caches child widgets by name and builds the loading
 * bar. Callers then set CanGet and RewardList and call SetItemLogin, which draws the reward icon,
 * the claim state and the highlighted time slot. ShowLoading and HideLoading swap the loading bar
 * with the left and right panels, and because SetItemLogin calls HideLoading first, drawing data
 * also ends any loading state. A tap on the claim button disables it and sends a login-reward
 * request notification; the response is handled outside this class.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;
using Hall;

public class LoginRewardView : MonoBehaviour {

    /// <summary>
    /// When true, SetItemLogin shows the claim state and wires the button; when false, it shows the
    /// not-claimable node instead.
    /// </summary>
    public bool CanGet { get; set; }
    public System.DateTime StartTime { get; set; }
    public System.DateTime EndTime { get; set; }
    public List<RewardVo> RewardList { get; set; }
    private Transform leftTrans;
    private Transform rightTrans;
    private Image m_rewardIcon;
    private Button m_btn;
    private Transform m_UnGotStateNode;
    private Transform m_GotStateNode;

    private Image m_time12_14;
    private Image m_time18_20;
    private Image m_time21_23;
    private TextMeshProUGUI m_txtTime1;
    private TextMeshProUGUI m_txtTime1_1;
    private TextMeshProUGUI m_txtTime2;
    private TextMeshProUGUI m_txtTime2_1;
    private TextMeshProUGUI m_txtTime3;
    private TextMeshProUGUI m_txtTime3_1;

    private CommonLoading loadingBar;
    
    /// <summary>
    /// Must run before any other method, since every field below is null until these lookups fill
    /// it. The six time texts are looked up under their slot images, not under the root.
    /// </summary>
    public void Initwidget() {
        leftTrans = GoHelper.Get<Transform>(transform, "node_left");
        rightTrans = GoHelper.Get<Transform>(transform, "img_bg_right");
        m_rewardIcon = GoHelper.Get<Image>(transform, "img_icon");
        m_btn = GoHelper.Get<Button>(transform, "btn_draw");
        m_GotStateNode = GoHelper.Get<Transform>(transform, "right_bottom");
        m_UnGotStateNode = GoHelper.Get<Transform>(transform, "img_reward_not");
        m_time12_14 = GoHelper.Get<Image>(transform, "img_time_1");
        m_time18_20 = GoHelper.Get<Image>(transform, "img_time_2");
        m_time21_23 = GoHelper.Get<Image>(transform, "img_time_3");
        m_txtTime1 = GoHelper.Get<TextMeshProUGUI>(m_time12_14.transform, "txt_time_1");
        m_txtTime1_1 = GoHelper.Get<TextMeshProUGUI>(m_time12_14.transform, "txt_time_1_1");
        m_txtTime2 = GoHelper.Get<TextMeshProUGUI>(m_time18_20.transform, "txt_time_2");
        m_txtTime2_1 = GoHelper.Get<TextMeshProUGUI>(m_time18_20.transform, "txt_time_2_1");
        m_txtTime3 = GoHelper.Get<TextMeshProUGUI>(m_time21_23.transform, "txt_time_3");
        m_txtTime3_1 = GoHelper.Get<TextMeshProUGUI>(m_time21_23.transform, "txt_time_3_1");
        var loadingBarContainer = GoHelper.Get<Transform> (transform, "loading_container");
        loadingBar = new CommonLoading (loadingBarContainer);
    }

    public void SetItemLogin() {
        HideLoading();
        // Clears the previous click handler so that repeated calls never stack several requests on
        // one tap.
        m_btn.onClick.RemoveAllListeners();
        if (this.RewardList != null && this.RewardList.Count > 0) {
            // Only the first reward is shown; a null or empty list leaves the current icon sprite
            // unchanged.
            var rewardCfg = this.RewardList[0];
            var itemGeneralVo = ItemUtil.GetItemGeneralVo(rewardCfg);
            if (itemGeneralVo != null) {
                m_rewardIcon.sprite = itemGeneralVo.GetIconSprite();
            } else {
                // When the reward has no item data, the icon keeps its old sprite and a red tip
                // shows the reward's typeId.
                TipsNoticeView.Instance.ShowTipsRed("獎勵配置錯誤->id=" + rewardCfg.typeId);
            }
            
        }
         
        if (CanGet) {
            m_GotStateNode.gameObject.SetActive(true);
            m_UnGotStateNode.gameObject.SetActive(false);
            m_btn.interactable = true;
            m_btn.onClick.AddListener(() => {
                MgrHelper.Sound.PlayOnClick();
                // Disabled at once so a second tap cannot send a second request before the panel
                // is redrawn.
                m_btn.interactable = false;
                AppFacade.Instance.SendNotification(NotiConst.VIEW_BOON_REWARD_LOGIN_REQ);
            });
        } else {
            m_GotStateNode.gameObject.SetActive(false);
            m_UnGotStateNode.gameObject.SetActive(true);
        }

        // The hour comes from the server time converted to local time, not from the device's own
        // clock.
        var time = TimeHelper.GetLocalDateTimeFromUtc(TJTimeMgr.Instance.GetServerTime());
        int hour = time.Hour;
        Debug.Log("現在時間" + hour);
        var grey = new Color(0.38039216f, 0.38039216f, 0.38039216f, 1);
        // Each window includes its end hour, so 12–14 covers 12:00 to 14:59. At 13:30 the hour is
        // 13: the first slot gets the highlight sprite, the other two get the plain one, and only
        // the first slot's secondary text shows. Hours outside all three windows, such as 9 or 16,
        // leave every slot plain.
        if (hour >= 12 && hour <= 14) {
            m_time12_14.sprite = AtlasUtil.GetCommonImage("vip_view_bg");
            m_time18_20.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2");
            m_time21_23.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2");

            SetTextTimeActive(1, true);
        } else if (hour >= 18 && hour <= 20) {
            m_time12_14.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2");
            m_time18_20.sprite = AtlasUtil.GetCommonImage("vip_view_bg");
            m_time21_23.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2");
            
            SetTextTimeActive(2, true);
        } else if (hour >= 21 && hour <= 23) {
            m_time12_14.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2"); 
            m_time18_20.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2"); 
            m_time21_23.sprite = AtlasUtil.GetCommonImage("vip_view_bg");
            
            SetTextTimeActive(3, true);
        } else {
            m_time12_14.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2");
            m_time18_20.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2");
            m_time21_23.sprite = AtlasUtil.GetCommonImage("vip_viwe_bg2");
            
            // Index 0 matches no slot, so all three secondary texts are hidden.
            SetTextTimeActive(0, true);
        }
    }

    /// <summary>
    /// The content panels are hidden for as long as the bar is up and come back only through
    /// HideLoading.
    /// </summary>
    public void ShowLoading()
    {
        loadingBar.Show ();
        leftTrans.gameObject.SetActive (false);
        rightTrans.gameObject.SetActive (false);
    }

    public void HideLoading()
    {
        loadingBar.Hide ();
        leftTrans.gameObject.SetActive (true);
        rightTrans.gameObject.SetActive (true);
    }
    
    /// <summary>
    /// Only the secondary text of each slot is toggled; the primary texts stay as they are. With
    /// isActive true, exactly the slot equal to index is shown, and any index outside 1–3 hides all
    /// three.
    /// </summary>
    private void SetTextTimeActive(int index,bool isActive)
    {
        if (!isActive)
        {
            m_txtTime1_1.gameObject.SetActive(false);
            m_txtTime2_1.gameObject.SetActive(false);
            m_txtTime3_1.gameObject.SetActive(false);
            return;
        }
        
        m_txtTime1_1.gameObject.SetActive(index == 1);
        m_txtTime2_1.gameObject.SetActive(index == 2);
        m_txtTime3_1.gameObject.SetActive(index == 3);
    }
}
