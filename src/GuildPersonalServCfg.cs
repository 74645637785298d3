using System.Collections.Generic;

/// <summary>
/// Two limits plus missions keyed by id as text.
/// </summary>
public class GuildPersonalServCfg
{
	public int acceptMissionLimit;
	public int assistMissionLimit;
	public Dictionary<string, GuildPersonalMissionVo> mission;
}
