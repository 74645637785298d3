/*
 * Reports auto-renew as on for a VIP user, or for a non-VIP user whose stored tip time gives a
 * zero calendar-day value against the server time.
 */
using System;
using UnityEngine;
using time = System.DateTime;

/// <summary>
/// Vip代理类
/// </summary>
public class VipProxy : Proxy, IProxy
{
    public static string NAME = "VipProxy";
    public VipProxy() : base(NAME) { }
    
    ~VipProxy() { }

    /// <summary>
    /// 当前是否开启自动续费
    /// </summary>
    public bool isOn()
    {
        UserProxy u_proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        bool isOn = false;
        if (u_proxy.UserInfo.vip)
        {
            isOn = true;

        }else
        {
            int lastVipUnautoTipsTime = SettingUtil.GetLastVipUnautoTipsTime();
            // A stored value of zero leaves the result off.
            if(lastVipUnautoTipsTime == 0)
            {
                isOn = false;
            }else
            {
                int day_value = TimeHelper.GetCalendarDay(TJTimeMgr.Instance.GetServerTime(), lastVipUnautoTipsTime);
                // On only when GetCalendarDay returns 0 for the server time and the stored time.
                isOn = (day_value == 0 ? true : false);
            }
        }
        return isOn;
    }
}
