/*
 * Data shapes for the user protocol. UserProxy fills the request objects and sends them through
 * NetHelper. Responses arrive as typed callbacks that mostly wrap their payload in a result
 * member. Notice classes are decoded from push payloads with JsonUtil.
 */
using System.Collections.Generic;

public class UserImportantInfoRes
{
	/// <summary>
	/// The snapshot that UserProxy.SetUserImportantInfo consumes.
	/// </summary>
	public UserImportantInfoVo result { get; set; }
}

public class AvailableTitleVo
{
	/// <summary>
	/// UserProxy.InitUnGetTitle matches this against title config ids.
	/// </summary>
	public int title { get; set; }

	public int expireDateline { get; set; }

}

public class GameStatVo
{
	public int playCount { get; set; }

	public int winCount { get; set; }

	public int loseCount { get; set; }

	public int drawCount { get; set; }

	public int disconnectCount { get; set; }

	public int winStreak { get; set; }

	public int last100WinRate { get; set; }

}

public class BuffVo
{
	/// <summary>
	/// Expiry timestamp that InDoubleExpCard compares with server time; the buff is active up to
	/// and including this value.
	/// </summary>
	public int doubleExp { get; set; }

	public int countCard { get; set; }

	public int historyRecord { get; set; }

	public int highLevelAiAuto { get; set; }

	public int highLevelAiTips { get; set; }

}

public class GameLoginReq
{
	public string type { get; set; }

	public string value { get; set; }

	public int timeZoneOffset { get; set; }

	public string locale { get; set; }

	public string deviceId { get; set; }

	public string store { get; set; }

	public string version { get; set; }
}

public class GameLoginRes
{
	public GameLoginResResult result { get; set; }
}

public class GameLoginResResult
{
	public string token { get; set; }

}

public class UserLoginReq
{
	public string token { get; set; }
}

public class UserLoginRes
{
	public string token { get; set; }
}

[System.Serializable]
public class UserRandomNameRes
{
	public string result { get; set; }
}

[System.Serializable]
public class UserInitializeReq
{
	public int role { get; set; }

	public string name { get; set; }
}

[System.Serializable]
public class UserInitializeRes
{
	public bool result { get; set; }
}

[System.Serializable]
public class UserUpdateAvatarReq
{
	public int avatar { get; set; }
}

/// <summary>
/// Bodies with no members, like this one, serve only as the response type argument of Send where
/// they are used.
/// </summary>
[System.Serializable]
public class UserUpdateAvatarRes
{

}

[System.Serializable]
public class UserUpdateTitleReq
{
	public int title { get; set; }
}

[System.Serializable]
public class UserUpdateTitleRes
{

}

[System.Serializable]
public class UserCollectMonthCardReq
{

}

[System.Serializable]
public class UserCollectMonthCardRes
{

}

[System.Serializable]
public class UserEnterInviteCodeReq
{
	public int code { get; set; }
}

[System.Serializable]
public class UserEnterInviteCodeRes
{

}

[System.Serializable]
public class UserProfileReq
{
	public int uid { get; set; }
}

[System.Serializable]
public class UserProfileRes
{
	/// <summary>
	/// A public field rather than a property; the profile callbacks read it as res.result, and its
	/// uid decides between the own and other player views.
	/// </summary>
	public BriefUserInfoVo result;
}

[System.Serializable]
public class UserUpdateCountryReq
{
	public string country { get; set; }
}

[System.Serializable]
public class UserUpdateCountryRes
{
	public bool result { get; set; }
}

[System.Serializable]
public class VipGiftRewardReq
{
	public int level { get; set; }
}

[System.Serializable]
public class VipGiftRewardRes
{
	public ItemRewardRes result { get; set; }
}

[System.Serializable]
public class UpdateHighLevelAIAutoReq
{
	/// <summary>
	/// 1 enables and 0 disables, as set by SendUpdateHighLevelAIAuto.
	/// </summary>
	public int use { get; set; }
}

[System.Serializable]
public class UpdateHighLevelAIAutoRes
{

}

[System.Serializable]
public class BankruptcyRes
{
	public bool result { get; set; }
}

[System.Serializable]
public class VipGiftRes
{

}

public class UserUpdateAutoNextGameReq
{
	public bool autoNextGame { get; set; }
}

public class UserUpdateAutoNextGameRes
{
	/// <summary>
	/// UserProxy applies autoNextGame locally only when this is true.
	/// </summary>
	public bool result { get; set; }
}

/// <summary>
/// UserProxy starts this at "WIFI" and 80 until it is overwritten.
/// </summary>
public class SdkNetworkSignalInfo
{
	public string type { get; set; }
	public int level { get; set; }
}

public class LogVo
{
	/// <summary>
	/// Both hold the server time of the last rate or share event, written by SendEventLog.
	/// </summary>
	public int rate { get; set; }

	public int share { get; set; }

}

public class UserEventLogReq
{
	public string name { get; set; }
}

public class UserEventLogRes
{
	/// <summary>
	/// SendEventLog does not read this; the player sees rewards through the follow-up
	/// important-info refresh.
	/// </summary>
	public List<RewardVo> result { get; set; }
}


public class UserPushReq
{
	public bool enableNotification { get; set; }
}

public class UserPushRes
{
	public bool result { get; set; }
}


public class UserLevelRewardReq
{
	public int level { get; set; }
}

public class UserLevelRewardResult
{
	public List<RewardVo> reward { get; set; }

	public int level { get; set; }

}

public class UserLevelRewardRes
{
	public UserLevelRewardResult result { get; set; }
}

[System.Serializable]
public class UserOnLineNotice
{
	/// <summary>
	/// The presence handlers use only profile.uid.
	/// </summary>
	public BriefUserInfoVo profile;
}

[System.Serializable]
public class UserOffLineNotice
{
	public BriefUserInfoVo profile;
}

[System.Serializable]
public class TrophyNotice
{
	/// <summary>
	/// Replaces UserInfo.trophy when pushed.
	/// </summary>
	public int trophy;
}

public class UpdateLocaleReq
{
    public string locale;
}

public class UpdateLocaleRes
{
}
