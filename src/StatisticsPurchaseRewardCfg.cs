using System.Collections.Generic;

public class StatisticsPurchaseRewardCfg
{
	/// <summary>
	/// Keyed by strings, as JSON object keys are.
	/// </summary>
	public Dictionary<string, StatisticsPurchaseRewardCfgVo> list;
}
