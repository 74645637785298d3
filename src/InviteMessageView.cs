/*
 * Shows the player's pending room invites as a toggle list with a detail panel and reject, delay
 * and join buttons. The list comes from PersonalTableProxy.InviteMessages. Selecting a toggle
 * makes that message current, and reject or join sends an invite response request for it. The
 * reply comes back through InviteMessageMediator, which removes the message and refreshes or
 * closes the view. Hiding tells the table view whether invites remain and runs an optional
 * callback.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteMessageView : UIView {
    InviteNotice m_currMessage;
    Transform m_content;
    Transform m_template;
    Transform m_nodeInvite;
    Text m_txtContent;
    TButton m_btnReject;
    TButton m_btnDelay;
    TButton m_btnJoin;

    public InviteMessageView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal) {
        UIName = "UI_InviteBox";
        UIPath = PathUtil.GetUIPath(UIName);
        // Uses its own command name, separate from InviteFriendView's.
        AppFacade.Instance.RegisterCommand("COMMAND_INVITE_MESSAGE", typeof(InviteMessageViewCommand));
    }

    public void UpdateList() {
        // All rows are destroyed and rebuilt from the proxy on every call, so listeners from
        // earlier rebuilds do not build up on live rows.
        GoHelper.ClearChild(m_content);
        var personalProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        List<InviteNotice> messages = personalProxy.InviteMessages;
        for (int i = 0; i < messages.Count; i++) {
            var message = messages[i];
            Transform info = Instantiate(m_template);
            info.gameObject.SetActive(true);
            info.SetParent(m_content);
            info.localScale = Vector3.one;
            info.localPosition = Vector3.zero;
            Toggle tog = GoHelper.Get<Toggle>(info, "tog_invite_1");
            Text txt_roomNum = GoHelper.Get<Text>(info, "txt_invite_1");
            Text txt_roonType = GoHelper.Get<Text>(info, "txt_invite_2");
            UIHelper.SetText(txt_roomNum, message.profile.name);
            UIHelper.SetText(txt_roonType, message.profile.name);
            // Each listener captures its own message, so turning a row's toggle on shows that
            // row's invite.
            tog.onValueChanged.AddListener(delegate (bool bOn) {
                if (bOn) {
                    ShowDetailInfo(message);
                }
            });
            // The first row is selected and shown directly, so m_currMessage is set whenever at
            // least one message exists. With none, the detail node is hidden and m_currMessage
            // keeps its previous value.
            if (i == 0) {
                tog.isOn = true;
                ShowDetailInfo(message);
            }
        }
        m_nodeInvite.gameObject.SetActive(messages.Count > 0);
    }

    /// <summary>
    /// Only the exact room type "custom_coin" counts as a coin room. Any other value, including
    /// null, gives false.
    /// </summary>
    public bool isCoinRoom(string roomType)
    {
        bool result = false;

        if (roomType == "custom_coin")
        {
            result = true;
        }

        return result;
    }

    public void ShowDetailInfo(InviteNotice message) {
        // Stored so the reject and join buttons answer the message shown last.
        m_currMessage = message;

        string coin = string.Empty;
        if (isCoinRoom(message.roomType))
        {
            coin = I18nCfg.GetI18nWithLang("txt_coin");
        }
        else
        {
            coin = I18nCfg.GetI18nWithLang("txt_integral");
        }

        string text = string.Format(I18nCfg.GetI18nWithLang("txt_invited_tips"), message.profile.name, coin);
        m_txtContent.text = text;
    }

    void BindWidgets() {
        m_content = GoHelper.Get<Transform>(transform, "content_toggle");
        m_template = GoHelper.Get<Transform>(m_content, "item_toggle");
        m_template.gameObject.SetActive(false);
        // The row template is hidden and moved under the shared template root, so the rebuilds
        // above only clone it.
        m_template.SetParent(varBridge.ViewTemplateRoot);
        m_nodeInvite = GoHelper.Get<Transform>(transform, "node_content_invite");
        m_txtContent = GoHelper.Get<Text>(transform, "txt_display_1");
        // The second display text is optional and is hidden when present.
        var txt = GoHelper.Get<Text>(transform, "txt_display_2");
        if (txt != null) {
            txt.gameObject.SetActive(false);
        }
        m_btnReject = GoHelper.Get<TButton>(transform, "btn_no");
        m_btnDelay = GoHelper.Get<TButton>(transform, "btn_delayed");
        m_btnJoin = GoHelper.Get<TButton>(transform, "btn_join");
        // The proxy is fetched once here and captured by the button handlers.
        PersonalTableProxy proxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        m_btnReject.onClick.AddListener(delegate {
            proxy.InviteResponseReq(m_currMessage.inviteId, false);
        });

        m_btnDelay.onClick.AddListener(delegate {
            // Hide sends its own count-based value first. This handler then sends true, so the
            // table invite notice stays shown after a delay.
            Hide();
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_INVITE_NOTICE", true);
        });

        m_btnJoin.onClick.AddListener(delegate {
            proxy.InviteResponseReq(m_currMessage.inviteId, true);
        });
    }

    public override void Awake(GameObject go) {
        base.Awake(go);
        BindWidgets();
        AppFacade.Instance.SendNotification("COMMAND_INVITE_MESSAGE", this);
    }

    public override void Active() {
        base.Active();
        UpdateList();
        // The delay button shows only while the game state is Game, and the join button shows only
        // outside it.
        bool bInGame = MgrHelper.Game.State == enGameState.Game;
        m_btnDelay.gameObject.SetActive(bInGame);
        m_btnJoin.gameObject.SetActive(!bInGame);
    }

    public override void Refresh() {
        base.Refresh();
    }

    public override void Hide() {
        base.Hide();
        var personalProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        bool bShow = personalProxy.InviteMessages.Count > 0;
        // Tells the table view whether to keep showing the invite notice, based on how many invite
        // messages remain.
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_INVITE_NOTICE", bShow);
        // When Data is set, it is cast to InviteMessageCallBack, and its action runs on every
        // hide, including hides started by the mediator.
        if (Data != null) {
            var func = (InviteMessageCallBack)Data;
            func.action.Invoke();

        }
        
    }
}
