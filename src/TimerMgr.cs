using UnityEngine;

/// <summary>
/// Times the login: LoadingProxy marks its start and its end in server seconds.
/// </summary>
public class TimerMgr
{
    private int m_loginStartTime;
    private bool m_isLogin;

    public void SetLoginState(int serverTime, bool isLogin)
    {
        if (isLogin)
        {
            m_loginStartTime = serverTime;
        }
        else if (m_isLogin)
        {
            Debug.LogFormat("login took {0} s", serverTime - m_loginStartTime);
        }
        m_isLogin = isLogin;
    }
}
