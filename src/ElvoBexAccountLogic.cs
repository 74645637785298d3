/*
 * Links the player's game account to a Facebook, Google Play Games or Game Center identity, and
 * switches to or unbinds such an account. The entry point is SwitchOrLogin. It either starts an
 * SDK login directly or first asks through a message box whether to switch or unbind. Each SDK
 * login returns JSON to LoginPlatformCallBack. That method asks the bridge which game user owns
 * the network identity, then offers to switch to that user or binds the identity to the current
 * one. Every path reads and updates the shared touchUser held in UserProxy.SdkInfo, then sends
 * "view_setting_bind_net_user" so the settings view can redraw the binding state.
 */
using DG.Tweening;
using ElvoBex;
using UnityEngine;
using UnityEngine.Events;

public class ElvoBexAccountLogic
{
    private static LoginFacebookCallback loginFacebookCallback;
    private static LoginGooogleGameCallback loginGooogleGameCallback;
    private static LoginGameCenterCallback loginGameCenterCallback;
    private static TweenCallback onSwitchAccountSucceedCallback;
    private static MessageBoxLeftBtnCallback onResetCallback;

    #region SDK account process
    /// <summary>
    /// Like the Google and Game Center variants below, this logs out of the network before logging
    /// in, so each login starts signed out; the JSON the SDK returns goes to LoginPlatformCallBack
    /// tagged with the matching BindingType.
    /// </summary>
    private static void OnSdkLoginFacebook()
    {
        Debug.Log("OnSdkLoginFacebook");
        var proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        ElvoBexBridgingMgr.Instance.LogoutFacebook();
        ElvoBexBridgingMgr.Instance.LoginFacebook(delegate (string json)
        {
            LoginPlatformCallBack(BindingType.Facebook, json);
        });
    }

    private static void OnSdkLoginGoogle()
    {
        Debug.Log("OnSdkLoginGoogle");
        var proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        ElvoBexBridgingMgr.Instance.LogoutGoogleGame();
        ElvoBexBridgingMgr.Instance.LoginGooleGame(delegate (string json)
        {
            LoginPlatformCallBack(BindingType.GoolgePaly, json);
        });
    }

    private static void OnSdkLoginGameCenter()
    {
        Debug.Log("OnSdkLoginGameCenter");
        var proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        ElvoBexBridgingMgr.Instance.LogoutGameCenter();
        ElvoBexBridgingMgr.Instance.LoginGameCenter(delegate (string json)
        {
            LoginPlatformCallBack(BindingType.GameCenter, json);
        });
    }

