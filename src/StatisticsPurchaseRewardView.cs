/*
 * Builds the cumulative-purchase reward list. Initwidget parks the row template. Once Cfg, Data
 * (the claimed ids) and Total (the player's amount toward goal_gem) are set,
 * SetStatisticsPurchaseReward sorts all configured rewards, clears the content and fills one
 * cloned row per reward through SetInfo. Each row shows progress toward its goal and a button that
 * opens the store or claims the reward, or an already-claimed mark in place of the button.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;
using Hall;

public class StatisticsPurchaseRewardView : BaseRootPanel {

    public StatisticsPurchaseRewardCfg Cfg { get; set; }
    /// <summary>
    /// Ids of the rewards already claimed. It must be non-null, since both the sort and SetInfo
    /// call Contains on it.
    /// </summary>
    public List<int> Data { get; set; }
    public int Total = 0;
    private Transform m_content;
    private Transform m_template;

    public void Initwidget() {
        m_content = GoHelper.Get<Transform>(transform, "content_grand_total");
        m_template = GoHelper.Get<Transform>(m_content, "item_grand_total");
        // Moving the template under the template root keeps it out of m_content, which is cleared
        // on each rebuild, and leaves it hidden as the clone source.
        m_template.SetParent(varBridge.ViewTemplateRoot);
        m_template.gameObject.SetActive(false);
    }

    public void SetStatisticsPurchaseReward() {
        var list = Cfg.list.Values.ToList();
        // Sort keys put claimable rewards first, then unreached ones, then claimed ones, each
        // group ordered by id. With Total 250, goals 100, 200 and 300, and Data {1}, ids 1, 2 and
        // 3 get keys 10001, -9998 and 3, so the order is 2, 3, 1. The groups stay apart only while
        // ids are below 10000.
        list.Sort((a, b) => {
            bool hasA = Data.Contains(a.id);
            int aIndex = 0;
            if (hasA) {
                aIndex = 10000 + a.id;
            } else if (Total >= a.goal_gem) {
                aIndex = -10000 + a.id;
            } else {
                aIndex = a.id;
            }
            
            bool hasB = Data.Contains(b.id);
            int bIndex = 0;
            if (hasB) {
                bIndex = 10000 + b.id;
            } else if (Total >= b.goal_gem) {
                bIndex = -10000 + b.id;
            } else {
                bIndex = b.id;
            }

            return aIndex - bIndex;
        });
        GoHelper.ClearChild (m_content);
        foreach (var item in list)
        {
            var glory = GameObject.Instantiate(m_template);
            glory.gameObject.SetActive (true);
            glory.SetParent (m_content);
            glory.localScale = Vector3.one;
            SetInfo(glory, item);
        }   
    }

    public void SetInfo(Transform widget, StatisticsPurchaseRewardCfgVo vo) {
        var txt_explan2 = GoHelper.Get<TextMeshProUGUI>(widget, "txt_explan2");
        UIHelper.SetText(txt_explan2, I18nCfg.GetI18nWithLang("txt_statistics_purchase_1") + vo.goal_gem);
        var txt_load_num = GoHelper.Get<TextMeshProUGUI>(widget, "txt_load_num");
        // The label caps the shown amount at the goal, so Total 250 against a goal of 200 reads
        // 200/200. The fill uses the raw ratio of 1.25, which Unity clamps to 1.
        int displayTotal = Total > vo.goal_gem ? vo.goal_gem : Total;
        UIHelper.SetText(txt_load_num, displayTotal + "/" + vo.goal_gem);
        var loadfill = GoHelper.Get<Image>(widget, "img_load2");
        loadfill.fillAmount = (float)Total / vo.goal_gem;
        var txt_schedule_num = GoHelper.Get<TextMeshProUGUI>(widget, "txt_schedule_num");
        // Only a Total strictly above the goal shows the reached text; at exactly the goal, the
        // remaining text shows 0.
        if (Total > vo.goal_gem) {
            UIHelper.SetText(txt_schedule_num, I18nCfg.GetI18nWithLang("txt_statistics_purchase_2"));
        } else {
            UIHelper.SetText(txt_schedule_num, string.Format(I18nCfg.GetI18nWithLang("txt_statistics_purchase_3"), vo.goal_gem - Total));
        }
        var txt_num_gem = GoHelper.Get<TextMeshProUGUI>(widget, "txt_num_gem");
        // Reads the first reward's quantity, so each configured reward needs at least one reward
        // entry.
        txt_num_gem.text = vo.reward[0].quantity.ToString();
        var btn = GoHelper.Find<Button>(widget, "btn_receive");
        var img_already = GoHelper.Find<Image>(widget, "img_already");
        // Below the goal, the button leads to the store's purchase tab. A reached and claimed
        // reward shows the mark and hides the button. A reached but unclaimed reward becomes a
        // claim button that sends vo.id.
        if (Total < vo.goal_gem) {
            if (img_already != null) {
                img_already.gameObject.SetActive(false);
            }
            if (btn != null) {
                var txt_receive = GoHelper.Get<TextMeshProUGUI>(btn.transform, "txt_receive");
                UIHelper.SetText(txt_receive, I18nCfg.GetI18n("txt_statistics_purchase_4"));
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => {
                    UIMgr.Instance.Show<StoreView>(enStoreTab.Purchase);
                });
            }
        } else if (Data.Contains(vo.id)) {
            if (img_already != null) {
                img_already.gameObject.SetActive(true);
            }
            if (btn != null) {
                btn.gameObject.SetActive(false);
            }
        } else {
            if (img_already != null) {
                img_already.gameObject.SetActive(false);
            }
            if (btn != null) {
                var txt_receive = GoHelper.Get<TextMeshProUGUI>(btn.transform, "txt_receive");
                UIHelper.SetText(txt_receive, I18nCfg.GetI18n("txt_statistics_purchase_5"));
                var img = btn.GetComponent<Image>();
                // Removes any custom material from the button image, so the claim button renders
                // with the default UI material.
                img.material = null;
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => {
                    AppFacade.Instance.SendNotification(NotiConst.VIEW_BOON_STAISTICS_PURCHASE_REWARD_REQ, vo.id);
                });        
            }
        }
    }

}
