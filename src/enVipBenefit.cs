/// <summary>
/// VIP benefits by their config id (VipBenfitCfg.id).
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
