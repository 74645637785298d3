/*
 * Static helpers that keep client settings in Unity PlayerPrefs, each under a fixed key or a key
 * built from a prefix. Booleans are stored as 0 or 1 ints through Convert, and enums as their int
 * values. Getters fall back to a per-setting default when the key is absent. The last login time
 * is also cached in a static field, and ResetSetting writes fixed values to a chosen subset of
 * keys.
 */
using UnityEngine;

public class SettingUtil
{
    //语言
    public static string key_langulage = "langulage";
    //所有特效
    public static string key_effect = "effect";
    //上一次的大厅音乐开关状态
    public const string key_music = "music";
    /// <summary>
    /// -1 marks the cache as not yet loaded from PlayerPrefs.
    /// </summary>
    private static int m_lastLoginTime = -1;
    public const string last_login_time = "last_login_time";
    //声音效果开关
    public static bool value_sound;
    public static string key_sound = "sound";
    //资源版本
    public static string key_res = "res_ver";
    public static string value_res;
    //进入游戏没钱提示
    public static string key_doScore = "key_doScore";
    private const string coin_less = "coin_less";
    private const string compound = "compound";
    //每日钻石抢购弹框
    public static string key_saleToayShow = "key_saleToayShow";
    //穷困潦倒金币补足弹框
    public static string key_scoreToayShow = "key_scoreToayShow";
    private const string lastVipUnautoTipsTime = "last_vip_unauto_tips_time";

    public static string key_useVoice = "key_useVoice";


    public SettingUtil()
    {
    }

    public static void SetLang(enLang lang)
    {
        // Stores the enum as an int, then tells the bridging manager to apply it.
        PlayerPrefs.SetInt(key_langulage, (int)lang);
        ElvoBexBridgingMgr.Instance.SetLang();
    }

    public static enLang GetLang()
    {
        enLang lang = enLang.None;
        // With no default given, a missing key reads as 0, which is cast to the enLang member with
        // value 0.
        lang = (enLang)PlayerPrefs.GetInt(key_langulage);
        return lang;
    }

    /// <summary>
    /// Any language without a case returns an empty string.
    /// </summary>
    public static string GetLangStr()
    {
        string str = string.Empty;
        switch (GetLang())
        {
            case enLang.EN:
                str = "en_US";
                break;
            case enLang.Zh_CN:
                str = "zh_CN";
                break;
            case enLang.Zh_TW:
                str = "zh_TW";
                break;
            case enLang.Zh_HK:
                str = "zh_HK";
                break;
        }

        return str;
    }

    public static void SetEffect(enEffect lang)
    {
        PlayerPrefs.SetInt(key_effect, (int)lang);
        // Also calls the bridging manager's SetLang, the same call SetLang makes.
        ElvoBexBridgingMgr.Instance.SetLang();
    }

    public static enEffect GetEffect()
    {
        enEffect lang = (enEffect)PlayerPrefs.GetInt(key_effect);
        return lang;
    }
    /// <summary>
    /// The cache takes the previously stored time before the new one is written, so
    /// GetLastLoginTime reports the earlier login. Example: stored 100, SetLastLoginTime(200)
    /// caches 100 and stores 200; in a later process the cache starts at -1 and loads 200.
    /// </summary>
    public static void SetLastLoginTime(int time)
    {
        m_lastLoginTime = PlayerPrefs.GetInt(last_login_time, 0);
        PlayerPrefs.SetInt(last_login_time, System.Convert.ToInt32(time));
    }

    public static int GetLastLoginTime()
    {
        // Loads from PlayerPrefs only once per process; later calls return the cached value.
        if (m_lastLoginTime == -1)
        {
            m_lastLoginTime = PlayerPrefs.GetInt(last_login_time,0);
        }
        return m_lastLoginTime;
    }
    public static int GetLastOpenTaskTime()
    {
        return PlayerPrefs.GetInt("last_open_task_time", 0);
    }
    public static void SetLastOpenTaskTime(int utcTime)
    {
        PlayerPrefs.SetInt("last_open_task_time", utcTime);
    }

    //大厅大厅音乐
    public static void SetMusic(bool music)
    {
        PlayerPrefs.SetInt(key_music, System.Convert.ToInt32(music));
    }

    public static bool GetMusic()
    {
        // Defaults to 1, so music counts as on until it is first saved.
        return System.Convert.ToBoolean(PlayerPrefs.GetInt(key_music, 1));
    }

    //VIP最后一次提示时间
    public static int GetLastVipUnautoTipsTime()
    {
        return PlayerPrefs.GetInt(lastVipUnautoTipsTime, 0);
    }

    public static void SetLastVipUnautoTipsTime(int time)
    {
        PlayerPrefs.SetInt(lastVipUnautoTipsTime, System.Convert.ToInt32(time));
    }

