/*
 * Gives iOS the same call surface as the Android bridge, but binds to C functions linked into the
 * app binary through DllImport("__Internal"). Most wrappers pass the matching TouchMethodConst
 * name as a leading funcName argument, followed by the caller's arguments. The instance holds no
 * state, so methods can be called on any instance in any order. Game Center login replaces the
 * Android Google Game pair. ClearBadgeNumbe and GetIPv6 exist only on this side, and GetIPv6 works
 * entirely in C#.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace IOS
{
    //IOS平台提供的第三方功能库与原生库中的方法进行绑定
    //平台相关的函数封装 
    public class ElvoBexBridging
    {
        /***以下为IOS需要调用的底层代码**/

        [DllImport("__Internal")]
        private static extern string IOSBridge_AppInfo();

        /// <summary>
        /// With "__Internal", each extern symbol must exist in the statically linked app binary
        /// with exactly this name; a missing one fails only when first called, with
        /// EntryPointNotFoundException.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void IOSBridge_InitSdk(string funcName, string lang);

        /// <summary>
        /// Every function taking funcName expects the TouchMethodConst name first; the wrappers
        /// below always supply it in that slot.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void IOSBridge_Login(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_Logout(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_SetUserNullAndLogout(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_LoginFacebook(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_LogoutFacebook(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_LoginGameCenter(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_LogoutGameCenter(string funcName);

        /// <summary>
        /// Parameters are matched by position only, so the native declaration must list these six
        /// strings in the same order.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void IOSBridge_FetchUserByNetworkUser(string funcName, string network, string playerId, string playerName, string avaterUrl, string playerToken);

        /// <summary>
        /// Eight positional strings: funcName, then the user fields in the order SetUserAndLogout
        /// passes them.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void IOSBridge_SetUserAndLogout(string funcName, string uid, string name, string token, string accessToken, string googleId, string facebookId, string gamecenterId);

        [DllImport("__Internal")]
        private static extern void IOSBridge_BindNetworkUser(string funcName, string network, string playerId, string playerName, string playerAvaterUrl, string playerToken);

        [DllImport("__Internal")]
        private static extern void IOSBridge_UnBindNetworkUser(string funcName, string network);

        [DllImport("__Internal")]
        private static extern void IOSBridge_PurchaseBilling(string funcName, string productId, string pid);

        [DllImport("__Internal")]
        private static extern void IOSBridge_GetItemsDetailBilling(string funcName, string channels);

        [DllImport("__Internal")]
        private static extern void IOSBridge_SetLang(string funcName, string lang);

        [DllImport("__Internal")]
        private static extern void IOSBridge_OpenAppStore(string funcName, string packageId);

        [DllImport("__Internal")]
        private static extern void IOSBridge_ShareMessage(string funcName, string title, string msg, string linkUrl, string imagePath);

        [DllImport("__Internal")]
        private static extern void IOSBridge_ShowOfferWall(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_ContactCs(string funcName, string uid, string name);

        [DllImport("__Internal")]
        private static extern void IOSBridge_GetOfferCount(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_GetBatteryLevel(string funcName);

        [DllImport("__Internal")]
        private static extern void IOSBridge_GetNetworkSignal(string funcName);

        /// <summary>
        /// Declared with no funcName and no arguments; the symbol name must match the native side
        /// letter for letter.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void IOSBridge_ClearBadgeNumbe();

        [DllImport("__Internal")]
        private static extern void IOSBridge_RemoveNotification(string funcName, string id);

        /// <summary>
        /// The two ints follow the five strings in this order.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void IOSBridge_AddNotification(string funcName, string id, string icon, string title, string message, int delay, int repeatInterval);

        [DllImport("__Internal")]
        private static extern string IOSBridge_GetIPv6(string mHost, string mPort);


        /*********************Unity相关的接口实现************************/

		public ElvoBexBridging()
		{
		}

		/// <summary>
		/// Synchronous native call; the returned string is passed to the callback before AppInfo
		/// returns, and a null result goes through the else branch unchanged.
		/// </summary>
		public void AppInfo(AppInfoCallback callback)
		{
            string s = IOSBridge_AppInfo();
            if (s == string.Empty)
                callback(string.Empty);
            else
                callback(s);
		}

        public void InitSdk(string lang)
        {
            // Passes the initSdk name as funcName, followed by the language string.
            IOSBridge_InitSdk(TouchMethodConst.initSdk, lang);
        }

        /*********************  SDK 启动部分  ********************/
        public void Login()
        {
            // Void native call: any login outcome is not returned here.
            IOSBridge_Login(TouchMethodConst.Login);
        }

        public void Logout()
        {
            IOSBridge_Logout(TouchMethodConst.Logout);
        }

        public void SetUserNullAndLogout()
        {
            // Takes only the method name, with no user data.
            IOSBridge_SetUserNullAndLogout(TouchMethodConst.SetUserNullAndLogout);
        }

        public void LoginFacebook()
        {
            IOSBridge_LoginFacebook(TouchMethodConst.LoginFacebook);
		}

        public void LogoutFacebook()
        {
            IOSBridge_LogoutFacebook(TouchMethodConst.LogoutFacebook);
		}

        /// <summary>
        /// iOS counterpart of the Android LoginGooleGame; callers that choose by platform must use
        /// the matching method name.
        /// </summary>
        public void LoginGameCenter()
		{
            IOSBridge_LoginGameCenter(TouchMethodConst.LoginGameCenter);
		}

        public void LogoutGameCenter()
		{
            IOSBridge_LogoutGameCenter(TouchMethodConst.LogoutGameCenter);
		}

        public void FetchUserByNetworkUser(string network, string playerId, string playerName, string avaterUrl, string playerToken)
        {
            // funcName leads, then the five network-user strings in caller order.
            IOSBridge_FetchUserByNetworkUser(TouchMethodConst.FetchUserByNetworkUser, network, playerId, playerName, avaterUrl, playerToken);
        }

        public void SetUserAndLogout(string uid, string name, string token, string accessToken, string googleId, string facebookId, string gamecenterId)
        {
			// Seven user fields follow funcName in the same order as the extern declaration.
			IOSBridge_SetUserAndLogout(TouchMethodConst.SetUserAndLogout, uid, name, token, accessToken, googleId, facebookId, gamecenterId);
        }

        public void BindNetworkUser(string network, string playerId, string playerName, string playerAvaterUrl, string playerToken)
        {
            // Same argument shape as FetchUserByNetworkUser, using the BindNetworkUser name.
            IOSBridge_BindNetworkUser(TouchMethodConst.BindNetworkUser, network, playerId, playerName, playerAvaterUrl, playerToken);
		}

        public void UnBindNetworkUser(string network)
		{
            // Only the network identifier is sent alongside the method name.
            IOSBridge_UnBindNetworkUser(TouchMethodConst.UnbindNetworkUser, network);
		}

        public void PurchaseBilling(enPurchaseSType type, string productId, string pid)
		{
            // productId and pid follow the PurchaseBilling name as the native arguments.
            IOSBridge_PurchaseBilling(TouchMethodConst.PurchaseBilling, productId, pid);
		}

		public void GetItemsDetailBilling(string channels)
		{
            Debug.LogFormat("GetItemsDetailBilling : {0}", channels);
            // Logs first, then forwards the channel string under the GetItemsDetailBilling name.
            IOSBridge_GetItemsDetailBilling(TouchMethodConst.GetItemsDetailBilling, channels);
		}

		public void SetLang(string lang)
		{
            IOSBridge_SetLang(TouchMethodConst.SetLang, lang);
		}

		public void OpenAppStore(string packageId)
		{
            IOSBridge_OpenAppStore(TouchMethodConst.OpenAppStore, packageId);
		}

		public void ShareMessage(string title, string msg, string linkUrl, string imagePath)
		{            
            // All four strings are passed as given; no path or link checks happen here.
            IOSBridge_ShareMessage(TouchMethodConst.ShareMessage, title, msg, linkUrl, imagePath);
		}

		public void ShowOfferWall()
		{
            IOSBridge_ShowOfferWall(TouchMethodConst.ShowOfferWall);
		}

		public void ContactCs(string uid, string name)
		{
            IOSBridge_ContactCs(TouchMethodConst.ContactCs, uid, name);
		}

		public void GetOfferCount()
		{
            // A void call, so no count value comes back through this method.
            IOSBridge_GetOfferCount(TouchMethodConst.GetOfferCount);
		}

		public void GetBatteryLevel()
		{
            // A void call, so no battery value comes back through this method.
            IOSBridge_GetBatteryLevel(TouchMethodConst.GetBatteryLevel);
		}

		public void GetNetworkSignal()
		{
            IOSBridge_GetNetworkSignal(TouchMethodConst.GetNetworkSignal);
		}

        public void ClearBadgeNumbe()
        {
            // The only wrapper that sends neither funcName nor arguments.
            IOSBridge_ClearBadgeNumbe();
        }

        public void AddNotification(string id, string icon, string title, string message, int delay, int repeatInterval)
        {            
            // The literal equals TouchMethodConst.AddNotificationTask and fills the funcName slot.
            IOSBridge_AddNotification("addNotificationTask", id, icon, title, message, delay, repeatInterval);
        }

        public void RemoveNotification(string id)
        {            
            // The literal equals TouchMethodConst.removeNotificationTask and fills the funcName
            // slot.
            IOSBridge_RemoveNotification("removeNotificationTask", id);
        }
		
        /// <summary>
        /// Computed in C# with no native call: the host is concatenated with "&amp;&amp;ipv4", so
        /// "srv" becomes "srv&amp;&amp;ipv4".
        /// </summary>
        public string GetIPv6(string mHost, string mPort)
        {
            return mHost + "&&ipv4";
        }
    }
}
