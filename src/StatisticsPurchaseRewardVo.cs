/*
 * Cumulative purchase reward messages: the info reply lists ids already rewarded, and both the
 * claim request and its reply carry one tier id.
 */
using System.Collections.Generic;

public class StatisticsPurchaseRewardInfoRes
{
	public StatisticsPurchaseRewardInfoResult result { get; set; }
}
public class StatisticsPurchaseRewardInfoResult
{
	public List<int> rewardedIds { get; set; }
}
public class StatisticspurchaseRewardRewardReq
{
	public int id { get; set; }
}

public class StatisticspurchaseRewardRewardRes
{
	public int id { get; set; }
}
