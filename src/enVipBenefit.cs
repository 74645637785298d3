/// <summary>
/// VIP benefits. The values are the benefit ids of the server config (VipBenfitCfg.id), which
/// the code casts to this enum, and of the local vip table.
/// </summary>
public enum enVipBenefit
{
	enCoin = 1,
	enGemEveryDay = 2,
	enBankruptcyAdd = 3,
	enFriendAddNum = 4,
	enPrerogativeStore = 5,
	enSignRewardDouble = 6,
	enVipTask = 7,
	enRechargeNew = 8,
	enCoinEveryDay = 9,
	enDoubleExp = 10,
	enTalentSkills = 11,
	enRechargeGemAdd = 12,
	enTitle = 13,
}
