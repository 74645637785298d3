/*
 * Online-reward messages carry a level in the info reply and the claim request; the claim reply
 * wraps an ItemRewardRes, and the month-card reply is a reward list.
 */
using System.Collections.Generic;

public class OnlineInfoResult
{
	public int level { get; set; }
}

public class OnlineInfoRes
{
	public OnlineInfoResult result { get; set; }
}

public class OnlineRewardReq
{
	public int level { get; set; }
}

public class OnlineRewardRes
{
	public ItemRewardRes result { get; set; }
}

public class MonthCardRewardRes
{
	public List<RewardVo> result { get; set; }
}
