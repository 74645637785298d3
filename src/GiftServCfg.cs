using System.Collections.Generic;

/// <summary>
/// The gifts offered at the table; names and art come from the local table gift.
/// </summary>
public class GiftServCfg
{
	public Dictionary<string, GiftCfgVo> list;
}
