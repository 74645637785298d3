using System.Collections.Generic;

/// <summary>
/// Products keyed by string; no lookup helper here.
/// </summary>
public class ProductServCfg
{
	public Dictionary<string, ProductCfgVo> list;
}