    /// <summary>
    /// A null or empty json means the SDK login failed, so nothing else runs; otherwise a success
    /// tip is shown before the server lookup has even started, and the parsed NetworkUser is reused
    /// later as the bind request.
    /// </summary>
    private static void LoginPlatformCallBack(BindingType bindingType, string json)
    {
        Debug.LogFormat("LoginPlatformCallBack callBack,  json length = {0}", json == null ? 0 : json.Length);
        if (json == null || json == string.Empty)
        {
            Debug.Log("登錄失敗！");
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_sdk_login_fail"));
            return;
        }
        else
        {
            Debug.Log("登錄成功！");
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_sdk_login_succeed"));
        }

        var proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var newUser = JsonUtil.DeserializeJsonToObject<NetworkUser>(json);
        ElvoBexBridgingMgr.Instance.FetchUserByNetworkUser(newUser, delegate(string resJson)
        {
            Debug.LogFormat("FetchUserByNetworkUser callBack,  json length = {0}", resJson == null ? 0 : resJson.Length);
            // An empty answer from the lookup is reported as a bind failure and ends the flow with
            // no change to the proxy.
            if (resJson == null || resJson == string.Empty)
            {
                string txt = I18nCfg.GetI18nWithLang("txt_bind_fail");
                TipsNoticeView.Instance.ShowTipsRed(txt);
                return;
            }
            
            SdkUser sd = JsonUtil.DeserializeJsonToObject<SdkUser>(resJson);
            /// flag : true 綁定成功
            
            if (sd.flag == false)
            {
                // flag false means the server refused the lookup; touchUser is not examined in
                // that case.
                string txt = I18nCfg.GetI18nWithLang("txt_bind_net_error_binfd_fail");
                TipsNoticeView.Instance.ShowTipsRed(txt);
                return;
            }

            /// 此Net賬號已被綁定
            if (sd.touchUser != null)
            {
                // A non-null touchUser means the network identity already belongs to a game user.
                // The server uid string is compared with the local numeric uid turned into text,
                // e.g. "100000" equals 100000.ToString(), so logging in again with the same
                // account changes nothing.
                if (sd.touchUser.uid == proxy.UserInfo.uid.ToString())
                {
                    Debug.Log("登陆的是相同的账号");
                }
                else
                {
                    // Another game user owns this identity: the left button only closes the box,
                    // and the right button switches to that user.
                    MessageBoxCallback callBack = new MessageBoxCallback();
                    callBack.content = I18nCfg.GetI18nWithLang("txt_check_account_have_data");
                    callBack.leftBtnCb = delegate ()
                    {
                    };
                    callBack.rightBtnCb = delegate ()
                    {
                        // The bridge is first told which user to take over, and then OnLogout
                        // records it locally and schedules the restart.
                        SetUserAndLogout(sd.touchUser);
                        OnLogout(sd.touchUser);
                    };
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(callBack);
                }
                
                return;
            }
            else // 前未被綁定，綁定中...
            {
                Debug.Log("綁定賬號[Begin]");
                // The identity is unbound, but the current user may already hold an id for this
                // network, e.g. a non-empty googleId when logging in with Google, in which case
                // binding replaces the old link and needs confirmation.
                bool isHaveBind = (bindingType == BindingType.GoolgePaly && proxy.SdkInfo.touchUser.googleId != string.Empty)
                    || (bindingType == BindingType.Facebook && proxy.SdkInfo.touchUser.facebookId != string.Empty)
                    || (bindingType == BindingType.GameCenter && proxy.SdkInfo.touchUser.gamecenterId != string.Empty);
                if (isHaveBind == true)
                {
                    MessageBoxCallback callBack = new MessageBoxCallback();
                    callBack.content = I18nCfg.GetI18nWithLang("txt_have_bind_will_change_accout");
                    callBack.leftBtnCb = delegate ()
                    {
                    };
                    callBack.rightBtnCb = delegate ()
                    {
                        // Only a non-empty response updates touchUser and the view; an empty one
                        // shows no tip on this path.
                        ElvoBexBridgingMgr.Instance.BindNetworkUser(newUser, delegate (string resbingJson){
                            Debug.LogFormat("綁定賬號[Callback], json length : {0}", resbingJson == null ? 0 : resbingJson.Length);
                            if (resbingJson != null && resbingJson != string.Empty)
                            {
                                TouchUserRes touchUserRes = JsonUtil.DeserializeJsonToObject<TouchUserRes>(resbingJson);
                                string txt = I18nCfg.GetI18nWithLang("txt_change_bind_successed");
                                TipsNoticeView.Instance.ShowTipsGreen(txt);

                                proxy.SdkInfo.touchUser = touchUserRes.touchUser;
                                AppFacade.Instance.SendNotification("view_setting_bind_net_user", touchUserRes.touchUser);
                                
                            }
                        });
                        // This runs as soon as the bind request is sent, not inside its callback,
                        // so it happens whether or not the bind succeeds.
                        SettingUtil.SetDoScore(false);
                    };
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(callBack);
                }
                else
                {
                    // A first-time bind needs no confirmation: success stores the returned
                    // touchUser, and an empty response shows the bind-failure tip.
                    ElvoBexBridgingMgr.Instance.BindNetworkUser(newUser, delegate (string resbingJson) {
                        Debug.LogFormat("綁定賬號[Callback], json length : {0}", resbingJson == null ? 0 : resbingJson.Length);
                        if (resbingJson != null && resbingJson != string.Empty)
                        {
                            TouchUserRes touchUserRes = JsonUtil.DeserializeJsonToObject<TouchUserRes>(resbingJson);
                            string txt = I18nCfg.GetI18nWithLang("txt_bind_succeed");
                            TipsNoticeView.Instance.ShowTipsGreen(txt);

                            proxy.SdkInfo.touchUser = touchUserRes.touchUser;
                            AppFacade.Instance.SendNotification("view_setting_bind_net_user", touchUserRes.touchUser);
                        }
                        else
                        {
                            string txt = I18nCfg.GetI18nWithLang("txt_bind_fail");
                            TipsNoticeView.Instance.ShowTipsRed(txt);
                        }
                    });
                }
            }
        });
    }
    #endregion

