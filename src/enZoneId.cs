/// <summary>
/// Stake zones. The values are the zone keys of the server config (GameServCfg.zone "1" to "4"),
/// which the code casts to and from int. 0 is no zone: None, enNone and enUndefined are one value,
/// since LobbyProxy.GetQuickZone answers enNone where its callers test enUndefined or None, and a
/// UserProxy.LastPlayZone never set reads as enUndefined.
/// </summary>
public enum enZoneId
{
	None = 0,
	enNone = None,
	enUndefined = None,
	enFree = 1,
	enMaster = 2,
	enPeak = 3,
	enExtreme = 4,
}
