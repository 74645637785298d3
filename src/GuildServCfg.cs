/// <summary>
/// Groups the gem cost, building and guild mission settings.
/// </summary>
public class GuildServCfg
{
	public int cost_gem;
	public BuildServCfg building;
	public GuildMissionServCfg guild_mission;
}
