/*
 * Local implementation of the ElvoBexBridging calls in the WebGLDebug namespace. AppInfo fills an
 * AppInfo with fixed debug settings, serializes it to JSON and passes the string to the callback.
 * InitSdk and Login answer through ElvoBexBridgingMgr.Instance.CallbackMessage, and Login sends
 * the test user's details. Every other method has an empty body.
 */
using UnityEngine;

namespace WebGLDebug
{
	public class ElvoBexBridging
	{
		public ElvoBexBridging() {}

		public void AppInfo(AppInfoCallback callback)
		{
			// debugLandAt picks which appUrl override below applies; with "dev" the first branch
			// sets it.
			string debugLandAt         = "dev";
			AppInfo info               = new AppInfo();
			info.appUrl                = "https://dev.studio.example/";
			info.debug                 = true;
			info.update                = AppConst.UpdateMode;
			info.payStore              = "google_play";
			info.frameRate             = 40;
			info.secret                = "YOUR_APP_SECRET";
			info.gameKey               = "YOUR_GAME_KEY";
			info.appName               = "YOUR_APP_NAME";
			info.loginType             = "touch";
			info.packageName           = AppConst.PackageName;
			if (debugLandAt == "dev") {
				info.appUrl = "192.168.1.199/";
			}else if (debugLandAt == "test") {
				info.appUrl = "203.0.113.10/";
			}else if (debugLandAt == "dev") {
				info.appUrl = "https://dev.studio.example/";
			}
			// The callback receives the JSON text rather than the object.
			string str                 = JsonUtil.SerializeObject(info);
			callback(str);
		}

		public void InitSdk(string lang)
		{
			// lang is not used; the manager gets an "initSdk" message with an empty payload right
			// away.
			ElvoBexBridgingMgr.Instance.CallbackMessage("initSdk",string.Empty);
		}

		public void Login()
		{
			SdkLoginInfo info    = new SdkLoginInfo();
			// The login data comes from TestUser, fetched again for each field, and is sent as
			// JSON under the "login" message.
			info.touchUser       = TestUser.GetUser().touchUser;
			info.deviceId        = TestUser.GetUser().deviceId;
			info.versionCode     = TestUser.GetUser().versionCode;
			info.versionName     = TestUser.GetUser().versionName;
			string str           = JsonUtil.SerializeObject(info);
			ElvoBexBridgingMgr.Instance.CallbackMessage("login",str);
		}

		public void Logout(){}

		public void LoginFacebook(){}

		public void LogoutFacebook(){}

		public void LoginGooleGame(){}

		public void LogoutGoogleGame(){}

		public void FetchUserByNetworkUser(string network,
			string playerId, string playerName, string avaterUrl, string playerToken){}

		public void SetUserAndLogout(string uid,
			string name, string token, string accessToken, string googleId, string facebookId){}

		public void BindNetworkUser(string network,
			string playerId,string playerName, string playerAvaterUrl,string playerToken){}

		public void PurchaseBilling(enPurchaseSType type, string productId , string pid){}

		public void GetItemsDetailBilling(string channels){}

		public void SetLang(string lang){}

		public void OpenAppStore(string packageId){}

		public void ShareMessage(string title, string msg, string url){}

		public void ShowOfferWall(){}

		public void ContactCs(string uid,string name){}

		public void GetOfferCount(){}

		public void GetBatteryLevel(){}

		public void GetNetworkSignal(){}

		public void AddNotification(string id, string icon, string title,
			string message, int delay, int repeatInterval){}

		public void RemoveNotification(string id){}
	}
}
