/*
 * Forwards each call to static methods of a Java class via Unity's AndroidJavaClass. The Java
 * method names come from TouchMethodConst, except the two notification calls, which pass literal
 * strings. The constructor creates the class handle, and every method uses that one handle.
 * Arguments are sent positionally, so their order must match the Java method's parameter list.
 * Only AppInfo reads a value back from Java; every other call returns nothing to C#.
 */
using UnityEngine;

namespace Android 
{
    //android平台提供的第三方功能库与jar类库中的方法进行绑定
    //平台相关的函数封装
    //如果是Android平台，则在构造函数中初始化AndroidJavaClass对象   
    public class ElvoBexBridging
    {
        // 绑定 Intent service的类名称
        private const string SDK_JAVA_CLASS = "com.galrovex.sdk.ElvoBexBridging";
        /// <summary>
        /// Handle to the Java bridge class, set once in the constructor and shared by every method
        /// below.
        /// </summary>
        private AndroidJavaClass m_bridging;

        public ElvoBexBridging()
        {
            // Resolves the Java class by its fully qualified name when the wrapper is constructed,
            // before any bridge call can be made.
            m_bridging = new AndroidJavaClass(SDK_JAVA_CLASS);
        }

        /*********************  SDK 启动部分  ********************/
		public void AppInfo(AppInfoCallback callback)
		{
            // Reads a string straight from Java and hands it to the callback synchronously, before
            // AppInfo returns; a null result reaches the callback through the else branch
            // unchanged.
            string s = m_bridging.CallStatic<string>(TouchMethodConst.AppInfo);
            if (s == string.Empty)
                callback(string.Empty);
            else
                callback(s);
		}

        public void InitSdk(string lang)
        {
            // The language string is passed through as given; no format is checked on the C# side.
            m_bridging.CallStatic(TouchMethodConst.initSdk, lang);
        }

        /*********************  SDK 启动部分  ********************/
        public void Login()
        {
            // Fire-and-forget: the call returns void, so any login result is not returned from
            // this method.
            m_bridging.CallStatic(TouchMethodConst.Login);
        }

        public void Logout()
        {
            m_bridging.CallStatic(TouchMethodConst.Logout);
        }

        public void SetUserNullAndLogout()
        {
            m_bridging.CallStatic(TouchMethodConst.SetUserNullAndLogout);
        }

        public void LoginFacebook()
        {
            m_bridging.CallStatic(TouchMethodConst.LoginFacebook);
		}

        public void LogoutFacebook()
        {
            m_bridging.CallStatic(TouchMethodConst.LogoutFacebook);
		}

        public void LoginGooleGame()
		{
            m_bridging.CallStatic(TouchMethodConst.LoginGoogleGame);
		}

        public void LogoutGoogleGame()
		{
            m_bridging.CallStatic(TouchMethodConst.LogoutGoogleGame);
		}

        public void FetchUserByNetworkUser(string network, string playerId, string playerName, string avaterUrl, string playerToken)
        {
            // Five strings are sent in this exact order, and it must match the Java method's
            // parameters, since Java methods are resolved by name and argument types.
            m_bridging.CallStatic(TouchMethodConst.FetchUserByNetworkUser, network, playerId, playerName, avaterUrl, playerToken);
        }

        public void SetUserAndLogout(string uid, string name, string token, string accessToken, string googleId, string facebookId, string gamecenterId)
        {
            m_bridging.CallStatic(TouchMethodConst.SetUserAndLogout, uid, name, token, accessToken, googleId, facebookId, gamecenterId);
        }

        public void BindNetworkUser(string network, string playerId, string playerName, string playerAvaterUrl, string playerToken)
        {
			m_bridging.CallStatic(TouchMethodConst.BindNetworkUser, network, playerId, playerName, playerAvaterUrl, playerToken);
		}

        public void UnBindNetworkUser(string network)
		{
			m_bridging.CallStatic(TouchMethodConst.UnbindNetworkUser, network);
		}	

        public void PurchaseBilling(enPurchaseSType type, string productId, string pid)
        {
            // Only productId and pid are placed in the argument list, in that order.
            m_bridging.CallStatic(TouchMethodConst.PurchaseBilling, productId, pid);
        }

		public void GetItemsDetailBilling(string channels)
		{
			// Logs the channel string before the call, so it appears even if the Java call then
			// fails.
			Debug.LogFormat("GetItemsDetailBilling : {0}", channels);
            m_bridging.CallStatic(TouchMethodConst.GetItemsDetailBilling, channels);
		}

        public void SetLang(string lang)
        {
            m_bridging.CallStatic(TouchMethodConst.SetLang, lang);
        }

        public void OpenAppStore(string packageId)
        {
            m_bridging.CallStatic(TouchMethodConst.OpenAppStore, packageId);
        }

        public void ShareMessage(string title, string msg, string linkUrl, string imagePath)
        {
            m_bridging.CallStatic(TouchMethodConst.ShareMessage, title, msg, linkUrl, imagePath);
        }

        public void ShowOfferWall()
        {
            m_bridging.CallStatic(TouchMethodConst.ShowOfferWall);
        }

        public void ContactCs(string uid, string name)
        {
            m_bridging.CallStatic(TouchMethodConst.ContactCs, uid, name);
        }

        public void GetOfferCount()
        {
            m_bridging.CallStatic(TouchMethodConst.GetOfferCount);
        }

        public void GetBatteryLevel()
        {
            // Like GetNetworkSignal, this is a void call, and no level value comes back through
            // this method.
            m_bridging.CallStatic(TouchMethodConst.GetBatteryLevel);
        }

        public void GetNetworkSignal()
        {
            m_bridging.CallStatic(TouchMethodConst.GetNetworkSignal);
        }

        public void AddNotification(string id, string icon, string title, string message, int delay, int repeatInterval)
        {
            // The literal method name equals TouchMethodConst.AddNotificationTask; delay and
            // repeatInterval cross to Java as ints, with units not defined here.
            m_bridging.CallStatic("addNotificationTask", id, icon, title, message, delay, repeatInterval);
        }

        public void RemoveNotification(string id)
        {
            // The literal name equals TouchMethodConst.removeNotificationTask, and only the id
            // string is passed.
            m_bridging.CallStatic("removeNotificationTask", id);
        }        
    }
} // namespace Android
