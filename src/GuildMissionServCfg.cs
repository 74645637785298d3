using System.Collections.Generic;

public class GuildMissionServCfg
{
	public GuildPublicServCfg @public;
	public GuildPersonalServCfg personal;

	public GuildPublicMissionVo GetMission(int id)
	{
		GuildPublicMissionVo vo = null;
		// @public must be set; only its mission map may be null.
		if (@public.mission != null) @public.mission.TryGetValue(id.ToString(), out vo);
		return vo;
	}

	public Dictionary<string, GuildPublicActivityVo> GetActivity()
	{
		// Returns the live dictionary, not a copy.
		return @public.activity_list;
	}

	public GuildPersonalMissionVo GetPersonalMision(int id)
	{
		GuildPersonalMissionVo vo = null;
		if (personal.mission != null) personal.mission.TryGetValue(id.ToString(), out vo);
		return vo;
	}
}
