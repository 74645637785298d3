using System.Collections.Generic;

/// <summary>
/// Guild buildings by level; coin is the total invested that passes a level (reaches the next).
/// </summary>
public class BuildServCfg
{
	public Dictionary<string, BuildTotalInfoVo> total;
	public Dictionary<string, BuildBankInfoVo> bank;
	public Dictionary<string, BuildLibraryInfoVo> library;

	public BuildTotalInfoVo GetTotalInfo(int level)
	{
		BuildTotalInfoVo vo = null;
		if (total != null) total.TryGetValue(level.ToString(), out vo);
		return vo;
	}

	public BuildBankInfoVo GetBankInfo(int level)
	{
		BuildBankInfoVo vo = null;
		if (bank != null) bank.TryGetValue(level.ToString(), out vo);
		return vo;
	}

	public BuildLibraryInfoVo GetLibrarytInfo(int level)
	{
		BuildLibraryInfoVo vo = null;
		if (library != null) library.TryGetValue(level.ToString(), out vo);
		return vo;
	}
}
