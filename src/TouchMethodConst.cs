/*
 * Holds the native method-name strings that both platform bridges send: as the Java static method
 * name on Android, or as the leading funcName argument on iOS. Each value must match the native
 * name exactly, including case, because no mapping happens in between.
 */
using UnityEngine;

//函数名称的变量名
public class TouchMethodConst
{
    /// <summary>
    /// Read directly by the Android bridge's CallStatic; the iOS AppInfo call passes no name.
    /// </summary>
    public const string AppInfo = "appInfo";
    //SDK 初始化
    public const string initSdk = "initSdk";
    
    //登录验证
    public const string Login = "login";
    public const string Logout = "logout";
    public const string SetUserNullAndLogout = "setUserNullAndLogout";
    
    public const string LoginFacebook = "loginFacebook";
    public const string LogoutFacebook = "logoutFacebook";

    /// <summary>
    /// This pair is used only by the Android bridge; the iOS bridge uses the Game Center pair
    /// below.
    /// </summary>
    public const string LoginGoogleGame = "loginGoogleGame";
    public const string LogoutGoogleGame = "logoutGoogleGame";

    public const string LoginGameCenter = "loginGameCenter";
    public const string LogoutGameCenter = "logoutGameCenter";

    /// <summary>
    /// Shared by both bridges for the fetch call and the set-user-then-logout call.
    /// </summary>
    public const string FetchUserByNetworkUser = "fetchUserByNetworkUser";
    public const string SetUserAndLogout = "setUserAndLogout";

    public const string BindNetworkUser = "bindNetworkUser";
    public const string UnbindNetworkUser = "unbindNetworkUser";
    
    //内购调起
    public const string PurchaseBilling = "purchaseBilling";
	/// <summary>
	/// Used by both bridges' GetItemsDetailBilling, after the channel string is logged.
	/// </summary>
	public const string GetItemsDetailBilling = "getItemsDetailBilling";

    public const string SetLang = "setLang";

	public const string OpenAppStore = "openAppStore";

    //分享消息
    public const string ShareMessage = "shareMessage";

    //拉取攻略墙
    public const string ShowOfferWall = "showOfferWall";
    
    //客服CS
    public const string ContactCs = "contactCs";

	//攻略墙条数
	public const string GetOfferCount = "getOfferCount";

	//设置页面获取电量与信号强度
	public const string GetBatteryLevel = "getBatteryLevel";
	/// <summary>
	/// Like GetBatteryLevel, this names a void call; any reading does not come back through the
	/// bridge method.
	/// </summary>
	public const string GetNetworkSignal = "getNetworkSignal";

	//返回按键
	public const string KeyDownBack = "keyDownBack";

    //定时推送
    public const string AddNotificationTask = "addNotificationTask";
    /// <summary>
    /// Unlike the other constants, this identifier starts lowercase; its value matches the literal
    /// in both RemoveNotification wrappers.
    /// </summary>
    public const string removeNotificationTask = "removeNotificationTask";
}
