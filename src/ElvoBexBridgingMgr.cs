using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's side of the SDK. It picks the platform's bridge by Application.platform (the editor
/// and desktop players get the debug bridge) and forwards each call to it. Calls that answer later
/// keep their callback under the SDK method's name; the answer comes back through CallbackMessage.
/// The bridges do not all offer the same calls: a call a platform lacks does nothing there.
/// </summary>
public class ElvoBexBridgingMgr
{
    private static ElvoBexBridgingMgr m_instance;

    /// <summary>
    /// Built on first access, so the platform bridge is chosen then and kept from there on.
    /// </summary>
    public static ElvoBexBridgingMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ElvoBexBridgingMgr();
            }
            return m_instance;
        }
    }

    // Only the bridge of the running platform is created; the others stay null.
    private Android.ElvoBexBridging m_android;
    private IOS.ElvoBexBridging m_ios;
    private WebGLDebug.ElvoBexBridging m_webGL;
    private UnityDebug.ElvoBexBridging m_editor;

    /// <summary>
    /// One slot per SDK method name: a second call before the answer replaces the first callback,
    /// which then never runs.
    /// </summary>
    private readonly Dictionary<string, Action<string>> m_callbacks = new Dictionary<string, Action<string>>();

    private ElvoBexBridgingMgr()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                m_android = new Android.ElvoBexBridging();
                break;
            case RuntimePlatform.IPhonePlayer:
                m_ios = new IOS.ElvoBexBridging();
                break;
            case RuntimePlatform.WebGLPlayer:
                m_webGL = new WebGLDebug.ElvoBexBridging();
                break;
            default:
                m_editor = new UnityDebug.ElvoBexBridging();
                break;
        }
    }

    /// <summary>
    /// The SDK's answer to the call named method. Its callback runs once; an answer with no
    /// callback waiting is dropped.
    /// </summary>
    public void CallbackMessage(string method, string json)
    {
        Action<string> callback;
        if (!m_callbacks.TryGetValue(method, out callback))
        {
            Debug.LogFormat("ElvoBexBridgingMgr: no callback for {0}", method);
            return;
        }
        // Removed before the call, so a callback that issues the same call again keeps its new
        // entry.
        m_callbacks.Remove(method);
        callback(json);
    }

    /// <summary>
    /// Every bridge hands the app settings to the callback before returning.
    /// </summary>
    public void AppInfo(AppInfoCallback callback)
    {
        // Passed straight to the bridge, so nothing waits in m_callbacks.
        m_android?.AppInfo(callback);
        m_ios?.AppInfo(callback);
        m_webGL?.AppInfo(callback);
        m_editor?.AppInfo(callback);
    }

    public void InitSDK(InitSDKCallback callback)
    {
        // Registered before the bridge call, so an answer given during the call already finds it.
        // The lambda adapts the delegate type to Action<string>.
        m_callbacks[TouchMethodConst.initSdk] = json => callback(json);
        string lang = SettingUtil.GetLangStr();
        m_android?.InitSdk(lang);
        m_ios?.InitSdk(lang);
        m_webGL?.InitSdk(lang);
        m_editor?.InitSdk(lang);
    }

    public void Login(LoginCallback callback)
    {
        m_callbacks[TouchMethodConst.Login] = json => callback(json);
        m_android?.Login();
        m_ios?.Login();
        m_webGL?.Login();
        m_editor?.Login();
    }

    /// <summary>
    /// Not sent to the WebGL bridge.
    /// </summary>
    public void SetUserNullAndLogout()
    {
        m_android?.SetUserNullAndLogout();
        m_ios?.SetUserNullAndLogout();
        m_editor?.SetUserNullAndLogout();
    }

    public void LoginFacebook(LoginFacebookCallback callback)
    {
        m_callbacks[TouchMethodConst.LoginFacebook] = json => callback(json);
        m_android?.LoginFacebook();
        m_ios?.LoginFacebook();
        m_webGL?.LoginFacebook();
        m_editor?.LoginFacebook();
    }

    public void LogoutFacebook()
    {
        m_android?.LogoutFacebook();
        m_ios?.LogoutFacebook();
        m_webGL?.LogoutFacebook();
        m_editor?.LogoutFacebook();
    }

    /// <summary>
    /// On iOS no bridge is called, so the stored callback stays until a later call replaces it.
    /// </summary>
    public void LoginGooleGame(LoginGooogleGameCallback callback)
    {
        m_callbacks[TouchMethodConst.LoginGoogleGame] = json => callback(json);
        m_android?.LoginGooleGame();
        m_webGL?.LoginGooleGame();
        m_editor?.LoginGooleGame();
    }

    public void LogoutGoogleGame()
    {
        m_android?.LogoutGoogleGame();
        m_webGL?.LogoutGoogleGame();
        m_editor?.LogoutGoogleGame();
    }

    /// <summary>
    /// Only iOS and the debug bridge act; on Android and WebGL the stored callback stays waiting.
    /// </summary>
    public void LoginGameCenter(LoginGameCenterCallback callback)
    {
        m_callbacks[TouchMethodConst.LoginGameCenter] = json => callback(json);
        m_ios?.LoginGameCenter();
        m_editor?.LoginGameCenter();
    }

    /// <summary>
    /// Only iOS and the debug bridge act.
    /// </summary>
    public void LogoutGameCenter()
    {
        m_ios?.LogoutGameCenter();
        m_editor?.LogoutGameCenter();
    }

    public void FetchUserByNetworkUser(NetworkUser user, FetchUserNetworkUserCallback callback)
    {
        m_callbacks[TouchMethodConst.FetchUserByNetworkUser] = json => callback(json);
        m_android?.FetchUserByNetworkUser(user.network, user.playerId, user.playerName, user.playerAvaterUrl, user.playerToken);
        m_ios?.FetchUserByNetworkUser(user.network, user.playerId, user.playerName, user.playerAvaterUrl, user.playerToken);
        m_webGL?.FetchUserByNetworkUser(user.network, user.playerId, user.playerName, user.playerAvaterUrl, user.playerToken);
        m_editor?.FetchUserByNetworkUser(user.network, user.playerId, user.playerName, user.playerAvaterUrl, user.playerToken);
    }

    public void BindNetworkUser(NetworkUser user, BindNetworkUserCallback callback)
    {
        m_callbacks[TouchMethodConst.BindNetworkUser] = json => callback(json);
        m_android?.BindNetworkUser(user.network, user.playerId, user.playerName, user.playerAvaterUrl, user.playerToken);
        m_ios?.BindNetworkUser(user.network, user.playerId, user.playerName, user.playerAvaterUrl, user.playerToken);
        m_webGL?.BindNetworkUser(user.network, user.playerId, user.playerName, user.playerAvaterUrl, user.playerToken);
        m_editor?.BindNetworkUser(user.network, user.playerId, user.playerName, user.playerAvaterUrl, user.playerToken);
    }

    /// <summary>
    /// WebGL is not called, so there the stored callback stays waiting.
    /// </summary>
    public void UnBindNetworkUser(string network, UnBindNetworkUserCallback callback)
    {
        m_callbacks[TouchMethodConst.UnbindNetworkUser] = json => callback(json);
        m_android?.UnBindNetworkUser(network);
        m_ios?.UnBindNetworkUser(network);
        m_editor?.UnBindNetworkUser(network);
    }

    /// <summary>
    /// The WebGL bridge takes no gamecenterId; the other fields go to every bridge.
    /// </summary>
    public void SetUserAndLogout(TouchUser user)
    {
        m_android?.SetUserAndLogout(user.uid, user.name, user.token, user.accessToken, user.googleId, user.facebookId, user.gamecenterId);
        m_ios?.SetUserAndLogout(user.uid, user.name, user.token, user.accessToken, user.googleId, user.facebookId, user.gamecenterId);
        m_webGL?.SetUserAndLogout(user.uid, user.name, user.token, user.accessToken, user.googleId, user.facebookId);
        m_editor?.SetUserAndLogout(user.uid, user.name, user.token, user.accessToken, user.googleId, user.facebookId, user.gamecenterId);
    }

    /// <summary>
    /// Hands the SDK the game's current language.
    /// </summary>
    public void SetLang()
    {
        string lang = SettingUtil.GetLangStr();
        m_android?.SetLang(lang);
        m_ios?.SetLang(lang);
        m_webGL?.SetLang(lang);
        m_editor?.SetLang(lang);
    }

    public void OpenAppStore(string packageId)
    {
        m_android?.OpenAppStore(packageId);
        m_ios?.OpenAppStore(packageId);
        m_webGL?.OpenAppStore(packageId);
        m_editor?.OpenAppStore(packageId);
    }

    /// <summary>
    /// The game names no share text, link or image: the SDK's own share is opened.
    /// </summary>
    public void ShareMessage()
    {
        m_android?.ShareMessage(string.Empty, string.Empty, string.Empty, string.Empty);
        m_ios?.ShareMessage(string.Empty, string.Empty, string.Empty, string.Empty);
        // The WebGL bridge takes one argument fewer.
        m_webGL?.ShareMessage(string.Empty, string.Empty, string.Empty);
        m_editor?.ShareMessage(string.Empty, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Customer service is told who is asking: the player's uid and name.
    /// </summary>
    public void ContactCs()
    {
        // Needs UserProxy registered with UserInfo set; the uid goes over as decimal text.
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        string uid = userProxy.UserInfo.uid.ToString();
        string name = userProxy.UserInfo.name;
        m_android?.ContactCs(uid, name);
        m_ios?.ContactCs(uid, name);
        m_webGL?.ContactCs(uid, name);
        m_editor?.ContactCs(uid, name);
    }

    /// <summary>
    /// The answer is the number as text.
    /// </summary>
    public void GetOfferCount(GetOfferCountCallback callback)
    {
        // int.Parse throws on text that is not a whole number, after CallbackMessage has already
        // removed the entry.
        m_callbacks[TouchMethodConst.GetOfferCount] = json => callback(int.Parse(json));
        m_android?.GetOfferCount();
        m_ios?.GetOfferCount();
        m_webGL?.GetOfferCount();
        m_editor?.GetOfferCount();
    }

    /// <summary>
    /// The SDK's billing of a product for the server's purchase pid; the answer (SdkPurchaseComplete)
    /// comes only from the SDK.
    /// </summary>
    public void PurchaseBilling(enPurchaseSType type, string productId, string pid, PurchaseBillingCallback callback)
    {
        // One purchase callback at a time: a second billing before the first answer takes its
        // slot.
        m_callbacks[TouchMethodConst.PurchaseBilling] = json => callback(json);
        m_android?.PurchaseBilling(type, productId, pid);
        m_ios?.PurchaseBilling(type, productId, pid);
        m_webGL?.PurchaseBilling(type, productId, pid);
        m_editor?.PurchaseBilling(type, productId, pid);
    }

    /// <summary>
    /// No callback is stored; an answer under this name reaching CallbackMessage is only logged.
    /// </summary>
    public void GetBatteryLevel()
    {
        m_android?.GetBatteryLevel();
        m_ios?.GetBatteryLevel();
        m_webGL?.GetBatteryLevel();
        m_editor?.GetBatteryLevel();
    }

    public void GetNetworkSignal()
    {
        m_android?.GetNetworkSignal();
        m_ios?.GetNetworkSignal();
        m_webGL?.GetNetworkSignal();
        m_editor?.GetNetworkSignal();
    }

    /// <summary>
    /// iOS only; elsewhere this does nothing.
    /// </summary>
    public void ClearBadgeNumbe()
    {
        m_ios?.ClearBadgeNumbe();
    }

    /// <summary>
    /// id is the handle RemoveNotification takes.
    /// </summary>
    public void AddNotification(string id, string icon, string title, string message, int delay, int repeatInterval)
    {
        m_android?.AddNotification(id, icon, title, message, delay, repeatInterval);
        m_ios?.AddNotification(id, icon, title, message, delay, repeatInterval);
        m_webGL?.AddNotification(id, icon, title, message, delay, repeatInterval);
        m_editor?.AddNotification(id, icon, title, message, delay, repeatInterval);
    }

    public void RemoveNotification(string id)
    {
        m_android?.RemoveNotification(id);
        m_ios?.RemoveNotification(id);
        m_webGL?.RemoveNotification(id);
        m_editor?.RemoveNotification(id);
    }
}
