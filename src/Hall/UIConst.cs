/*
 * Holds UI name strings grouped by feature. AchievementView uses Achievement as its UIName and
 * passes it to PathUtil.GetUIPath. The values follow no single naming pattern: some use "UI_",
 * some "UI" with no underscore, some "item_", one is lowercase, and one holds a folder segment.
 * Read the exact value rather than guessing it from the constant name.
 */
using DG.Tweening;

namespace Hall
{
	/// <summary>
	/// Every member is a public const string, so C# copies each value into its call sites at
	/// compile time, and a changed value takes effect only in code rebuilt against it.
	/// </summary>
	public class UIConst
	{
		// 加载关卡
		public const string Loading = "UI_Launch";

		public const string UITop = "UI_Top";

		// 福利
		public const string Boon = "UI_Boon";
		/// <summary>
		/// LoginBoon, OnlineBoon and MonthCard drop the underscore that Boon uses.
		/// </summary>
		public const string LoginBoon = "UILoginBoon";
		public const string OnlineBoon = "UIOnlineBoon";
		public const string MonthCard = "UIMonthcard";

		// 弹框
		public const string MessageBox = "UI_MessageBox";
		/// <summary>
		/// SimpleMessageBox keeps the "UI_" form of MessageBox, while MessageBoxTitle does not.
		/// </summary>
		public const string SimpleMessageBox = "UI_SimpleMessageBox";
		public const string MessageBoxTitle = "UIMessageBoxTitle";

		/// <summary>
		/// Notice is "UINotice", while Marquee further down is "UI_Notice". The two differ only by
		/// the underscore.
		/// </summary>
		public const string Notice = "UINotice";
		public const string PopNotice = "UI_PopNotice";
		/// <summary>
		/// The green and red variants add a suffix to the PopNotice value.
		/// </summary>
		public const string PopNoticeGreen = "UI_PopNotice_green";
		public const string PopNoticeRed = "UI_PopNotice_red";

		public const string SystemNotice = "UISystemNotice";
		public const string Waiting = "UI_Waiting";
		public const string RewardPreview = "UI_Preview";
		public const string SignInRewardPreview = "UI_SignPreview";

		// 活动
		public const string Activity = "UI_Activity";
		public const string ActivityDetail = "UIActivityInfo";
		public const string ActivityMini = "UIGameActivity";

		//大厅
		public const string Hall = "ui_hall";
		public const string DonateCoin = "UIDonationcoin";
		public const string DonateCoinOperator = "UI_Donate";
		public const string DonateCoinRank = "UI_DonateRank";
		public const string OtherPlayerInfo = "UI_OtherPlayerInfo";

		// 背包
		public const string Bag = "UI_Bag";
		/// <summary>
		/// The item_ values here and in the mail, guild, avatar, title, flag and store groups name
		/// list entries, not whole screens.
		/// </summary>
		public const string Item_MailItem = "item_maill_attachment";
		/// <summary>
		/// This is the only value with a folder segment, so anything building a path from it gets a
		/// subpath.
		/// </summary>
		public const string Item_Detail = "Common/UI_ItemDetails";
		/// <summary>
		/// Title_Detail is "UI_DetailsTitle", while Treasure_Details further down is "UI_Details2".
		/// </summary>
		public const string Title_Detail = "UI_DetailsTitle";
		public const string Obtain_Item = "UI_Obtain";
		public const string BagItemSell = "UIBagSell";
		public const string OpenBox = "UI_Openbox";
		public const string BoxResult = "UIBagBoxResult";

		// 聊天
		public const string UIChat = "UI_Chat2";

		// 邮件
		public const string Mail = "UI_Mail";
		public const string Mail_Item = "item_mail";

		// 签到
		public const string MonthSignIn = "UI_Sign";

		// 好友
		public const string Friend_Add = "UI_FriendAdd";
		public const string Friend_Req = "UI_FriendReq";

		// 公会
		public const string Guild = "UI_Guild";
		public const string Guild_Create = "UI_GuildCreate";
		public const string Guild_Bulletin = "UI_GuildBulletin";
		public const string Guild_Member = "UI_GuildMember";
		public const string Guild_MemberSet = "UI_GuildMemberSet";
		public const string Guild_Apply = "UI_GuildApply";
		public const string Guild_BuildInfo = "UI_GuildLvUp";
		public const string Guild_BuildInvest = "UI_GuildLvFunds";
		public const string Guild_Exit = "UI_GuildExit";
		public const string Guild_Disband = "UI_GuildDisband";
		public const string GuildApplyFor = "UIGuildApplyFor";
		public const string GuildContribute = "UIGuildContribute";
		/// <summary>
		/// This constant's name is identical to its value, unlike its neighbours.
		/// </summary>
		public const string UIGuildExContribute = "UIGuildExContribute";
		public const string GuildContribute_Item = "item_guild_contribute";
		public const string GuildIntroduction = "UIGuildIntroduction";
		public const string GuildDeclaration = "UIGuildDeclaration";
		public const string GuildMemberMgr = "UIGuildMemberMgr";
		public const string GuildLevelUp = "UIGuildLevelUp";
		public const string GuildLog_Item = "item_guild_log";

		//头像
		public const string ChangeAvatar = "UIChangeAvatar";
		public const string Avatar_Item = "item_avatar";

