/*
 * Defines the serializable request and response shapes for ranking data. A request carries the
 * list id. A response wraps a result holding the ranked entries plus the caller's own MyRankData.
 * Player entries carry a brief user profile and guild entries carry a guild profile. Both carry
 * the current and the last rank, which the item views compare to choose the change arrow.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 获取排行榜数据
/// </summary>
[Serializable]
public class RankListReq
{
    public int id { get; set; }
}
/// <summary>
/// 获取排行榜数据
/// </summary>
[Serializable]
public class RankRoleListResult
{
    public List<RankRoleVo> list { get; set; }
	public MyRankData myRankData{ get; set;}
}
/// <summary>
/// 获取排行榜数据
/// </summary>
[Serializable]
public class RankRoleListRes
{
    public RankRoleListResult result { get; set; }
}

[Serializable]
public class MyRankData
{   
	public int rankId{ get; set; }
	public string roleId{ get; set; }
	public int value{ get; set; }
	public int lastRank{ get; set; }
	public int rank { get; set; } 
}
[Serializable]
public class RankRoleVo
{
	public int rankId{ get; set; }
	public string roleId{ get; set; }
	public int value{ get; set; }
	public int lastRank{ get; set; }
	public int rank { get; set; } 
	
    public BriefUserInfoVo profile { get; set; }
}

[Serializable]
public class RankGuildListResult
{
	public List<RankGuildVo> list{ get; set; }
	public MyRankData myRankData{ get; set; }
}

[Serializable]
public class RankGuildListRes
{
	public RankGuildListResult result{ get; set; }
}

public class RankGuildVo
{   
	public int roleId{ get; set; }
	public int lastRank{ get; set; }
	public int rank { get; set; }        

	public GuildInfoProfile profile { get; set; }
}
