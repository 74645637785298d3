/*
 * Builds a hard-coded SdkLoginInfo whose access token is chosen by the machine's device name.
 * GetUser fills the token list, sets user, device and version fields, and passes the version name
 * to SettingUtil before returning.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestUser
{
    public static List<string> m_accessTokens = new List<string>();
    /// <summary>
    /// Appends six tokens on every call, so repeated GetUser calls grow the list; the first six
    /// entries keep their positions, so the indexes used below stay valid.
    /// </summary>
    public static void InitAccessTokens()
    {
        m_accessTokens.Add("ACCESS_TOKEN_PLACEHOLDER_1");
        m_accessTokens.Add("ACCESS_TOKEN_PLACEHOLDER_2");
        m_accessTokens.Add("ACCESS_TOKEN_PLACEHOLDER_3");
        m_accessTokens.Add("ACCESS_TOKEN_PLACEHOLDER_4");
        m_accessTokens.Add("ACCESS_TOKEN_PLACEHOLDER_5");
        m_accessTokens.Add("ACCESS_TOKEN_PLACEHOLDER_6");//dev2
    }

    public static SdkLoginInfo GetUser()
    {
        InitAccessTokens();

        SdkLoginInfo loginInfo = new SdkLoginInfo();
        TouchUser sdkUser = new TouchUser();
        sdkUser.uid = "382052";
        sdkUser.name = "Player";
        sdkUser.token = "TOKEN_PLACEHOLDER";

        // Unmatched device names fall to the else branch and get the sixth token, index 5.
        if (SystemInfo.deviceName == "dev-pc-1.example")
        {
            sdkUser.accessToken = m_accessTokens[0];
        }
        else if (SystemInfo.deviceName == "dev-pc-2.example")
        {
            sdkUser.accessToken = m_accessTokens[1];
        }
        else if (SystemInfo.deviceName == "dev-pc-3.example")
        {
            sdkUser.accessToken = m_accessTokens[2];
        }
        else
        {
            sdkUser.accessToken = m_accessTokens[5];//dev2
        }

        // Binding fields are set to empty strings rather than left null.
        sdkUser.avaterUrl = string.Empty;
        sdkUser.network = string.Empty;
        sdkUser.googleId = string.Empty;
        sdkUser.facebookId = string.Empty;
        sdkUser.gamecenterId = string.Empty;

        loginInfo.touchUser = sdkUser;
        loginInfo.deviceId = "POSTMAN";
        loginInfo.versionCode = "14";
        loginInfo.versionName = "devVersionName";
        SettingUtil.SetResVer(loginInfo.versionName);
        return loginInfo;
    }

}
