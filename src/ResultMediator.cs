/*
 * Connects the result screen view to PureMVC notifications: it subscribes to six notification
 * names and reacts to them only while the view is active. Game-start, continue-response and
 * enter-queue notifications hide the view. A room-end notification either pops a confirm box that
 * returns to the hall or passes the end to the view. The go-hall notification switches scenes
 * directly, and skill-operate opens the skill view.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Game;


public class ResultMediator : Mediator, IMediator
{
    public const string NAME = "ResultMediator";
    private ResultView View
    {
        // The `as` cast yields null when the registered component is not a ResultView, so every
        // member call through View would then throw.
        get { return (ResultView)(ViewComponent as ResultView); }
    }

    public ResultMediator(ResultView mainView)
        : base(NAME, mainView)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> interests = new List<string>();
        interests.Add(Hall.NotiConst.VIEW_HALL_GOTO_GAME);
        interests.Add(NotiConst.VIEW_B2_TABLE_REQUEST_CONTINUE_RES);
        interests.Add(NotiConst.VIEW_B2_TABLE_ROOM_END);
        interests.Add(NotiConst.VIEW_B2_TABLE_ENTER_QUEUE);
        interests.Add(NotiConst.VIEW_B2_RESULT_GO_HALL);
        interests.Add(Hall.NotiConst.VIEW_SKILL_OPERATE);

        return interests;
    }

    public override void HandleNotification(INotification noti)
    {
        // While the view is inactive, every notification is dropped, including room-end and
        // go-hall.
        if (!View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case Hall.NotiConst.VIEW_HALL_GOTO_GAME:
                {
                    Hide();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_REQUEST_CONTINUE_RES:
                {
                    Hide();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_ENTER_QUEUE:
                {
                    Hide();
                }
                break;
            case NotiConst.VIEW_B2_TABLE_ROOM_END:
                {
                    // The body must be a string or null; any other type makes this cast throw.
                    OnRoomEnd((string)noti.Body);
                }
                break;
            case NotiConst.VIEW_B2_RESULT_GO_HALL:
                {
                    SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
                }
                break;
            case Hall.NotiConst.VIEW_SHARE_SUCCESS:
                {
                    OnShareSuccess();
                }
                break;
            case Hall.NotiConst.VIEW_SKILL_OPERATE:
                {
                    View.ShowSkillRegalView();
                }
                break;
            default:
                break;
        }
    }

    void OnShareSuccess()
    {

    }

    void OnRoomEnd(string reason)
    {
        // Only "cupRaceEnd" shows the message box, whose single middle button returns to the hall.
        // Any other reason, including null, goes to the view.
        if (reason == "cupRaceEnd")
        {
            MessageBoxCallback msgCb = new MessageBoxCallback();
            msgCb.middleName = I18nCfg.GetI18nWithLang("txt_sure");
            msgCb.middleBtnCb = () =>
            {
                SceneUtil.GameGotoHall(GameConst.EntranceType.type_fromGame);
            };
            msgCb.content = I18nCfg.GetI18nWithLang("txt_cup_over_exit_room");
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(msgCb, false);
        }
        else
        {
            View.OnRoomEnd();
        }
    }

    void Hide()
    {
        View.Hide();
    }

    /// <summary>
    /// Same activity check that gates HandleNotification.
    /// </summary>
    public bool IsActive()
    {
        return View.isActive();
    }
}
