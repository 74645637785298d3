using System.Collections.Generic;

public class GameServCfg
{
	public Dictionary<string, ZoneCfgVo> zone;
	public CustomZoneCfgVo zone_custom_coin;
	public CustomZoneCfgVo zone_custom_score;
	public RoomCfgVo room;
	public MessagesCfgVo messages;

	public ZoneCfgVo GetZone(int zoneId)
	{
		ZoneCfgVo vo = null;
		// Null when zone is null or lacks the key; zone 3 looks up "3".
		if (zone != null) zone.TryGetValue(zoneId.ToString(), out vo);
		return vo;
	}
}
