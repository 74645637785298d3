/*
 * Request and response bodies for redeeming a code, which returns a reward list.
 */
using System.Collections.Generic;

public class CDKeyRewardReq
{
	public string code { get; set; }
}

public class CDKeyRewardRes
{
	public List<RewardVo> result { get; set; }
}
