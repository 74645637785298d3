/*
 * Friend-list panel. InitView wires the add, request and delete buttons and caches the scroll
 * parts. UpdateList then fills a recycled list from BriefUserInfos and shows a Cur/Max counter.
 * InitView must run before UpdateList, and BriefUserInfos, Cur and Max must be set first. The
 * delete button starts hidden; ShowDelBtn reveals it, and confirming the dialog sends
 * VIEW_FRIEND_DEL_SEND_DEL and hides it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class FriendView : MonoBehaviour
{
    Transform m_content;
    ScrollDynamicContent m_dynamicContent;
    Transform m_template;
    Text m_friendNum;
    Transform m_reqTips;
    TButton m_del;

    public List<BriefUserInfoVo> BriefUserInfos { get; set; }

    public int Max { get; set; }
    public int Cur { get; set; }

    public void InitView()
    {
        TButton TB_Add = GoHelper.Get<TButton>(transform, "btn_add");
        TB_Add.onClick.RemoveAllListeners();
        TB_Add.onClick.AddListener(delegate
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<FriendAddView>();
        });

        var TB_req = GoHelper.Get<TButton>(transform, "btn_req");
        TB_req.onClick.RemoveAllListeners();
        TB_req.onClick.AddListener(delegate ()
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<FriendReqView>();
        });

        m_del = GoHelper.Get<TButton>(transform, "btn_del");
        m_del.onClick.RemoveAllListeners();
        m_del.onClick.AddListener(delegate ()
        {
            var msg = new MessageBoxCallback();
            msg.content = I18nCfg.GetI18nWithLang("txt_delete_friend");
            // The left button's callback does nothing, so the delete button stays visible.
            msg.leftBtnCb = delegate ()
            {

            };
            msg.rightBtnCb = delegate ()
            {
                AppFacade.Instance.SendNotification("VIEW_FRIEND_DEL_SEND_DEL");
                // Hidden right after the notification is sent. UpdateList with needReset hides it
                // as well.
                m_del.gameObject.SetActive(false);
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(msg);
        });
        m_del.gameObject.SetActive(false);

        m_reqTips = GoHelper.Get<Transform>(TB_req.transform, "img_tips");
        m_reqTips.gameObject.SetActive(false);


        m_content = GoHelper.Get<Transform>(transform, "sv_friend");
        m_dynamicContent = GoHelper.Get<ScrollDynamicContent>(m_content, "content_friend");
        m_template = GoHelper.Get<Transform>(m_dynamicContent, "item_friend");

        m_template.gameObject.SetActive(false);
        // The scroll content stays inactive until the first UpdateList activates it.
        m_dynamicContent.gameObject.SetActive(false);

        m_friendNum = GoHelper.Get<Text>(transform, "txt_friend");
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    public void UpdateList(bool needReset)
    {
        m_dynamicContent.gameObject.SetActive(true);

        // The counter is a localized format filled with Cur and then Max, e.g. 12 and 50 as the
        // two arguments.
        UIHelper.SetText(m_friendNum, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_friend"), new object[] { Cur, Max }));

        ScrollDynamicContent scrollContent = m_dynamicContent;
        if (scrollContent == null)
        {
            Debug.Log("ScrollDynamicContent bug m_dynamicContent");
            return;
        }
        // Rows read BriefUserInfos when each row is initialized, so replacing the property changes
        // what later-built rows show.
        scrollContent.initItemView = delegate (int nIndex, Transform item)
        {
            if (nIndex < 0 || nIndex > BriefUserInfos.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }
            BriefUserInfoVo friend = BriefUserInfos[nIndex];
            FriendItemView itemView = item.GetComponent<FriendItemView>();
            if (itemView == null)
            {
                itemView = GoHelper.Add<FriendItemView>(item);
             }
            // FriendInfo is assigned before InitView because InitView reads it for every field and
            // handler.
            itemView.FriendInfo = friend;
            itemView.InitView();

        };

        scrollContent.Init(BriefUserInfos.Count);

        // Only a reset waits 0.1 s, scrolls to the top, rebuilds the rows and hides the delete
        // button. Without a reset, only the Init above runs.
        if(needReset)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.1f);
            sequence.OnComplete(delegate ()
            {
                ScrollRect scroller = m_content.GetComponent<ScrollRect>();
                scroller.verticalNormalizedPosition = 1;

                scrollContent.Init(BriefUserInfos.Count);
            });
            m_del.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示请求提示
    /// </summary>
    public void ShowReqTips(bool show)
    {
        m_reqTips.gameObject.SetActive(show);
    }

    /// <summary>
    /// 显示批量删除按钮
    /// </summary>
    public void ShowDelBtn(bool show)
    {
        m_del.gameObject.SetActive(show);
    }
}
