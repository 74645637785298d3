/*
 * Answers bridge calls inside the Unity process by building fixed JSON and passing it to
 * ElvoBexBridgingMgr.CallbackMessage under a message name such as "login" or "loginGoogleGame".
 * Methods with empty bodies send no message back.
 */
using ElvoBex;

namespace UnityDebug
{
    public class ElvoBexBridging
     {
        public ElvoBexBridging()
        {

        }

        public void AppInfo(AppInfoCallback callback)
        {
            // evn picks the server URL: "dev" here replaces the default appUrl, and a value
            // outside the four names keeps the default.
            string evn = "dev";
            AppInfo pAppInfo = new AppInfo();
            pAppInfo.appUrl = "https://apps.example/";
            pAppInfo.debug = false;
            pAppInfo.update = AppConst.UpdateMode;
            pAppInfo.payStore = "google_play";
            pAppInfo.frameRate = 30;
            pAppInfo.secret = "YOUR_APP_SECRET";
            pAppInfo.gameKey = "YOUR_GAME_KEY";
            pAppInfo.appName = "big2tycoonhk";
            pAppInfo.loginType = "touch";
            pAppInfo.packageName = AppConst.PackageName;
            if (evn == "jq")
            {
                pAppInfo.appUrl = "http://192.168.1.151/";
            }
            else if (evn == "test")
            {
                pAppInfo.appUrl = "http://203.0.113.10/";
            }
            else if (evn == "dev")
            {
                pAppInfo.appUrl = "https://dev.example/";
            }
            else if (evn == "apps")
            {
                pAppInfo.appUrl = "https://apps.example/";
            }
            // The callback receives the settings as JSON instead of an AppInfo object.
            string pJson = JsonUtil.SerializeObject(pAppInfo);
            callback(pJson);
         }

        public void InitSdk(string lang)
        {
            // Reports "initSdk" with an empty payload; lang is ignored.
            ElvoBexBridgingMgr.Instance.CallbackMessage("initSdk", string.Empty);
        }

        public void Login()
        {
            SdkLoginInfo loginInfo = new SdkLoginInfo();
            // All the login fields are copied from TestUser.GetUser(), which is called once for
            // each field.
            loginInfo.touchUser = TestUser.GetUser().touchUser;
            loginInfo.deviceId = TestUser.GetUser().deviceId;
            loginInfo.versionCode = TestUser.GetUser().versionCode;
            loginInfo.versionName = TestUser.GetUser().versionName;

            string json = JsonUtil.SerializeObject(loginInfo);

            ElvoBexBridgingMgr.Instance.CallbackMessage("login", json);
        }

        public void Logout()
        {

        }

        public void SetUserNullAndLogout()
        {
            return;
        }

        public void LoginFacebook()
        {

        }

        public void LogoutFacebook()
        {

        }

        public void LoginGooleGame()
        {
            // test data
            string msgFunc = "loginGoogleGame";
            // This JSON carries the network, playerId, playerName, playerAvaterUrl and playerToken
            // keys, and it is sent as the result of a Google login.
            string loginGoogleJson = @"{""network"":""google"",""playerId"":""g00000000000000000000"",""playerName"":""测测测测试"",""playerAvaterUrl"":""http:\/\/lh3.googleusercontent.com\/example-avatar=s96-ns"",""playerToken"":""PLAYER_TOKEN_PLACEHOLDER""}";
            UnityEngine.Debug.Log("google登录测试数据" + loginGoogleJson);
            ElvoBexBridgingMgr.Instance.CallbackMessage(msgFunc, loginGoogleJson);
        }

        public void LogoutGoogleGame()
        {

        }

        public void FetchUserByNetworkUser(string network, string playerId, string playerName, string avaterUrl, string playerToken)
        {
            // All five parameters are ignored. The reply always has flag true and a non-null
            // touchUser whose googleId is set, so a reader that follows LoginPlatformCallBack's
            // rules takes its already-bound branch.
            string msgFunc = "fetchUserByNetworkUser";
            // 登录成功
                string loginSucceed = @"{""flag"":true,""touchUser"":{""uid"":""100000"",""name"":""测测测测试"",""token"":""USER_TOKEN_PLACEHOLDER"",""accessToken"":"""",""googleId"":""g00000000000000000000"",""facebookId"":""""}}";

            UnityEngine.Debug.Log("google验证测试数据" + loginSucceed);
            ElvoBexBridgingMgr.Instance.CallbackMessage(msgFunc, loginSucceed);
        }

        public void SetUserAndLogout(string uid, string name, string token, string accessToken, string googleId, string facebookId, string gamecenterId)
        {

        }

        public void BindNetworkUser(string network, string playerId, string playerName, string playerAvaterUrl, string playerToken)
        {

        }

        public void UnBindNetworkUser(string network)
        {
            // Only a green tip naming the network is shown; no message is returned through
            // CallbackMessage.
            TipsNoticeView.Instance.ShowTipsGreen("登出账号！" + network);
        }

        public void PurchaseBilling(enPurchaseSType type, string productId, string pid)
        {

        }

        public void GetItemsDetailBilling(string channels)
        {

        }

        public void SetLang(string lang)
        {

        }

        public void OpenAppStore(string packageId)
        {

        }

        public void ShareMessage(string title, string msg, string url, string imagePath)
        {

        }

        public void ShowOfferWall()
        {

        }

        public void ContactCs(string uid, string name)
        {

        }

        public void GetOfferCount()
        {

        }

        public void GetBatteryLevel()
        {

        }

        public void GetNetworkSignal()
        {

        }

        public void AddNotification(string id, string icon, string title, string message, int delay, int repeatInterval)
        {

        }

        public void RemoveNotification(string id)
        {

        }

        public void LoginGameCenter()
        {
            
        }

        public void LogoutGameCenter()
        {
           
        }
    }
}