    #region SDK Method
    /// <summary>
    /// Converts the binding type to the network key the bridge expects; a type outside the three
    /// leaves network empty.
    /// </summary>
    public static void UnBindNetworkUser(BindingType bindingType)
    {
        string network = string.Empty;
        if (bindingType == BindingType.GoolgePaly)
        {
            network = "google";
        }
        else if (bindingType == BindingType.Facebook)
        {
            network = "facebook";
        }
        else if (bindingType == BindingType.GameCenter)
        {
            network = "game_center";
        }

        Debug.LogFormat("UnBindNetworkUser bindingType = {0}, network = {1}", bindingType, network);
        ElvoBexBridgingMgr.Instance.UnBindNetworkUser(network, delegate (string resUnbindJson) {
            Debug.Log("UnBindNetworkUser Json = " + resUnbindJson);

            // A non-empty response counts as success, and only then is the local id cleared, by
            // matching the same keys assigned above.
            if (resUnbindJson != null && resUnbindJson != string.Empty)
            {
                string txt = I18nCfg.GetI18nWithLang("txt_bind_succeed");
                TipsNoticeView.Instance.ShowTipsGreen("解綁帳號成功！");

                var proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                if (network == "google")
                {
                    proxy.SdkInfo.touchUser.googleId = string.Empty;
                }
                else if (network == "facebook")
                {
                    proxy.SdkInfo.touchUser.facebookId = string.Empty;
                }
                else if (network == "game_center")
                {
                    proxy.SdkInfo.touchUser.gamecenterId = string.Empty;
                }
                // touchUser is sent even when network matched no branch, so the view redraws with
                // unchanged ids.
                AppFacade.Instance.SendNotification("view_setting_bind_net_user", proxy.SdkInfo.touchUser);
            }
            else
            {
                string txt = I18nCfg.GetI18nWithLang("txt_bind_fail");
                TipsNoticeView.Instance.ShowTipsRed("解綁帳號失败！");
            }
        });
    }

    /// <summary>
    /// 登出與登入
    /// </summary>
    private static void OnLogout(TouchUser touchUser)
    {
        // Switches the local state to the chosen user, then restarts the game.
        string txt = I18nCfg.GetI18nWithLang("txt_switch_account_succeed");
        TipsNoticeView.Instance.ShowTipsGreen(txt);

        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (userProxy != null)
        {
            userProxy.SdkInfo.touchUser = touchUser;
            AppFacade.Instance.SendNotification("view_setting_bind_net_user", touchUser);
        }
        
        // A three-second DOTween interval delays RestartGame(true), which gives the
        // switch-succeeded tip time to show before the restart.
        var sequence = DOTween.Sequence();
        sequence.AppendInterval(3);
        sequence.OnComplete(delegate () {
            MgrHelper.Game.RestartGame(true);
        });
    }
    
    private static void SetUserAndLogout(TouchUser user)
    {
        // A null user shows an error tip and the bridge is not called.
        if (user == null)
        {
            string txt = I18nCfg.GetI18nWithLang("txt_sdk_bind_error");
            TipsNoticeView.Instance.ShowTipsRed(txt);
        }
        else
        {
            Debug.Log("SetUserAndLogout");
            ElvoBexBridgingMgr.Instance.SetUserAndLogout(user);
        }
    }
    #endregion

