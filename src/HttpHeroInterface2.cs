/*
 * Data shapes for reward payloads: RewardVo and RewardSaleVo carry a type string, type id and
 * quantity, and CommonRewarRes wraps a CommonRewardVo holding coin, gem and a reward list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardVo
{
	public RewardVo() { }

	public RewardVo(string type, int typeId, int quantity)
	{
		this.type = type;
		this.typeId = typeId;
		this.quantity = quantity;
	}

	/// <summary>
	/// Copies type, typeId and quantity only; show is not carried over.
	/// </summary>
	public RewardVo(RewardSaleVo vo)
	{
		this.type = vo.type;
		this.typeId = vo.typeId;
		this.quantity = vo.quantity;
	}

	public string type { get; set; }
	public int typeId { get; set; }
	public int quantity { get; set; }
}

public class RewardSaleVo
{
	public RewardSaleVo()
	{
		// Only the parameterless constructor sets show to empty; the three-argument one leaves it
		// null.
		show = string.Empty;
	}

	public RewardSaleVo(string type, int typeId, int quantity)
	{
		this.type = type;
		this.typeId = typeId;
		this.quantity = quantity;
	}

	public string type { get; set; }
	public int typeId { get; set; }
	public int quantity { get; set; }
	public string show { get; set; }
}

public class CommonRewardVo
{
	public CommonRewardVo() { }

	public int coin { get; set; }
	public int gem { get; set; }
	public List<RewardVo> reward { get; set; }
}

public class CommonRewarRes  // 通用返回
{
	public CommonRewarRes() { }

	public CommonRewardVo result { get; set; }
}
