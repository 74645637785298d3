/*
 * Mediates between the settings view and the game's proxies and managers. It declares which
 * notification names it wants, and HandleNotification turns each handled name into a handler call,
 * but only while the view is active. Handlers look up UserProxy or SettingProxy from AppFacade on
 * each call instead of caching them. Account display follows a fixed order: the view is filled
 * with the touch user and user info, then the logout state is worked out from the stored touch
 * user's linked ids. Redeem codes and the push toggle go on to SettingProxy, the auto-next-game
 * toggle to UserProxy, and sound toggles to MgrHelper.Sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingMediator : Mediator, IMediator
{
    public new const string NAME = "SettingMediator";
    /// <summary>
    /// Static map from button identifiers to integer indices, shared by every mediator instance.
    /// </summary>
    private static Dictionary<string, int> btnIndex = new Dictionary<string, int>
    {
        {"btnBind",2},
        {"btnCoinLess",4},
        {"btnBindOrLogin",1},
    };

    public SettingMediator(SettingView mainView):base(NAME, mainView)
    {
    }

    /// <summary>
    /// Casts the registered view component on each access, so a component that is not a SettingView
    /// throws InvalidCastException here.
    /// </summary>
    private SettingView View { get { return (SettingView)ViewComponent; } }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        // A new list is built on each call, and only names in it are delivered to
        // HandleNotification.
        IList<string> notificationInterests = new List<string>();
        notificationInterests.Add("view_setting_init_view");
        notificationInterests.Add("view_setting_code_redeem");
        notificationInterests.Add("view_setting_bind_net_user");
        notificationInterests.Add("view_setting_open_music");
        notificationInterests.Add("view_setting_open_effect");

        notificationInterests.Add("view_setting_bind_or_login");
        notificationInterests.Add("view_setting_stop_bg_music");
        notificationInterests.Add("view_setting_stop_effect");
        notificationInterests.Add("VIEW_SETTING_UPATE_AUTO_NEXT_GAME");
        notificationInterests.Add("VIEW_SETTING_PUSH");

        return notificationInterests;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued.
        if (!View.isActive())
        {
            return;
        }
        switch (noti.Name)
        {
            case "view_setting_init_view":
                OnInitView();
                break;
            case "view_setting_code_redeem":
                // Each case casts Body to the exact type its handler needs; for the bool cases a
                // null or non-bool body throws at the cast.
                OnCodeRedeem((string)noti.Body);
                break;
            case "view_setting_bind_or_login":
                OnBindOrLogin((BindingType)noti.Body);
                break;
            case "view_setting_bind_net_user":
                // The `as` cast yields null when Body is not a TouchUser, and InitAccout passes
                // that null on to the view.
                InitAccout(noti.Body as TouchUser);
                break;
            case "view_setting_stop_bg_music":
                OnStopBgMusic((bool)noti.Body);
                break;
            case "view_setting_stop_effect":
                OnStopEffect((bool)noti.Body);
                break;
            case "VIEW_SETTING_UPATE_AUTO_NEXT_GAME":
                SendUserUpdateAutoNextGame((bool)noti.Body);
                break;
            case "VIEW_SETTING_PUSH":
                SendPush((bool)noti.Body);
                break;
        }
    }
    public bool IsActive()
    {
        return View.isActive();
    }

    #region Operate Message
    /// <summary>
    /// Fills the account area from the SDK info stored in UserProxy. The buttons are enabled only
    /// when the game state is not enGameState.Game.
    /// </summary>
    private void OnInitView()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        InitAccout(userProxy.SdkInfo.touchUser);
        if (MgrHelper.Game.State == enGameState.Game)
        {
            View.UpdateBtnState(false);
        }
        else
        {
            View.UpdateBtnState(true);
        }

        // InitAccout already ran LogoutState, so this call refreshes it a second time after the
        // button update.
        LogoutState();
    }

    private void InitAccout(TouchUser touchUser)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // When no UserProxy is registered, the view is not filled, but LogoutState still runs.
        if (userProxy != null)
        {
            View.InitView(touchUser, userProxy.UserInfo);
        }

        LogoutState();
    }

    private void OnCodeRedeem(string keyCode)
    {
        SettingProxy settingProxy = AppFacade.Instance.RetrieveProxy(SettingProxy.NAME) as SettingProxy;
        if (settingProxy != null)
        {
            Debug.Log("OnCodeRedeem cdkey = " + keyCode);
            // The code is sent only when a SettingProxy is registered; otherwise nothing happens.
            settingProxy.SendCDKeyReward(keyCode);
        }
    }

    private void OnBindOrLogin(BindingType bindingType)
    {
        ElvoBexAccountLogic.SwitchOrLogin(bindingType);
    }

    /// <summary>
    /// Builds a two-button confirmation box. The left button does nothing, and the right button
    /// runs the callback if one was given.
    /// </summary>
    private void OnBindMessageBox(System.Action callback)
    {
        MessageBoxCallback messageBoxCallback = new MessageBoxCallback();
        messageBoxCallback.content = "你已經登錄了賬號，是否切換到另一個賬號？";

        messageBoxCallback.leftBtnCb = () =>
        {

        };

        messageBoxCallback.rightBtnCb = () =>
        {
            if (callback != null)
            {
                callback();
            }
        };

        UIMgr.Instance.Show<MessageBoxView>(messageBoxCallback, false);
    }
    private void OnBindNetworkUser(SdkUser sdkUser)
    {
        InitAccout(sdkUser.touchUser);
    }

    /// <summary>
    /// true resumes the last background track through PlayLastBgMusic instead of choosing a new
    /// one; false stops background music.
    /// </summary>
    private void OnStopBgMusic(bool open)
    {
        if (open)
        {
            MgrHelper.Sound.PlayLastBgMusic();
        }
        else
        {
            MgrHelper.Sound.StopBgMusic();
        }
    }

    /// <summary>
    /// Only the false branch acts, stopping sound effects; true changes nothing here.
    /// </summary>
    private void OnStopEffect(bool open)
    {
        if (open)
        {

        }
        else
        {
            MgrHelper.Sound.StopEfffect();
        }
    }

    private void SendUserUpdateAutoNextGame(bool auto)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        userProxy.SendUserUpdateAutoNextGame(auto);
    }

    private void SendPush(bool push)
    {
        SettingProxy settingProxy = AppFacade.Instance.RetrieveProxy(SettingProxy.NAME) as SettingProxy;
        settingProxy.SendPush(push);
    }

    /// <summary>
    /// Reads the touch user from UserProxy's SDK info rather than from any user passed to
    /// InitAccout.
    /// </summary>
    private void LogoutState()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        TouchUser touchUser = userProxy.SdkInfo.touchUser;
        bool hasBind = false;
        // The account counts as bound if either id differs from string.Empty; a null id also
        // differs, so it counts as bound too. Example: googleId "" and facebookId "x" gives
        // hasBind true.
        if (touchUser.googleId != string.Empty || touchUser.facebookId != string.Empty)
        {
            hasBind = true;
        }
        View.LogoutState(hasBind);
    }
    #endregion
}