    /// <summary>
    /// 切換或登入
    /// </summary>
    /// <param name="bindingType"></param>
    public static void SwitchOrLogin(BindingType bindingType)
    {
        // Account actions are refused while the game state is Game.
        if (MgrHelper.Game.State == enGameState.Game)
        {
            TipsNoticeView.Instance.ShowTipsRed("遊戲中不能操作帳號");
            return;
        }

        UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (proxy == null)
        {
            return;
        }
        // An empty id for the requested network means it is not bound yet, so the matching SDK
        // login runs and leads to a bind. A non-empty id means the network is already linked, and
        // the player is asked whether to switch or unbind.
        TouchUser user = proxy.SdkInfo.touchUser;
        Debug.LogFormat("----- SwitchOrLogin BindingType:{0}, googleId:{1}, gamecenterId:{2}, facebookId:{3}", bindingType, user.googleId, user.gamecenterId, user.facebookId);
        if (bindingType == BindingType.GoolgePaly && user.googleId == string.Empty)
        {
            OnSdkLoginGoogle();
        }
        else if (bindingType == BindingType.GameCenter && user.gamecenterId == string.Empty)
        {
            OnSdkLoginGameCenter();
        }
        else if (bindingType == BindingType.Facebook && user.facebookId == string.Empty)
        {
            OnSdkLoginFacebook();
        }
        else
        {
            // The switch-or-unbind box is shown only when both the Facebook and Google ids are
            // set; otherwise the login runs straight away and LoginPlatformCallBack handles the
            // switch.
            bool isHaveBind = BindAccoutQuantityGreater2();
            if (isHaveBind == true)
            {
                SwitchOrLoginTips(bindingType);
            }
            else
            {
                OnSdkLoginType(bindingType);
            }
        }
    }
    private static void SwitchOrLoginTips(BindingType bindingType)
    {
        // Unbind is reached only through this box: the right button passes true and unbinds, and
        // the left button passes false and runs a fresh SDK login for the same type.
        OnBindMessageBox(delegate (bool unbind) {
            if (unbind)
            {
                UnBindNetworkUser(bindingType);
            }
            else
            {
                OnSdkLoginType(bindingType);
            }
        });
    }
    /// <summary>
    /// Any BindingType other than the three listed starts no login.
    /// </summary>
    private static void OnSdkLoginType(BindingType bindingType)
    {
        if (bindingType == BindingType.GoolgePaly)
        {
            OnSdkLoginGoogle();
        }
        else if (bindingType == BindingType.Facebook)
        {
            OnSdkLoginFacebook();
        }
        else if (bindingType == BindingType.GameCenter)
        {
            OnSdkLoginGameCenter();
        }
    }

    /// <summary>
    /// Only the right button runs the callback; the left button just closes the box.
    /// </summary>
    private static void OnSwitchMessageBox(System.Action callback)
    {
        MessageBoxCallback messageBoxCallback = new MessageBoxCallback();
        messageBoxCallback.content = "你已經登錄了帳號，是否切換到另一個帳號？";
        messageBoxCallback.leftBtnCb = delegate ()
        {

        };
        messageBoxCallback.rightBtnCb = delegate ()
        {
            if (callback != null)
            {
                callback();
            }
        };
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(messageBoxCallback);
    }

    /// <summary>
    /// The left button is labelled switch and reports false; the right button is labelled unbind
    /// and reports true; showClose adds a close control that calls neither.
    /// </summary>
    private static void OnBindMessageBox(System.Action<bool> callback)
    {
        MessageBoxCallback messageBoxCallback = new MessageBoxCallback();
        messageBoxCallback.content = "你已經登錄了帳號，請問你要進行哪一步操作？";

        messageBoxCallback.rightName = "解綁賬號";
        messageBoxCallback.leftName = "切換賬號";  // 切換賬號
        messageBoxCallback.showClose = true;

        messageBoxCallback.leftBtnCb = delegate ()
        {
            if (callback != null)
            {
                callback(false);
            }
        };
        messageBoxCallback.rightBtnCb = delegate ()
        {
            if (callback != null)
            {
                callback(true);
            }
        };
        SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(messageBoxCallback);
    }

    /// <summary>
    /// Returns true only when the Facebook and Google ids are both non-empty; gamecenterId is
    /// logged but plays no part in the result.
    /// </summary>
    private static bool BindAccoutQuantityGreater2()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        TouchUser user = userProxy.SdkInfo.touchUser;
        Debug.LogFormat("BindAccoutQuantityGreater2 facebookId = {0}, googleId = {1}, gamecenterid = {2}"
            , user.facebookId, user.googleId, user.gamecenterId
            );
        if (user.facebookId != string.Empty && user.googleId != string.Empty)
        {
            return true;
        }
        return false;
    }
}
