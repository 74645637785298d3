using System;

/// <summary>
/// Holds the server's game configuration. The login batch hands it over with SetCfg from
/// UserConfigRes.result.config; every view then reads it through Cfg.
/// </summary>
public class ServCfgProxy : Proxy, IProxy {
	public static string NAME = "ServCfgProxy";

	public ServCfgProxy() : base(NAME) {
	}

	public ServCfgVo Cfg {
		get { return Data as ServCfgVo; }
	}

	public void SetCfg(ServCfgVo cfg) {
		Data = cfg;
	}

	public ItemCfgVo GetItem(string typeId) {
		return Cfg.Item.GetItem(typeId);
	}

	/// <summary>
	/// The experience stored for a level is what it takes to reach it; 0 when the level has no row.
	/// </summary>
	public int GetLeveMaxExp(int level) {
		LevelCfgVo vo = Cfg.User.GetLevelVo(level);
		return vo == null ? 0 : vo.exp;
	}

	/// <summary>
	/// Share of the way to the next level, from 0 to 1; full at the top level.
	/// </summary>
	public float GetLeveExpRatio(int level, int exp) {
		int max = GetLeveMaxExp(level + 1);
		if (level >= Cfg.User.max_level || max <= 0) {
			return 1f;
		}
		return Math.Max(0f, Math.Min(1f, (float)exp / max));
	}
}
