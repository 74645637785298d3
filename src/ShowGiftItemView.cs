/*
 * Sets up a gift button for a player. SetData finds the icon and name children, fills them from
 * the gift id and wires a click handler on the icon's TButton. A click sends the gift-use
 * notification with the player and gift id, then asks TaskProxy to send task info. Once the table
 * state is ResultEnd, a click only shows a red tip.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ShowGiftItemView : MonoBehaviour {
    Image m_icon;
    Text m_name;

  
    public void SetData(int player, GiftCfgVo vo, int leftCDTime, int maxCDTime) {
        m_icon = GoHelper.Get<Image>(transform, "img_icon");
        if (m_icon != null) {
            m_icon.sprite = AtlasUtil.GetCommonImage(B2TableUtil.GetGiftIcon(vo.id));
        }
        

        m_name = GoHelper.Get<Text>(transform, "txt_name");
        if (m_name != null){
            UIHelper.SetText(m_name, B2TableUtil.GetGiftName(vo.id));
        }

        // The click handler lives on the icon's TButton, so this lookup uses m_icon.
        var selectButton = m_icon.GetComponent<TButton>();
        selectButton.onClick.AddListener(()=> {
            Debug.LogFormat("gift id {0}, from {1}", vo.id, player);
            // After the table reaches ResultEnd, clicks send nothing and only show the
            // txt_table_result_end tip.
            if (MgrHelper.Table.State == enTableState.ResultEnd) {
                string txt = I18nCfg.GetI18nWithLang("txt_table_result_end");
                 TipsNoticeView.Instance.ShowTipsRed(txt);
            } else {
                // The pair's key is the player passed to SetData, and its value is the gift id.
                AppFacade.Instance.SendNotification("VIEW_B2_TABLE_GIFT_USE",new KeyValuePair<int, int>(player, vo.id));
                var taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
                taskProxy.SendTaskInfo();
            }
           
        });
    }  
}
