/*
 * Converts rewards between RewardVo (typeId) and RewardCfgVo (type_id), copying type, id and
 * quantity field by field, for one item or a whole list.
 */
using System.Collections.Generic;

public class ObjectUtil
{
	public ObjectUtil() { }

	public static RewardCfgVo RewardVo2RewardCfgVo(RewardVo vo)
	{
		return new RewardCfgVo() {
			type = vo.type,
			type_id = vo.typeId,
			quantity = vo.quantity
		};
	}

	public static RewardVo RewardCfgVo2RewardVo(RewardCfgVo cfg)
	{
		return new RewardVo() {
			type = cfg.type,
			typeId = cfg.type_id,
			quantity = cfg.quantity
		};
	}

	public static List<RewardCfgVo> RewardVo2RewardCfgVo(List<RewardVo> vos)
	{
		List<RewardCfgVo> cfgVos = new List<RewardCfgVo>();
		foreach (var item in vos)
		{
			cfgVos.Add(RewardVo2RewardCfgVo(item));
		}
		return cfgVos;
	}

	public static List<RewardVo> RewardCfgVo2RewardVo(List<RewardCfgVo> cfgs)
	{
		// Null input gives null; an empty list gives a new empty list.
		if (cfgs == null) return null;
		List<RewardVo> vos = new List<RewardVo>();
		foreach (var item in cfgs)
		{
			vos.Add(RewardCfgVo2RewardVo(item));
		}
		return vos;
	}
}
