using System.Collections.Generic;

/// <summary>
/// The guild's shared missions and the chests of its activity bar.
/// </summary>
public class GuildPublicServCfg
{
	public Dictionary<string, GuildPublicMissionVo> mission;
	public Dictionary<string, GuildPublicActivityVo> activity_list;
}
