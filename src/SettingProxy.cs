/*
 * Sends settings requests to the server through NetHelper and applies the responses in callbacks.
 * Redeeming a code refreshes the user's info, shows a localized reward tip and asks the hall to
 * update. The push toggle stores the flag the server returns on the user info. Creating the proxy
 * turns off GameCacheData.IsOpenAutoPlay.
 */
using UnityEngine;

public class SettingProxy : Proxy, IProxy
{
    public static string NAME = "SettingProxy";
    public SettingProxy()
        : base(NAME)
    {
        // Each construction resets the auto-play flag to false.
        GameCacheData.IsOpenAutoPlay = false;
    }

    #region Requet Message
    public void SendCDKeyReward(string cdkey)
    {
        CDKeyRewardReq req = new CDKeyRewardReq();
        req.code = cdkey;
        // Runs only when the "codeRedeem" response arrives; the user info refresh is requested
        // before the tip and the hall notifications.
        NetHelper.Instance.Send<CDKeyRewardRes>("codeRedeem", req, (CDKeyRewardRes res) =>
        {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
            string tips = I18nCfg.GetI18nWithLang("txt_reward_obtain_tips");
            // Fills the localized template's placeholder with the reward text built from
            // res.result.
            tips = string.Format(tips, ItemUtil.GetRewardTips(res.result));
            TipsNoticeView.Instance.ShowTipsGreen(tips);
            SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            SendNotification("VIEW_HALL_BOON_TIPS_NUM");
        });
    }

    public void SendPush(bool push)
    {
        UserPushReq req = new UserPushReq();
        req.enableNotification = push;
        NetHelper.Instance.Send<UserPushRes>("userUpdateEnableNotification", req, (UserPushRes res) =>
        {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // Stores the server's result, not the value that was requested.
            userProxy.UserInfo.enableNotification = res.result;
        });
    }
    #endregion
}