		//称号
		public const string ModifyTitle = "UI_ModifyTitle";
		/// <summary>
		/// Holds the same text as the "item_title" child name that AchievementItemView looks up,
		/// but the shown code uses the two separately.
		/// </summary>
		public const string Title_Item = "item_title";

		// 国旗
		public const string ModifyCountry = "UIModifyCountry";
		public const string Country_Item = "item_flag";

		// 商城
		public const string Store = "UI_Store";
		public const string Store_Activity = "UIStoreActivity";
		public const string Store_ItemActivityPage = "item_store_content_page";
		public const string Store_ItemActivityItem = "item_store_activity";
		public const string Store_Batch = "UI_StoreBatch";
		public const string BankruptcyAid = "UI_BankruptAid";
		public const string Bankruptcy = "UI_Bankrupt";

		// 等级
		public const string LevelUp = "UI_LvUp";

		// VIP
		public const string Vip = "UI_PowerVip";
		public const string VipGift = "UIVipGift";

		// 角色信息
		public const string UserInfo = "UI_UserInfo";
		public const string UserInfoInit = "UI_InRole";
		public const string ModifyUserInfo = "UI_ModifyUserInfo";

		//任务
		public const string Task = "UI_Task";
		/// <summary>
		/// NewTask is "UITask_2", which differs in form from Task's "UI_Task".
		/// </summary>
		public const string NewTask = "UITask_2";
		/// <summary>
		/// AchievementView assigns this value to UIName and resolves its path with
		/// PathUtil.GetUIPath.
		/// </summary>
		public const string Achievement = "UIAchievement";

		// 排行榜
		public const string Rank = "UI_Rank";
		public const string ActivityRank = "UI_RankActivity";

		// 选择游戏
		public const string StartGame = "UIStartGame";
		public const string SelectGame = "UI_SelectGame";

		//房间
		public const string Room = "UI_Room";

		// 设置
		public const string Setting = "UI_Set";
		/// <summary>
		/// A numbered value, with no unnumbered "UI_Description" defined here.
		/// </summary>
		public const string GameHelp = "UI_Description_2";

		// 每日抽奖
		public const string DailyBuff = "UI_Buff";

		// 底部活动
		public const string More = "UIMore";

		public const string CardRecord = "UIFunctionRecord";
		public const string CardHistory = "UIFunctionHistory";
		public const string AutoPlay = "UIAutoPlay";

		public const string Social = "UI_Social";
		public const string EnemyBox = "UI_EnemiesBox";

		public const string Sale = "UI_Sale";

		/// <summary>
		/// MoonGirl and Midautumn hold the numbered values "UI_Activity_2" and "UI_Activity_1",
		/// which are distinct from Activity's "UI_Activity".
		/// </summary>
		public const string MoonGirl = "UI_Activity_2";

		public const string InquiryScore = "UI_ScoreInquiry";
		public const string Score = "UI_Score";
		public const string InviteMessage = "UI_InviteBox";
		public const string Work = "UI_Work";
		public const string WorkBox = "UI_WorkBox";
		public const string WorkCheck = "UI_WorkCheckOut";
		public const string Skill = "UI_Skill";
		public const string SkillUpgrade = "UI_SkillUp";
		public const string SkillReset = "UI_SkilReset";
		public const string Treasure = "UI_Treasure";
		public const string Treasure_Details = "UI_Details2";

		public const string Role = "UI_Role";
		public const string Role_Buy = "UI_RoleBuy";
		public const string Role_Event = "UI_RoleEvent";
		public const string Role_Help = "UI_RoleDescription";
		public const string RoleSkill = "UI_RoleUpgrade";

		public const string Cup = "UI_Cup";
		public const string Cup_Rank = "UI_CupTop100";
		public const string Cup_Sponsor = "UI_CupSponsor";
		public const string Cup_RewardRank = "UI_CupReward";
		public const string Cup_MessageBoard = "UI_CupMessage";
		public const string Cup_Help = "UI_CupHelp";

		public const string Coin_Less = "UI_CoinLess";

		/// <summary>
		/// Marquee is "UI_Notice", which is not the same as Notice's "UINotice".
		/// </summary>
		public const string Marquee = "UI_Notice";

		public const string SevenLogin = "UI_SignReward";
		public const string PurchaseReward = "UI_PurchaseReward";

		public const string Midautumn = "UI_Activity_1";

		public const string CoinGuide = "UI_BankruptTips";

		public const string TreasureGuide = "UI_TreasureGuide";

		public const string RoleGuide = "UI_RoleGuidance";

		public const string GuildTask = "UI_GuildTask";

		public const string Qualification = "UI_Qualification";

		/// <summary>
		/// The two history screens differ only in their numeric suffix.
		/// </summary>
		public const string MatchRoomHistory = "UI_HandRecord_1";
		public const string ScoreRoomHistory = "UI_HandRecord_2";

		public const string Compound = "UI_Composite";
		public const string CompoundHelp = "UI_CompositeRule";
		public const string CompoundBox = "UI_CompositeDecided";

		public const string MoneyTree = "UI_MoneyTree";
		public const string MoneyTreeExplain = "UI_MoneyTreeDescription";

		/// <summary>
		/// This value does not include the MoneyTree prefix that its constant name carries.
		/// </summary>
		public const string MoneyTreeChristmasRoleSkin = "UI_ChristmasRoleSkin";
	}
}
