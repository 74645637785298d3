/*
 * Declares the data shapes for user payloads. Two wrapper classes each hold a result member: one
 * carries a server config with a configMd5 string, the other the full user profile. A smaller
 * summary type describes other users, and a subset type holds progression, currency, titles and
 * items. The profile is read by code such as the user-info mediator, which shows name, level, exp
 * and VIP state. Newtonsoft attributes on the summary type control how null members are written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
* @brief  用户配置
*/
 [Serializable]
public class UserConfigRes
{
    [SerializeField]
    public UserConfigResResult result;
}



/**
* @brief  用户配置
*/
[Serializable]
public class UserConfigResResult
{
    public bool isNew;
    public string configMd5;
    [SerializeField]
    public ServCfgVo config;
}



/**
* @brief  用户信息
*/
[Serializable]
public class UserRes
{
    [SerializeField]
    public UserResResult result;
}
/**
* @brief  用户信息
*/
[Serializable]
public class UserResResult
{
    [SerializeField]
    public int uid { get; set; }

    [SerializeField]
    public string name { get; set; }

    [SerializeField]
    public int role{ get; set; }

    [SerializeField]
    public int title { get; set; }

    [SerializeField]
    public int exp { get; set; }

    [SerializeField]
    public int level{ get; set; }

    [SerializeField]
    public List<int> unrewardLevels { get; set; }

    [SerializeField]
    public int gem{ get; set; }

    [SerializeField]
    public int coin{ get; set; }

    [SerializeField]
    public int trophy{ get; set; }

    [SerializeField]
    public int giftPoint{ get; set; }

    [SerializeField]
    public bool vip{ get; set; }

    public int vipEndDateline{ get; set; }

    [SerializeField]
    public int vipPurchaseGem{ get; set; }

    [SerializeField]
    public int vipGift{ get; set; }

    [SerializeField]
    public int totalPurchaseGem{ get; set; }

    [SerializeField]
    public string inviteCode{ get; set; }

    [SerializeField]
    public int invitedDateline{ get; set; }

    [SerializeField]
    public int monthCardEndDateline{ get; set; }

    [SerializeField]
    public int monthCardCollectDateline{ get; set; }

    [SerializeField]
    public string country{ get; set; }

    [SerializeField]
    public int registerDateline{ get; set; }

    [SerializeField]
    public int lastDateline{ get; set; }

    [SerializeField]
	public List<AvailableTitleVo> availableTitle { get; set; }

    [SerializeField]
    public GameStatVo gameStat{ get; set; }

    public BuffVo buff{ get; set; }


    public int todayBankruptcyAidCount{ get; set; }

    public bool inGame{ get; set; }


    public List<BagItemVo> items{ get; set; }

    public bool initialized { get; set; }

    public bool autoNextGame { get; set; }

    /// <summary>
    /// Declared as a plain field with no initializer, unlike the properties around it, so it is
    /// null until a payload or caller assigns it; BriefUserInfoVo's matching field starts as an
    /// empty dictionary instead.
    /// </summary>
    public Dictionary<string, GridInfo> talentGrid;

    public LogVo log { get; set; }

    public bool enableNotification { get; set; }

    public int skillPoint{ get; set; }

    public int racePoint{ get; set; }

}

/// <summary>
/// Plain holder pairing a type and level with its TreasureInfo; BriefUserInfoVo carries a list of
/// these.
/// </summary>
public class UserTreasure
{
    public int type;
    public int level;
    public TreasureInfo treasure;
}

/// <summary>
/// Summary of a user, with an online flag and guild name that UserResResult lacks. It has no
/// Serializable attribute, unlike the response classes above.
/// </summary>
public class BriefUserInfoVo
{
    public int uid { get; set; }

    public bool isOnline { get; set; }

    /// <summary>
    /// With Newtonsoft, a null name is left out of serialized JSON instead of being written as
    /// null, and a JSON null is skipped on read.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public string name { get; set; }

    public int role{ get; set; }

    public int title { get; set; }

    public int exp { get; set; }

    public int level{ get; set; }

    public int coin{ get; set; }

    public int giftPoint{ get; set; }

    public bool vip{ get; set; }

    public int trophy{ get; set; }

    [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public string country{ get; set; }

    public int lastDateline{ get; set; }

    [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public string guildName{ get; set; }

    public GameStatVo gameStat{ get; set; }


    [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public List<UserTreasure> treasure;

    /// <summary>
    /// Starts empty, so with null values ignored a JSON null leaves an empty dictionary rather than
    /// null; Newtonsoft's default handling fills this existing instance.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public Dictionary<string, GridInfo> talentGrid = new Dictionary<string, GridInfo>();
}

/// <summary>
/// Holds progression, currency, titles and items using the same names and types as the matching
/// UserResResult members.
/// </summary>
public class UserImportantInfoVo
{
    public int exp{ get; set; }

    public int level{ get; set; }

    public int coin{ get; set; }

    public int gem{ get; set; }

    public int skillPoint{ get; set; }

    public int racePoint{ get; set; }

    public List<AvailableTitleVo> availableTitle{ get; set; }

    public List<BagItemVo> items{ get; set; }
}
