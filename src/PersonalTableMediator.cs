/*
 * Mediator for the personal room table view, registered by PersonalTableViewCommand and removed by
 * PersonalTableViewCloseCommand. It handles kick, kick-notice, dissolve and start notifications
 * sent by PersonalTableProxy, and only while its view is active. A kick result becomes a green or
 * red tip, and a kick or dissolve notice opens a single-button message box whose button returns
 * the player to the hall. The remaining public methods pass straight to the view, so proxies can
 * reach it through the mediator's name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using PureMVC.Patterns;
using PureMVC.Interfaces;
using Game;

public class PersonalTableMediator : Mediator, IMediator
{
    new public const string NAME = "PersonalTableMediator";

    public PersonalTableMediator(PersonalTableView mainView) : base(NAME, mainView)
    {
    }

    private PersonalTableView View
    {
        get
        {
            return (PersonalTableView)ViewComponent;
        }
    }


    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notiInterests = new List<string>();
        notiInterests.Add(NotiConst.VIEW_PERSONAL_TABLE_KICK);
        notiInterests.Add(NotiConst.VIEW_PERSONAL_TABLE_KICK_NOTICE);
        notiInterests.Add(NotiConst.VIEW_PERSONAL_TABLE_DISSOLVE_NOTICE);
        notiInterests.Add(NotiConst.VIEW_PERSONAL_TABLE_START_NOTICE);
        notiInterests.Add(NotiConst.VIEW_B2_TABLE_UPDATE_REMOVE_PLAYER);
        return notiInterests;
    }

    public override void HandleNotification(INotification noti)
    {
        // Every notification, a kick result included, is dropped while the view is inactive.
        if (!View.isActive())
            return;
        switch (noti.Name)
        {
            case NotiConst.VIEW_PERSONAL_TABLE_KICK:
                // The body must be a KickRes; the cast throws for any other type.
                OnKick((KickRes)noti.Body);
                break;

            case NotiConst.VIEW_PERSONAL_TABLE_KICK_NOTICE:
                OnKickNotice();
                break;

            case NotiConst.VIEW_PERSONAL_TABLE_DISSOLVE_NOTICE:
                OnDisslveNotice();
                break;


            case NotiConst.VIEW_PERSONAL_TABLE_START_NOTICE:
                OnStartNotice();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// PersonalTableProxy.OnReadyNotice calls this to ignore ready pushes when the table is not
    /// shown.
    /// </summary>
    public bool IsActive()
    {
        return View.isActive();
    }

    public void OnKick(KickRes res)
    {
        // By the time this runs, KickReq has already removed the player from the shared table,
        // whatever the result.
        if (res.result)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_kick_success"));
        }
        else
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_kick_failed"));
        }

    }

    public void OnKickNotice()
    {
        // 提示对话框
        MessageBoxCallback info = new MessageBoxCallback();
        info.middleName = I18nCfg.GetI18nWithLang("txt_sure");
        // The only button set on the box leaves the game for the hall with the from-game entrance
        // type.
        info.middleBtnCb = () =>
        {
            SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
        };
        info.content = I18nCfg.GetI18nWithLang("txt_kicked_tips");
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(info);

    }


    public void OnStartNotice()
    {
        Debug.Log("遊戲開始了");
        // When the game starts, the room number display is hidden.
        SetRoomNumActive(false);
    }

    public void OnDisslveNotice()
    {
        
        MessageBoxCallback info = new MessageBoxCallback();
        info.middleName = I18nCfg.GetI18nWithLang("txt_sure");
        // This is the same single-button flow as OnKickNotice; only the content text key differs.
        info.middleBtnCb = () =>
        {
            SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
        };
        info.content = I18nCfg.GetI18nWithLang("txt_dissolve_room_tips2");
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(info);
    }

    public void SetUserState(enTableSite site,enPlayerGameState state)
    {
        // This and the methods below call View, which is cast again on each call, so the view
        // component must still be a PersonalTableView.
        View.SetUserState(site,state);
    }

    public void UpdateUserState()
    {
        View.UpdateUserState();
    }

    public void SetBtnInviteActive(bool isActive)
    {
        View.SetBtnInviteActive(isActive);
    }

    public void SetRoomNumActive(bool isActive)
    {
        View.SetRoomNumActive(isActive);
    }

    /// <summary>
    /// act goes to the view unchanged; PersonalTableView decides when it runs.
    /// </summary>
    public void ExitPersonRoom(Action act)
    {
        View.ExitPersonRoom(act);
    }
}
