/// <summary>
/// Adds nothing to RewardCfgVo; only the type name differs.
/// </summary>
public class CupRaceReward : RewardCfgVo
{
}
