using System.Collections.Generic;

/// <summary>
/// The advanced form of a top quality treasure: its chance, and the gems of an attribute refresh
/// by the number of refreshes done.
/// </summary>
public class TreasureEvolveVo
{
	public int effect_chance;
	public List<int> refresh_gem;
	public int protect_gem;
}