    //记录玩家上一次关闭提示获得时间
    public static void SetLastUnautoTipsTime(string uiName, int time)
    {
        // uiName is used as the key itself, so any string, including an empty one, is accepted.
        PlayerPrefs.SetInt(uiName, System.Convert.ToInt32(time));
    }

    //玩家获取上一次关闭提示时间
    public static int GetLastUnautoTipsTime(string uiName)
    {
        return PlayerPrefs.GetInt(uiName, 0);
    }

    //设置公会建筑等级
    public static void SetGuildBuildLv(int typeId, int lv)
    {
        // One key per building type, for example "Guild_Build_Lv_3"; GetGuildBuildLv defaults to
        // level 1.
        PlayerPrefs.SetInt("Guild_Build_Lv_" + typeId, lv);
    }
    //获取公会建筑等级
    public static int GetGuildBuildLv(int typeId)
    {
        return PlayerPrefs.GetInt("Guild_Build_Lv_" + typeId, 1);
    }
    public static void SetLastCoinLessTime(int time)
    {
        PlayerPrefs.SetInt(coin_less, System.Convert.ToInt32(time));
    }

    public static int GetLastCoinLessTime()
    {
        return PlayerPrefs.GetInt(coin_less, 0);
    }

    public static void SetCompoundTime(int time)
    {
        PlayerPrefs.SetInt(compound, System.Convert.ToInt32(time));
    }

    public static int GetCompoundTime()
    {
        return PlayerPrefs.GetInt(compound, 0);
    }
    #region 数据存储相关
    /// <summary>
    /// 设置是否开启音效
    /// </summary>
    public static void SetSfx(bool sound)
    {
        PlayerPrefs.SetInt(key_sound, System.Convert.ToInt32(sound));
    }

    /// <summary>
    /// 获取音效开关状态
    /// </summary>
    public static bool GetSfx()
    {
        // Sound effects default to on when never saved.
        return System.Convert.ToBoolean(PlayerPrefs.GetInt(key_sound, 1));
    }

    public static void SetResVer(string version)
    {
        PlayerPrefs.SetString(key_res, version);
    }
    
    /// <summary>
    /// 获取资源版本
    /// </summary>
    public static string GetResVer()
    {
        // Returns this fixed version string until a version has been saved.
        return PlayerPrefs.GetString(key_res, "0.0.9");
    }

    public static void SetDoScore(bool sound)
    {
        PlayerPrefs.SetInt(key_doScore, System.Convert.ToInt32(sound));
    }

    public static bool GetDoScore()
    {
        // Defaults to false when never saved.
        return System.Convert.ToBoolean(PlayerPrefs.GetInt(key_doScore,0));
    }


    public static void SetSaleToayShow(int timestamp)
    {
        PlayerPrefs.SetInt(key_saleToayShow, timestamp);
    }

    public static int GetSaleToayShow()
    {
        return PlayerPrefs.GetInt(key_saleToayShow, 1486713364);
    }

    public static void SetRejectScoreTimestamp(int uid,int timestamp)
    {
        // The uid is appended to the prefix, so uid 42 uses key "key_scoreToayShow42".
        string key = key_scoreToayShow + uid.ToString();
        PlayerPrefs.SetInt(key, timestamp);
    }

    public static int GetRejectScoreTimestamp(int uid)
    {
        string key = key_scoreToayShow + uid.ToString();
        return PlayerPrefs.GetInt(key,0);
    }

    #endregion

    public static void SetUseVoice(enVoiceType type)
    {
        Debug.Log("Save SetUseVoice type " + type);
        PlayerPrefs.SetInt(key_useVoice, (int)type);
    }

    public static enVoiceType GetUseVoice()
    {
        // Falls back to SmartFox when no voice type has been saved.
        return (enVoiceType)PlayerPrefs.GetInt(key_useVoice, (int)enVoiceType.SmartFox);
    }

    /// <summary>
    /// Restores fixed values for a subset of keys. The reject-score timestamp is reset only for uid
    /// 0, the guild level only for type 0, and the tips time only under the empty key. Language,
    /// effect, resource version and voice type are left as they are.
    /// </summary>
    public static void ResetSetting()
    {
        SetRejectScoreTimestamp(0, 0);
        SetSaleToayShow(0);
        SetDoScore(false);
        SetSfx(true);
        // Coin-less time is reset to 1 rather than 0.
        SetLastCoinLessTime(1);
        SetGuildBuildLv(0, 1);
        SetLastUnautoTipsTime(string.Empty, 0);
        SetLastVipUnautoTipsTime(0);
        SetMusic(true);
        SetLastOpenTaskTime(0);
        // As with any SetLastLoginTime call, the in-memory cache takes the previously stored time
        // before 0 is written.
        SetLastLoginTime(0);
    }
}
