/*
 * Login-reward request and response shapes; BoonMediator subtracts userTimeZoneOffset from the int
 * datelines in nextReward before converting them to local DateTime.
 */
using System.Collections.Generic;

public class LoginRewardVo
{
	public int id { get; set; }
	public int startDateline { get; set; }
	public int endDateline { get; set; }
	public List<RewardVo> reward { get; set; }
}

public class LoginInfoResult
{
	public LoginRewardVo nextReward { get; set; }
	public int userTimeZoneOffset { get; set; }
	public int userTimeAtServer { get; set; }
	public bool hasCollectPreviousReward { get; set; }
}

public class LoginInfoRes
{
	public LoginInfoResult result { get; set; }
}

/// <summary>
/// Claim request identifying the login reward by its id.
/// </summary>
public class LoginRewardReq
{
	public int id { get; set; }
}

public class LoginRewardResult
{
	public List<RewardVo> reward { get; set; }
	public LoginRewardVo nextReward { get; set; }
}

public class LoginRewardRes
{
	public LoginRewardResult result { get; set; }
}
