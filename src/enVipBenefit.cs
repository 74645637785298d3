/// <summary>
/// VIP benefits. The values are the benefit ids of the server config (VipBenfitCfg.id), which
/// the code casts to this enum, and of the local vip table. enVipTask is 9, the one id that the
/// VIP screen's list (VipMediator.newBen) leaves out.
/// </summary>
public enum enVipBenefit
{
	enCoin = 1,
	enGemEveryDay = 2,
	enBankruptcyAdd = 3,
	enFriendAddNum = 4,
	enPrerogativeStore = 5,
	enSignRewardDouble = 6,
	enRechargeNew = 7,
	enCoinEveryDay = 8,
	enVipTask = 9,
	enDoubleExp = 10,
	enTalentSkills = 11,
	enRechargeGemAdd = 12,
	enTitle = 13,
}
