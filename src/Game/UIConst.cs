using UnityEngine;
using UnityEngine.UI;

namespace Game{
	/// <summary>
	/// Screen keys are passed to the UI system. A key has to match its screen asset name exactly,
	/// and the key does not always match the constant, as with InviteFriend mapping to "UI_Online".
	/// </summary>
	public class UIConst{
		/// <summary>
		/// 通用牌桌界面
		/// </summary>
		public const string CommonTable = "UI_CommonTable";
		/// <summary>
		/// 经典十三张牌桌界面
		/// </summary>
		public const string ClassicTable = "UI_ClassicTable";
        /// <summary>
		/// 锦标赛牌桌界面
		/// </summary>
		public const string CupTable = "UI_CupTable";
        /// <summary>
		/// 私人牌桌界面
		/// </summary>
		public const string PersonalTable = "UI_PersonalTable";
		/// <summary>
		/// 邀请好友
		/// </summary>
		public const string InviteFriend = "UI_Online";
		/// <summary>
		/// 积分结算界面
		/// </summary>
		public const string Result = "UI_Result2";
		/// <summary>
		/// 对其他玩家赠送礼物
		/// </summary>
		public const string OtherPlayerGift = "UI_GiveGift";
		/// <summary>
		/// 完成游戏的弹窗
		/// </summary>
		public const string ResultPopWin = "UI_ResultPopWin";
		/// <summary>
		/// This chat panel key has no doc comment.
		/// </summary>
		public const string ChatTable = "UI_ChatTable";
		/// <summary>
		/// 炸弹复仇主题
		/// </summary>
		public const string RevengeEffect = "UI_Revenge";
		/// <summary>
		/// 至尊皇帝主题
		/// </summary>
		public const string SkillRegal = "UI_SkillRegal";
		/// <summary>
		/// 出牌的牌桌
		/// </summary>
		public const string Play = "UI_Play";
		/// <summary>
		/// 玩家的个人信息
		/// </summary>
		public const string MePlayerInfo = "UI_MePlayInfo";
    }
}
