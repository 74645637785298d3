/*
 * Adds private-room controls over the table: room number, rounds left, an invite/start button and
 * per-seat kick buttons, all of which depend on whether the local user is the host. The
 * constructor registers PersonalTableViewCommand under COMMAND_PERSONAL. Awake binds the widgets
 * and then sends that notification with this view as the body. Each call reads its state from
 * CommonTableProxy, PersonalTableProxy and UserProxy through AppFacade. A table with exactly four
 * players counts as full, which turns invite into start.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PersonalTableView : UIView
{
    TextMeshProUGUI m_txtRommNum;
    TextMeshProUGUI m_txtRemainingNum;

    TButton m_btnInvite; //邀请/开始
    TextMeshProUGUI m_txtInvite; //邀请/开始

    TButton m_btnKickFace; //踢出玩家 对家
    TButton m_btnKickFront; //踢出玩家 上家
    TButton m_btnKickNext; //踢出玩家 下家

    public PersonalTableView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIPath = PathUtil.GetGameUIPath("UI_PersonalTable");
        AppFacade.Instance.RegisterCommand("COMMAND_PERSONAL", typeof(PersonalTableViewCommand));
    }

    /// <summary>
    /// Four players switch the label to start, and fewer keep it as invite. It is called after
    /// every seat state change, so the label follows joins and leaves.
    /// </summary>
    public void ChangeInviteText()
    {
        CommonTableProxy tableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        bool hasReady = tableProxy.players.Count == 4;
        UIHelper.SetText(m_txtInvite, hasReady ? I18nCfg.GetI18n("txt_start") : I18nCfg.GetI18n("txt_invite"));
    }

    public void SetBtnInviteActive(bool isActive)
    {
        m_btnInvite.gameObject.SetActive(isActive);
    }

    public void SetRoomNumActive(bool isActive)
    {
        m_txtRommNum.gameObject.SetActive(isActive);
        m_txtRemainingNum.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Only the host is asked to confirm, with a message naming coins or gems depending on the room
    /// type. The left button just closes the dialog and the right button runs act. Other users run
    /// act directly.
    /// </summary>
    public void ExitPersonRoom(Action act)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        PersonalTableProxy personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        if (userProxy.UserInfo.uid == personalTableProxy.GetHostUid())
        {
            string tipsSieUnit;
            if (personalTableProxy.isCoinRoom(personalTableProxy.GetRoomType()))
            {
                tipsSieUnit = I18nCfg.GetI18nWithLang("txt_coin");
            }
            else 
            {
                tipsSieUnit = I18nCfg.GetI18nWithLang("txt_gem");
            }
            MessageBoxCallback m_messageBoxCallback = new MessageBoxCallback();
            m_messageBoxCallback.title = I18nCfg.GetI18nWithLang("txt_dissolve_room");
            m_messageBoxCallback.leftBtnCb = () => { };
            m_messageBoxCallback.rightBtnCb = () =>
            {
                act();
            };
            m_messageBoxCallback.content = string.Format(I18nCfg.GetI18nWithLang("txt_dissolve_room_tips"), tipsSieUnit);
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(m_messageBoxCallback);
            return;
        }
        act();
    }

    void BindWidgets()
    {
        m_btnInvite = GoHelper.Get<TButton>(transform, "btn_invite");
        m_btnInvite.onClick.AddListener(() =>
        {
            SendInviteOrStartReq();
        });

        m_txtInvite = GoHelper.Get<TextMeshProUGUI>(transform, "txt_invite");

        m_txtRommNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_room_num");
        m_txtRemainingNum = GoHelper.Get<TextMeshProUGUI>(transform, "txt_remaining");

        m_btnKickFace = GoHelper.Get<TButton>(transform, "btn_kickface");
        m_btnKickFront = GoHelper.Get<TButton>(transform, "btn_kickfront");
        m_btnKickNext = GoHelper.Get<TButton>(transform, "btn_kicknext");

        // Parallel arrays: buttons[i] kicks the player at sites[i]. All three buttons start
        // hidden.
        TButton[] buttons = new[] { m_btnKickFace, m_btnKickFront, m_btnKickNext };
        enTableSite[] sites = new[] { enTableSite.Face, enTableSite.Front, enTableSite.Next };
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].gameObject.SetActive(false);
            // Copied into a per-iteration local because the loop counter i is a single variable
            // shared by all iterations. A lambda capturing i would read 3 after the loop and index
            // past the array.
            var site = sites[i];
            buttons[i].onClick.AddListener(() =>
            {
                SendKickReq(site);
            });
        }
    }

    /// <summary>
    /// Ready and Nothing both count as kickable, and for the host any other state hides that seat's
    /// button. Me and other values hit default, which only refreshes the invite text.
    /// </summary>
    public void SetUserState(enTableSite site, enPlayerGameState state)
    {
        bool isReady = state == enPlayerGameState.Ready || state == enPlayerGameState.Nothing;
        switch (site)
        {
            case enTableSite.Face:
                SetBtnKickState(m_btnKickFace, isReady);
                break;
            case enTableSite.Front:
                SetBtnKickState(m_btnKickFront, isReady);
                break;
            case enTableSite.Next:
                SetBtnKickState(m_btnKickNext, isReady);
                break;
            default:
                break;
        }
        ChangeInviteText();
    }

    /// <summary>
    /// Treats every seated player as Ready, so the host sees a kick button on each occupied
    /// opponent seat. Empty seats keep whatever state they had.
    /// </summary>
    public void UpdateUserState()
    {
        CommonTableProxy tableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        B2TableMgr mgr = MgrHelper.Table;
        foreach (var element in tableProxy.players)
        {
            enTableSite site = mgr.GetPlayerSite(element.player);
            SetUserState(site, enPlayerGameState.Ready);
        }
    }

    /// <summary>
    /// Non-hosts never change the button, so it stays as Active left it, which is hidden.
    /// </summary>
    void SetBtnKickState(TButton btn, bool isReady)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        PersonalTableProxy personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        if (userProxy.UserInfo.uid == personalTableProxy.GetHostUid())
        {
            btn.gameObject.SetActive(isReady);
        }
    }

    /// <summary>
    /// A full table sends the start request; otherwise the invite-friend view opens.
    /// </summary>
    void SendInviteOrStartReq()
    {
        CommonTableProxy tableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        PersonalTableProxy personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;

        bool hasReady = tableProxy.players.Count == 4;
        if (hasReady)
        {
            personalTableProxy.StartReq();
        }
        else
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<InviteFriendView>();
        }
    }

    /// <summary>
    /// An empty seat does nothing. The confirm callback captures the player, so the kick targets
    /// the player seen when the dialog opened, using the room number read at confirmation.
    /// </summary>
    void SendKickReq(enTableSite site)
    {
        B2TableMgr mgr = MgrHelper.Table;

        PersonalTableProxy personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        Player player = mgr.GetPlayer(site);
        if (player == null)
        {
            return;
        }

        MessageBoxCallback m_messageBoxCallback = new MessageBoxCallback();
        m_messageBoxCallback.leftBtnCb = () => { };
        m_messageBoxCallback.rightName = I18nCfg.GetI18nWithLang("txt_kick");
        m_messageBoxCallback.rightBtnCb = () =>
        {
            personalTableProxy.KickReq(player.UserInfo.uid, personalTableProxy.roomNum);
        };
        m_messageBoxCallback.content = string.Format(I18nCfg.GetI18nWithLang("txt_kick_tips"), player.UserInfo.name);
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(m_messageBoxCallback);
    }

    /// <summary>
    /// A one-button notice about the room limit, whose middle button only closes it.
    /// </summary>
    void ShowUseUpInfo()
    {
        MessageBoxCallback m_messageBoxCallback = new MessageBoxCallback();
        m_messageBoxCallback.title = I18nCfg.GetI18nWithLang("txt_room_limit");
        m_messageBoxCallback.middleBtnCb = () => { };
        m_messageBoxCallback.content = I18nCfg.GetI18nWithLang("txt_room_limit_tips");
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(m_messageBoxCallback);
    }

    /// <summary>
    /// Widgets are bound before the notification, so the command receives a view whose fields are
    /// already set.
    /// </summary>
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
        AppFacade.Instance.SendNotification("COMMAND_PERSONAL", this);
    }

    public override void Active()
    {
        base.Active();
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        PersonalTableProxy personalTableProxy = AppFacade.Instance.RetrieveProxy(PersonalTableProxy.NAME) as PersonalTableProxy;
        int curRound = personalTableProxy.curRound;
        int maxRound = personalTableProxy.maxRound;
        // Kick buttons are reset to hidden on each activation, and UpdateUserState at the end
        // reveals them again for the host.
        m_btnKickFace.gameObject.SetActive(false);
        m_btnKickFront.gameObject.SetActive(false);
        m_btnKickNext.gameObject.SetActive(false);

        SetRoomNumActive(true);
        LanguageVo nameVo = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_room_number"), personalTableProxy.GetRoomNum().ToString());
        UIHelper.SetText(m_txtRommNum, nameVo);
        // Rounds left is maxRound minus curRound; for example, maxRound 8 and curRound 3 shows 5
        // of 8.
        UIHelper.SetText(m_txtRemainingNum, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_room_left"), maxRound - curRound, maxRound));

        // Only the host sees the invite/start button.
        SetBtnInviteActive(userProxy.UserInfo.uid == personalTableProxy.GetHostUid());

        ChangeInviteText();

        // Reports whether invites are pending before ClearAllUid runs on the proxy.
        bool hasInvite = personalTableProxy.InviteMessages.Count > 0;
        AppFacade.Instance.SendNotification("VIEW_B2_TABLE_INVITE_NOTICE", hasInvite);
        personalTableProxy.ClearAllUid();
        // PlayMediator may be absent, because PlayDestoryCommand removes it.
        PlayMediator mediator = AppFacade.Instance.RetrieveMediator("PlayMediator") as PlayMediator;
        if (mediator != null)
        {
            mediator.HideAutoPlay();
        }
        CommonTableMediator tableMediator = AppFacade.Instance.RetrieveMediator("CommonTableMediator") as CommonTableMediator;

        // The bet description text differs between coin rooms and integral rooms.
        if (personalTableProxy.isCoinRoom(personalTableProxy.roomType))
        {
            nameVo = I18nCfg.GetI18n("txt_coin_cost_card");
            tableMediator.setBetDes(nameVo);
        }
        else
        {
            nameVo = I18nCfg.GetI18n("txt_integral_cost_card");
            tableMediator.setBetDes(nameVo);
        }
        UpdateUserState();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// Empty override, so the base back-key handling is not run for this view.
    /// </summary>
    public override void OnkeyDownBack()
    {
    }
}
