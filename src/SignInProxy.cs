/*
 * Calls the signInInfo and signInSignIn network messages and keeps the latest sign-in state in
 * Info. Successful sign-ins refresh the user's important info through UserProxy, and results reach
 * views only as notifications carrying the response data.
 */
using UnityEngine;
using System.Timers;
using System.Collections.Generic;

public class SignInProxy : Proxy, IProxy
{
    public static string NAME = "SignInProxy";

    public SignInInfoResult Info
    {
        get;
        set;
    }


    public SignInProxy() : base(NAME)
    {
        m_dayComplete = new Dictionary<string, SignInCfgVo>();
    }

    /// <summary>
    /// Replaces Info without sending any notification.
    /// </summary>
    public void OnRecv(SignInInfoResult res)
    {
        Info = res;
    }

    public void SendSignInInfo()
    {
        SignInInfoReq req = new SignInInfoReq();
        NetHelper.Instance.Send<SignInInfoRes>("signInInfo", req, delegate (SignInInfoRes res)
        {

            Info = res.result;
            AppFacade.Instance.SendNotification("VIEW_SNED_SEVEN_SIGN_IN_INFO_RES", Info);

        });
    }
    private static SocketCallBackOne<SignInSignInRes> ago;
    public void SendMonthSignIn()
    {
        // Sends no request body. On success the steps run in order: user info refresh, a new
        // signInInfo request whose reply later replaces Info, then the month result and hall tips
        // notifications.
        NetHelper.Instance.Send<SignInSignInRes>("signInSignIn", null, delegate (SignInSignInRes res)
        {
            UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            proxy.SendMeImportantInfo();

            SendSignInInfo();

            AppFacade.Instance.SendNotification("VIEW_SEND_MONTH_SIGN_RES", res.result);

            AppFacade.Instance.SendNotification("VIEW_HALL_BOON_TIPS_NUM");

        });
    }
    public void SendSignInSignIn(SignInCfgVo vo)
    {
        SignInSignInReq req = new SignInSignInReq();
        req.day = vo.day;
        // Signs in for vo's configured day; on success only user info is refreshed, and Info is
        // left unchanged.
        NetHelper.Instance.Send<SignInSignInRes>("signInSignIn", req, delegate (SignInSignInRes res)
        {
            UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            proxy.SendMeImportantInfo();

            AppFacade.Instance.SendNotification("VIEW_SEND_SEVEN_SIGN_IN_SIGN_IN_RES", res.result);

        }, true);
    }
    public Dictionary<string, SignInCfgVo> m_dayComplete
    {
        get;
        set;
    }
}
