/*
 * Static helpers that look up SignInProxy and UserProxy through the facade to read sign-in and VIP
 * state.
 */
using UnityEngine;

public class SignInUtil
{

    public static bool HasSignInProxy()
    {
        var proxy = AppFacade.Instance.RetrieveProxy(SignInProxy.NAME) as SignInProxy;
        if (proxy == null || proxy.Info == null)
        {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Assumes the proxy and its Info exist; call HasSignInProxy first, since a missing proxy or
    /// Info throws here.
    /// </summary>
    public static bool SignIn()
    {
        SignInProxy proxy = AppFacade.Instance.RetrieveProxy(SignInProxy.NAME) as SignInProxy;
        return proxy.Info.signed;
    }
    public static int MAX_DAY = 10000;
        /// <summary>
        /// 是不是VIP
        /// 0 普通 1 VIP
        /// </summary>
    public static int GetVipLeve()
    {
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (userProxy != null)
        {
            return  userProxy.UserInfo.vip ? 1 : 0;
        }
        return 0;
    }

}
