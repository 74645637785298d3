/*
 * Plain data classes for the guild messages sent to and received from the server, and for the
 * objects nested in them. Most actions have a Req class holding the parameters sent and a Res
 * class whose result member holds the reply. Some also have a separate Result class that this
 * result member points to. Several Res and Result classes have no members, so those calls return
 * no reply data. Profiles, buildings, members, history entries and requests are shared shapes
 * reused across the replies, and the two notice classes hold pushed updates. None of the classes
 * does anything beyond holding values.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Summary of one guild, returned as a list by the guild list and name-search replies and nested in
/// GuildAllInfo. Its createDateline is a plain int, like every other dateline in these classes.
/// </summary>
public class GuildInfoProfile
{
	public int gid { get; set; } // 公会ID
	public string name { get; set; } // 名称
	public string introduction { get; set; } // 介绍
    public int rank { get; set; } //排名
    public int level { get; set; } //等级
	public int population { get; set; } // 玩家人数
    public int maxPopulation { get; set; } // 玩家人数最大限制
	public int createDateline { get; set; } // 创建时间
	public bool autoJoin { get; set; } // 自动加入
	public BriefUserInfoVo leaderProfile { get; set; } // 公会会长
}

/// <summary>
/// Uses public fields rather than properties. The same shape is returned directly as the result of
/// GuildContributeRes, and totalCoin is long like the coin amount in GuildContributeReq.
/// </summary>
[Serializable]
public class BuildInfo
{
	public int typeId;
	public int level;
    public long totalCoin;
}

/// <summary>
/// Full guild data. profile is a public field while building is a property. building is keyed by
/// string, and these classes do not fix what the key contains.
/// </summary>
public class GuildAllInfo
{
	public GuildInfoProfile profile;
	public Dictionary<string, BuildInfo> building { get; set; }
}

#region UserInfo
[Serializable]
public class GuildUserInfoReq
{
    public GuildUserInfoReq() { }
}

[Serializable]
public class GuildUserInfoRes
{
    public GuildUserInfoRes() { }
    public GuildUserInfoResult result { get; set; }
}

/// <summary>
/// The current player's own guild state. GuildMemberSetView compares role with GuildConst.Leader to
/// decide whether the leader-only buttons appear, so its values must match the GuildConst strings.
/// No defaults are set here, so requestedGuilds and contribution stay null unless filled.
/// </summary>
[Serializable]
public class GuildUserInfoResult
{
    public GuildUserInfoResult() { }
    public GuildAllInfo guild { get; set; }
    public string role { get; set; }
    public int joinDateline { get; set; }
    public long totalContribution { get; set; }
	public List<GuildApplyForInfo> requestedGuilds { get; set; }
	public Dictionary<string, long> contribution { get; set; }
}

/// <summary>
/// Uses int uids, while GuildMemberVo and GuildRequestVo carry uid as a string, so matching a
/// request to a member needs a conversion.
/// </summary>
[Serializable]
public class GuildApplyForInfo
{
	public int id { get; set; }// integer, // request Id
	public int uid { get; set; }// integer, // 用户Id
	public int gid { get; set; }// integer, // 申请加入的公会Id
    public int actionUid { get; set; }// integer, // 审批人Id
	public string status { get; set; }// 请求状态 ('requested', 'accepted', 'rejected')
	public int requestDateline { get; set; }// integer, // 申请时间
	public int actionDateline { get; set; }// integer, // 处理时间
}
#endregion

#region GuildCreate
[Serializable]
public class GuildCreateReq
{
	public GuildCreateReq() { }
	public string name { get; set; }
}

[Serializable]
public class GuildCreateRes
{
	public GuildCreateRes() { }
	public GuildCreateResult result { get; set; }
}

[Serializable]
public class GuildCreateResult
{
	public GuildCreateResult() { }
	public int usedGem { get; set; }
	public int gid { get; set; }
}

#endregion

#region GuildInfo
[Serializable]
public class GuildInfoReq
{
	public GuildInfoReq() { }
	public int gid { get; set; }
}

[Serializable]

public class GuildInfoRes
{
	public GuildInfoRes() { }
	public GuildAllInfo result{ get; set; }
}
#endregion

#region members
[Serializable]
public class GuildMembersReq
{
	public GuildMembersReq() { }
    public int gid { get; set; }
}

/// <summary>
/// The reply's result is the member list itself, not a wrapper object.
/// </summary>
[Serializable]
public class GuildMembersRes
{
	public GuildMembersRes() { }
	public List<GuildMemberVo> result { get; set; }
}

[Serializable]
public class GuildMembersResult
{
	public GuildMembersResult() { }
}
#endregion

/// <summary>
/// One guild member, as shown in the member list and the member popup. uid is a string and is
/// passed unchanged to the kick and change-role sends. role is compared there with
/// GuildConst.Member to choose between promoting and demoting.
/// </summary>
public class GuildMemberVo
{
	public GuildMemberVo() { }
	public string uid { get; set; }
	public string role { get; set; }
	public long totalContribution { get; set; }
	public BriefUserInfoVo profile { get; set; }
}

#region history
[Serializable]
public class GuildHistoryReq
{
	public GuildHistoryReq() { }
	public int gid { get; set; }
}

[Serializable]
public class GuildHistoryRes
{
	public GuildHistoryRes() { }
	public List<GuildHistoryVo> result { get; set; }
}

/// <summary>
/// One history entry: action names the event, and the three params are untyped strings whose
/// meaning these classes do not fix.
/// </summary>
public class GuildHistoryVo
{
	public GuildHistoryVo() { }
	public string action { get; set; }
	public string param1 { get; set; }
	public string param2 { get; set; }
	public string param3 { get; set; }
	public int dateline { get; set; }
}
#endregion

#region list
[Serializable]
public class GuildListReq
{
	public GuildListReq() { }
}

[Serializable]
public class GuildListRes
{
	public GuildListRes() { }
	public List<GuildInfoProfile> result { get; set; }
}
#endregion

#region GuildSearchByName
[Serializable]
public class GuildSearchByNameReq
{
	public GuildSearchByNameReq() { }
	public string name { get; set; }
}

[Serializable]
public class GuildSearchByNameRes
{
	public GuildSearchByNameRes() { }
	public List<GuildInfoProfile> result { get; set; }
}

[Serializable]
public class GuildSearchByNameResult
{
	public GuildSearchByNameResult() { }
}
#endregion

#region GuildRequest
[Serializable]
public class GuildRequestReq
{
	public GuildRequestReq() { }
    public int gid { get; set; }
}

[Serializable]
public class GuildRequestRes
{
	public GuildRequestRes() { }
}

[Serializable]
public class GuildRequestResult
{
	public GuildRequestResult() { }
}
#endregion

#region listRequests
[Serializable]
public class GuildListRequestsReq
{
    public GuildListRequestsReq() { }
    public int gid { get; set; }
}

[Serializable]
public class GuildListRequestsRes
{
    public GuildListRequestsRes() { }
    public List<GuildRequestVo> result { get; set; }
}

/// <summary>
/// A pending join request with the applicant's brief profile. id is an int, while uid is a string
/// as in GuildMemberVo.
/// </summary>
[Serializable]
public class GuildRequestVo
{
    public GuildRequestVo() { }
    public int id { get; set; }
    public string uid { get; set; }
    public int requestDateline { get; set; }
    public BriefUserInfoVo profile { get; set; }
}

#endregion

#region answerrequest
/// <summary>
/// answer is a plain string with no values fixed by these classes. GuildAnswerNotice carries the
/// same pair of answer and gid fields.
/// </summary>
[Serializable]
public class GuildAnswerRequestReq
{
    public GuildAnswerRequestReq() { }
    public int gid { get; set; }
    public int id { get; set; }
    public string answer { get; set; }
}

[Serializable]
public class GuildAnswerRequestRes
{
    public GuildAnswerRequestRes() { }
}

public class GuildAnswerRequestResult
{
    public GuildAnswerRequestResult() { }
}

#endregion

#region UpdateCountry
[Serializable]
public class GuildUpdateCountryReq
{
	public GuildUpdateCountryReq() { }
    public int gid { get; set; }
    public string country { get; set; }
}

[Serializable]
public class GuildUpdateCountryRes
{
	public GuildUpdateCountryRes() { }
    public int GuildUpdateCountryResult { get; set; }
}

[Serializable]
public class GuildUpdateCountryResult
{
	public GuildUpdateCountryResult() { }
}
#endregion

#region UpdateIntroduction
[Serializable]
public class GuildUpdateIntroductionReq
{
	public GuildUpdateIntroductionReq() { }
    public int gid { get; set; }
    public string introduction { get; set; }
}

[Serializable]
public class GuildUpdateIntroductionRes
{
	public GuildUpdateIntroductionRes() { }
    public int GuildUpdateIntroductionResult { get; set; }
}

[Serializable]
public class GuildUpdateIntroductionResult
{
	public GuildUpdateIntroductionResult() { }
}
#endregion

#region Kick
[Serializable]
public class GuildKickReq
{
	public GuildKickReq() { }
    public int gid { get; set; }
    public string uid { get; set; }
}

[Serializable]
public class GuildKickRes
{
	public GuildKickRes() { }
}

[Serializable]
public class GuildKickResult
{
	public GuildKickResult() { }
}
#endregion

#region Leave
[Serializable]
public class GuildLeaveReq
{
	public GuildLeaveReq() { }
    public int gid { get; set; }
}

[Serializable]
public class GuildLeaveRes
{
	public GuildLeaveRes() { }
    public int GuildLeaveResult { get; set; }
}

[Serializable]
public class GuildLeaveResult
{
	public GuildLeaveResult() { }
}
#endregion

#region ChangeRole
/// <summary>
/// role takes the GuildConst strings. GuildMemberSetView sends Leader to hand over leadership,
/// Coleader to promote a Member and Member to demote anyone else.
/// </summary>
[Serializable]
public class GuildChangeRoleReq
{
	public GuildChangeRoleReq() { }
    public int gid { get; set; }
    public string uid { get; set; }
    public string role { get; set; }
}

[Serializable]
public class GuildChangeRoleRes
{
	public GuildChangeRoleRes() { }
    public int GuildChangeRoleResult { get; set; }
}

[Serializable]
public class GuildChangeRoleResult
{
	public GuildChangeRoleResult() { }
}
#endregion

#region Dismiss
[Serializable]
public class GuildDismissReq
{
	public GuildDismissReq() { }
    public int gid { get; set; }
}

[Serializable]
public class GuildDismissRes
{
	public GuildDismissRes() { }
    public int GuildDismissResult { get; set; }
}

[Serializable]
public class GuildDismissResult
{
	public GuildDismissResult() { }
}
#endregion

[Serializable]
public class GuildExchangeRewardReq
{
	public GuildExchangeRewardReq() { }
	public int gid { get; set; }
}

/// <summary>
/// contribution is an int here, while totalContribution elsewhere is long, so copying between them
/// needs a cast in one direction.
/// </summary>
[Serializable]
public class GuildExchangeRewardResult
{
	public GuildExchangeRewardResult() { }

	public List<RewardVo> reward { get; set; }
	public int contribution { get; set; }
	public int remainExchangeCount { get; set; }
}

[Serializable]
public class GuildExchangeRewardRes
{
	public GuildExchangeRewardRes() { }
	public GuildExchangeRewardResult result { get; set; }
}


[Serializable]
public class GuildUpgradeReq
{
	public GuildUpgradeReq() { }
	public int gid { get; set; }
}

[Serializable]
public class GuildUpgradeRes
{
	public GuildUpgradeRes() { }
	public GuildUpgradeResult result { get; set; }
}

[Serializable]
public class GuildUpgradeResult
{
	public GuildUpgradeResult() { }
	public int level { get; set; }
	public int guildCoin { get; set; }
}

/// <summary>
/// From here on the classes use public fields instead of properties. A serializer that reads only
/// properties would miss these fields. One that reads only fields, such as Unity's JsonUtility,
/// would miss the properties of the classes above, so whatever converts these messages must handle
/// both. coin is long, matching BuildInfo.totalCoin.
/// </summary>
[Serializable]
public class GuildContributeReq
{
	public int gid;
	public int typeId;
	public long coin;
}

[Serializable]
public class GuildContributeRes
{
	public BuildInfo result;
}

[Serializable]
public class GuildContributeRankReq
{
	public int gid;
	public int typeId;
}

/// <summary>
/// uid is an int while memberInfo.uid is a string, so the two cannot be compared directly. value is
/// long like the coin totals.
/// </summary>
[Serializable]
public class GuildContributeRankInfo
{
	public int uid;
	public int rank;
	public long value;
	public GuildMemberVo memberInfo;
}

[Serializable]
public class GuildContributeRankResult
{
	public List<GuildContributeRankInfo> list;
}

[Serializable]
public class GuildContributeRankRes
{
	public GuildContributeRankResult result;
}

/// <summary>
/// The reply carries only a bool, with no updated guild data.
/// </summary>
[Serializable]
public class GuildSetAutoJoinReq
{
	public int gid;
	public bool autoJoin;
}

[Serializable]
public class GuildSetAutoJoinRes
{
	public bool result;
}

#region notice push

/// <summary>
/// Pushed messages rather than replies. The role notice carries only the new role string, with no
/// uid or gid.
/// </summary>
[Serializable]
public class GuildChangeRoleNotice
{
	public string role;
}

[Serializable]
public class GuildAnswerNotice
{
	public string answer;
	public int gid;
}
#endregion
