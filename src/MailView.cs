/*
 * Shows a mail window with read and unread tabs and a detail panel for one mail and its
 * attachments; each tab is backed by a ScrollDynamicContent list. Data arrives through
 * UpdateData_MailList, which stores both lists and installs per-index item builders. Tab toggles,
 * item clicks and the attachment button report back only by sending facade notifications carrying
 * the tab or the MailVo. Awake must run first, since it binds widgets and listeners, and the
 * public update methods return early while lists are unbound or no data has arrived. Active raises
 * m_openJustNow for one short tween, so toggles switched during opening play no click sound.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Hall;

public class MailView : UIView
{
    private TButton m_btnClose;
    private Transform m_emptyTips;

    private Text m_hint;

    private GameObject m_mailContent;
    private Text m_conOpenTime;
    private Text m_conTile;
    private Text m_conContent;
    private Transform m_contentViewPort;
    private Transform m_contentContainer;
    private Transform m_conItemList;
    private Transform m_attachTemplate;
    private TButton m_getAttachments;
    private Toggle m_read;
    private Toggle m_unread;
    private MailVo m_curVo;
    private ScrollDynamicContent m_readItemList;
    private ScrollDynamicContent m_unreadItemList;
    private List<MailVo> m_readDataList;
    private List<MailVo> m_unreadDataList;
    private bool m_openJustNow;

    public MailView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Mail";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_MAIL, typeof(MailViewCommand));
    }

    /// <summary>
    /// Switches read off and unread on, then invokes each onValueChanged by hand so the listeners
    /// run even when a toggle already held that value. Only the unread invocation passes true, so
    /// the UnRead tab change is sent.
    /// </summary>
    public void UpdateData_UpdateToggle()
    {

        m_read.isOn = false;
        m_read.onValueChanged.Invoke(m_read.isOn);

        m_unread.isOn = true;
        m_unread.onValueChanged.Invoke(m_unread.isOn);
    }

    public void UpdateData_MailList(List<MailVo> readDataList, List<MailVo> unreadDataList)
    {
        // If Awake has not yet bound the lists, the call is dropped and any stored data stays as
        // it was.
        if (m_readItemList == null || m_unreadItemList == null) return;

        m_readDataList = readDataList;
        m_unreadDataList = unreadDataList;

        // The builder closures capture the passed lists, not the fields, and ignore indices
        // outside them, so an index from a stale count draws nothing.
        m_readItemList.initItemView = (nIndex, item) =>
        {
            if (nIndex < 0 || nIndex >= readDataList.Count) return;
            setItemData(readDataList[nIndex], item.gameObject);
        };
        m_readItemList.Init(readDataList.Count);

        m_unreadItemList.initItemView = (nIndex, item) =>
        {
            if (nIndex < 0 || nIndex >= unreadDataList.Count) return;
            setItemData(unreadDataList[nIndex], item.gameObject);
        };
        m_unreadItemList.Init(unreadDataList.Count);

        // Refresh ends in CheckEmptyTips, which now sees non-null lists.
        Refresh();
    }

    /// <summary>
    /// Listeners are cleared before adding, so repeated calls on the same row object keep a single
    /// click handler. The MailItemView is added on first use and reused after that.
    /// </summary>
    public void setItemData(MailVo vo, GameObject item)
    {
        GameObject btnLook = GoHelper.Child(item, "btn_look");
        var btn = btnLook.GetComponent<TButton>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(OnClick_Item);
        var mailItemView = (MailItemView)item.GetComponent<MailItemView>();
        if (mailItemView == null)
        {
            mailItemView = item.AddComponent<MailItemView>();
        }
        mailItemView.Vo = vo;
        mailItemView.SetData();
    }

    public void SetValue_Remind(string desc)
    {
        UIHelper.SetText(m_hint, desc);
    }

    public void ClearMailAttachmentsItems()
    {
        GoHelper.ClearChild(m_conItemList);
    }

    /// <summary>
    /// Both overloads do nothing until UpdateData_MailList has stored both lists. This one goes by
    /// the tab passed in, and any tab other than UnRead shows the tips for the read list.
    /// </summary>
    public void CheckEmptyTips(enMailTab tab)
    {
        if (m_unreadDataList == null || m_readDataList == null) return;
        if (tab == enMailTab.UnRead)
        {
            SetEmptyTips(m_unreadDataList.Count == 0);
        }
        else
        {
            SetEmptyTips(m_readDataList.Count == 0);
        }
    }
    /// <summary>
    /// Picks the list by which scroll view is active in the hierarchy, testing unread first. If
    /// neither is active, the tips are left as they are.
    /// </summary>
    public void CheckEmptyTips()
    {
        if (m_unreadDataList == null || m_readDataList == null) return;
        if (m_unreadItemList.gameObject.activeInHierarchy)
        {
            SetEmptyTips(m_unreadDataList.Count == 0);
        }
        else if (m_readItemList.gameObject.activeInHierarchy)
        {
            SetEmptyTips(m_readDataList.Count == 0);
        }
    }

    /// <summary>
    /// The view is sent to the command registered in the constructor before its widgets are bound.
    /// Empty tips start hidden until data decides otherwise.
    /// </summary>
    public override void Awake(GameObject go)
    {
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_MAIL, this);
        base.Awake(go);
        BindWidgets();
        RegisterWidgetsListener();
        SetEmptyTips(false);
    }

    public void SetEmptyTips(bool active)
    {
        if (m_emptyTips != null)
        {
            m_emptyTips.gameObject.SetActive(active);
        }
    }

    private void BindWidgets()
    {
        m_hint = GoHelper.Get<Text>(transform, "txt_hint");

        var readItem = GoHelper.Find<Transform>(transform, "node_content/email_content/read_item");
        m_readItemList = GoHelper.Get<ScrollDynamicContent>(readItem, "read_item_list");
        // Both lists start with zero items, so nothing is drawn before data arrives.
        m_readItemList.Init(0);

        //未读邮件
        var unreadItem = GoHelper.Find<Transform>(transform, "node_content/email_content/unread_item");
        m_unreadItemList = GoHelper.Get<ScrollDynamicContent>(transform, "unread_item_list");
        m_unreadItemList.Init(0);

        Transform mailContent = GoHelper.Find<Transform>(transform, "node_content/email_content/img_mail_content");
        m_mailContent = mailContent.gameObject;
        m_conOpenTime = GoHelper.Get<Text>(mailContent, "txt_time_open");
        m_conTile = GoHelper.Get<Text>(mailContent, "txt_name_open");
        m_contentViewPort = GoHelper.Get<Transform>(mailContent, "sv_content");
        m_conContent = GoHelper.Get<Text>(mailContent, "txt_content");
        m_contentContainer = GoHelper.Get<Transform>(mailContent, "content_content");
        m_conItemList = GoHelper.Get<Transform>(mailContent, "sv_icon");
        m_attachTemplate = GoHelper.Get<Transform>(m_conItemList, "itme_mini_item");
        // The attachment template is hidden and moved under the template root, out of
        // m_conItemList. Clearing that list's children therefore leaves it in place, and
        // CreateAttachment can keep cloning it.
        m_attachTemplate.gameObject.SetActive(false);
        m_attachTemplate.SetParent(varBridge.ViewTemplateRoot);

        m_emptyTips = GoHelper.Get<Transform>(transform, "node_nothing");
        // The detail panel starts closed; ShowMailItemContent opens it.
        m_mailContent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Must follow BindWidgets, because the back and get buttons are looked up under m_mailContent.
    /// Toggle listeners are cleared before adding, so each switch-on sends one notification.
    /// </summary>
    private void RegisterWidgetsListener()
    {

        var btn_goback = GoHelper.Get<TButton>(m_mailContent.transform, "btn_go_back");
        if (btn_goback != null)
        {
            btn_goback.onClick.AddListener(OnClick_Back);
        }

        m_getAttachments = GoHelper.Get<TButton>(m_mailContent.transform, "btn_get");
        if (m_getAttachments != null)
        {
            m_getAttachments.onClick.AddListener(OnClick_GetAttachments);
        }

        m_btnClose = GoHelper.Get<TButton>(transform, "btn_close");
        m_read = GoHelper.Get<Toggle>(transform, "top_read");
        m_unread = GoHelper.Get<Toggle>(transform, "top_unread");

        if (m_read != null)
        {
            m_read.onValueChanged.RemoveAllListeners();
            m_read.onValueChanged.AddListener(isOn =>
            {
                // Only the switch-on event acts; the toggle turned off by the other one is
                // ignored.
                if (isOn)
                {
                    if (m_openJustNow == false)
                    {
                        MgrHelper.Sound.PlayOnClick();
                    }
                    AppFacade.Instance.SendNotification(NotiConst.VIEW_MAIL_TAB_CHANGE, enMailTab.Read);
                }
            });
        }

        if (m_unread != null)
        {
            m_unread.onValueChanged.RemoveAllListeners();
            m_unread.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    if (m_openJustNow == false)
                    {
                        MgrHelper.Sound.PlayOnClick();
                    }
                    AppFacade.Instance.SendNotification(NotiConst.VIEW_MAIL_TAB_CHANGE, enMailTab.UnRead);
                }
            });
        }
    }

    public override void Active()
    {
        base.Active();
        // Set before the init notification, so toggle changes it triggers play no click sound. The
        // sequence clears the flag after a 0.01 second interval.
        m_openJustNow = true;
        PopupHelper.Popup(this, transform.Find("node_content"), true);
        AppFacade.Instance.SendNotification(NotiConst.VIEW_MAIL_INIT);
 
        Sequence s = DOTween.Sequence();
        s.PrependInterval(0.01f);
        s.OnComplete(() =>
        {
            m_openJustNow = false;
        });
    }

    public override void Refresh()
    {
        base.Refresh();

        CheckEmptyTips();
    }

    public override void Hide()
    {
        // base.Hide runs only in the fade's callback, after the closing animation finishes.
        PopupHelper.Fade(this, transform.Find("node_content"), () =>
         {
             base.Hide();
         });
    }

    //点击选项
    void OnClick_Item()
    {
        // The button listener carries no index, so the clicked row is found by walking up from the
        // selected btn_look object to the MailItemView on its row.
        var mailItemView = EventSystem.current.currentSelectedGameObject.GetComponentInParent<MailItemView>();
        ShowMailItemContent(mailItemView.Vo);
        AppFacade.Instance.SendNotification(NotiConst.VIEW_MAIL_SEND_OPEN, mailItemView.Vo);
    }

    //显示详情
    void ShowMailItemContent(MailVo vo)
    {
        // m_curVo is kept for OnClick_GetAttachments. The close button stays hidden while the
        // detail panel is open and is shown again by OnClick_Back.
        m_curVo = vo;
        m_mailContent.SetActive(true);
        m_btnClose.gameObject.SetActive(false);

        UIHelper.SetText(m_conOpenTime, TimeHelper.Timestamp2MialTime(vo.createDateline));
        UIHelper.SetText(m_conTile, vo.title);
        UIHelper.SetText(m_conContent, vo.content.Trim());
        RectTransform contentTransform = m_contentContainer.GetComponent<RectTransform>();
        // The container keeps its width and is sized to the text's preferred height plus 20. For
        // example, a body 400 units tall gets a 420 unit container.
        contentTransform.sizeDelta = new Vector2(contentTransform.rect.width, m_conContent.preferredHeight + 20);

        var scrollViewTransform = m_contentViewPort as RectTransform;
        // A mail whose attachments are already claimed, or that has none, hides the strip and
        // button and gives the text viewport a height of 263. Otherwise the strip is rebuilt from
        // the mail's attachments and the viewport shrinks to 170 to make room.
        if (vo.IsGetattachments() || vo.attachments.Count <= 0)
        {
            m_conItemList.gameObject.SetActive(false);
            m_getAttachments.gameObject.SetActive(false);
            scrollViewTransform.sizeDelta = new Vector2(scrollViewTransform.sizeDelta.x, 263);
        }
        else
        {
            GoHelper.ClearChild(m_conItemList);
            m_conItemList.gameObject.SetActive(true);
            m_getAttachments.gameObject.SetActive(true);
            foreach (var attach in vo.attachments)
            {
                CreateAttachment(attach);
            }

            scrollViewTransform.sizeDelta = new Vector2(scrollViewTransform.sizeDelta.x, 170);
        }
    }
    
    private void CreateAttachment(RewardVo vo)
    {
        // Clones the inactive template. localScale is reset to one after reparenting, and the
        // clone is activated because the template is hidden.
        var go = Object.Instantiate(m_attachTemplate).gameObject;
        go.transform.SetParent(m_conItemList);
        var itemView = go.AddComponent<ItemMiniItemView>();
        itemView.Vo = vo;
        itemView.SetData();
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
    }

    void OnClick_Back()
    {
        m_mailContent.SetActive(false);
        m_btnClose.gameObject.SetActive(true);
    }

    void OnClick_Hide()
    {
        m_mailContent.SetActive(false);
        m_btnClose.gameObject.SetActive(true);
        Hide();
    }

    void OnClick_GetAttachments()
    {
        // The claim request goes out with the open mail. The button is hidden at once and the
        // viewport takes the 263 height, while the attachment icons stay on screen.
        AppFacade.Instance.SendNotification(NotiConst.VIEW_MAIL_GET_ATTACHMENTS, m_curVo);
        m_getAttachments.gameObject.SetActive(false);
        var scrollViewTransform = m_contentViewPort as RectTransform;
        scrollViewTransform.sizeDelta = new Vector2(scrollViewTransform.sizeDelta.x, 263);
    }
}
