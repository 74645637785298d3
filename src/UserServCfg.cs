using System.Collections.Generic;

public class UserServCfg
{
	public int max_level;
	public Dictionary<string, LevelCfgVo> level;
	public BankruptcyCfgVo Bankruptcy;
	public MonthCardCfgVo Month_card;
	public Dictionary<string, TitleCfgVo> title_list;
	public VipServCfg vip;

	public LevelCfgVo GetLevelVo(int lv)
	{
		LevelCfgVo vo = null;
		// Keys are decimal strings, so level 5 reads "5"; a missing table or level gives null.
		if (level != null) level.TryGetValue(lv.ToString(), out vo);
		return vo;
	}
}
