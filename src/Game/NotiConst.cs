/*
 * Holds string keys that name table commands and view events, grouped by feature, with COMMAND_
 * keys near the VIEW_ keys of the same feature. Each value is the exact text of its own
 * identifier, so a key seen as a plain string maps straight back to its constant. As public const
 * fields, the values are fixed at compile time and copied into every place that uses them, so code
 * built against an older value keeps the old text until it is rebuilt. The class holds no state
 * and needs no call order; it only supplies names.
 */
using UnityEngine;

namespace Game{
    /// <summary>
    /// Every member is const and is reached through the class name, as in NotiConst.COMMAND_PLAY,
    /// so an instance is never needed.
    /// </summary>
    public class NotiConst{
		/// <summary>
		/// Open and close are two separate keys rather than one key with a flag, so the name alone
		/// tells the two requests apart.
		/// </summary>
		public const string COMMAND_COMMON_TABLE_OPEN					= "COMMAND_COMMON_TABLE_OPEN";	    // 打开指令
		public const string COMMAND_COMMON_TABLE_CLOSE					= "COMMAND_COMMON_TABLE_CLOSE";	    // 关闭指令
		public const string SOCKET_CONNECT_DISCONNECT					= "SOCKET_CONNECT_DISCONNECT";	    // 连接断开

		/// <summary>
		/// Most table keys carry the B2 tag, but VIEW_BT_TABLE_INIT_VIEW and
		/// VIEW_BT_TABLE_ON_CLICK_CONTINUE carry BT, and their values keep that tag, so a search
		/// for the B2 prefix will not find them.
		/// </summary>
		public const string COMMAND_B2_TABLE							= "COMMAND_B2_TABLE";				// b2牌桌指令
		public const string VIEW_BT_TABLE_INIT_VIEW						= "VIEW_BT_TABLE_INIT_VIEW";		// 初始化视图
		public const string VIEW_B2_TABLE_MAINTENANCE_MSG				= "VIEW_B2_TABLE_MAINTENANCE_MSG";	// 维护公告
		public const string VIEW_B2_TABLE_SET_USER_PROFILE				= "VIEW_B2_TABLE_SET_USER_PROFILE";	// 设置玩家头像数据
		public const string VIEW_B2_TABLE_UPDATE_USER_PROFILE			= "VIEW_B2_TABLE_UPDATE_USER_PROFILE";	// 更新玩家头像数据
		/// <summary>
		/// VIEW_JOIN_GAME_CONTINUE and VIEW_BT_TABLE_ON_CLICK_CONTINUE both describe a continue
		/// click, yet their text differs, so they are two distinct keys and cannot stand in for
		/// each other.
		/// </summary>
		public const string VIEW_JOIN_GAME_CONTINUE                     = "VIEW_JOIN_GAME_CONTINUE";    // 点击继续
		public const string VIEW_B2_TABLE_PLAYER_NEXT_CONTINUE			= "VIEW_B2_TABLE_PLAYER_NEXT_CONTINUE";	// 有人已经点击继续
		public const string VIEW_B2_TABLE_REQUEST_CONTINUE_RES			= "VIEW_B2_TABLE_REQUEST_CONTINUE_RES";	// 继续牌局返回成功
		public const string VIEW_B2_TABLE_ON_CLICK_EXIT					= "VIEW_B2_TABLE_ON_CLICK_EXIT";		// 退出按钮按下
		public const string VIEW_B2_TABLE_EXIT_SUCCESS					= "VIEW_B2_TABLE_EXIT_SUCCESS";		// 退出协议返回
		public const string VIEW_BT_TABLE_ON_CLICK_CONTINUE             = "VIEW_BT_TABLE_ON_CLICK_CONTINUE";			// 点击继续按钮

		public const string VIEW_B2_TABLE_ENTER_QUEUE					= "VIEW_B2_TABLE_ENTER_QUEUE";		// 麻将队列
		public const string VIEW_LAST_ONE_WARNING						= "VIEW_LAST_ONE_WARNING";			// 可以继续游戏的弹框(提示最后一轮)

		/// <summary>
		/// These keys are listed in the order of a round as their comments describe it: hand
		/// received, VS deal animation done, start, move request, move broadcast, small-round
		/// settlement, and game end.
		/// </summary>
		public const string VIEW_B2_TABLE_READY							= "VIEW_B2_TABLE_READY";					// 获得手牌开始摸牌
		public const string VIEW_B2_TABLE_ON_VS_EFFECT					= "VIEW_B2_TABLE_ON_VS_EFFECT";				// 发牌动画展示完毕(VS)
		/// <summary>
		/// The value is spelled exactly like the identifier, including TBALE, as with TABEL in the
		/// two move keys below, so a retyped string must copy that spelling to equal the constant.
		/// </summary>
		public const string VIEW_B2_TBALE_ON_START						= "VIEW_B2_TBALE_ON_START";					// 游戏开始
		public const string VIEW_B2_TABLE_ROOM_END						= "VIEW_B2_TABLE_ROOM_END";					// 游戏结束
		public const string VIEW_B2_TABLE_GAME_DEAL_END					= "VIEW_B2_TABLE_GAME_DEAL_END";			// 小局结算
		public const string VIEW_B2_TABEL_REQ_MOVE						= "VIEW_B2_TABEL_REQ_MOVE";					// 玩家请求出牌(时间超过回到牌圈)
		public const string VIEW_B2_TABEL_ALL_MOVE						= "VIEW_B2_TABEL_ALL_MOVE";					// 广播出牌

		/// <summary>
		/// Each TIPS key names one hand type for the hint filter, from straight flush down to pair.
		/// VIEW_B2_TABLE_TIPS_RESET, per its comment, clears the filter when a blank area is
		/// clicked or no card is chosen.
		/// </summary>
		public const string VIEW_B2_TABLE_TIPS_CARDS					= "VIEW_B2_TABLE_TIPS_CARDS";				// 判断提示过滤的牌型
		public const string VIEW_B2_TABLE_TIPS_STRAIGHT_FLUSH			= "VIEW_B2_TABLE_TIPS_STRAIGHT_FLUSH";		// 同花顺五张
		public const string VIEW_B2_TABLE_TIPS_FOUR_SINGLE				= "VIEW_B2_TABLE_TIPS_FOUR_SINGLE";			// 带一铁支
		public const string VIEW_B2_TABLE_TIPS_GOURD					= "VIEW_B2_TABLE_TIPS_GOURD";				// 葫芦
		public const string VIEW_B2_TABLE_TIPS_FLUSH					= "VIEW_B2_TABLE_TIPS_FLUSH";				// 同花五张
		public const string VIEW_B2_TABLE_TIPS_STRAIGHT					= "VIEW_B2_TABLE_TIPS_STRAIGHT";			// 顺子五张
		public const string VIEW_B2_TABLE_TIPS_THREE					= "VIEW_B2_TABLE_TIPS_THREE";				// 三张
		public const string VIEW_B2_TABLE_TIPS_PAIR						= "VIEW_B2_TABLE_TIPS_PAIR";				// 对子（单张）
		public const string VIEW_B2_TABLE_TIPS_RESET								= "VIEW_B2_TABLE_TIPS_RESET";				// 提示过滤重置（点击空白处或者没有选择任何牌）
		public const string VIEW_B2_TABLE_UPDATE_BTN_PLAY				= "VIEW_B2_TABLE_UPDATE_BTN_PLAY";			// 可选牌出牌了，设置出牌按钮是否可以出现
		public const string VIEW_B2_TABLE_ON_CLICK_CARD					= "VIEW_B2_TABLE_ON_CLICK_CARD";			// 点击某张牌，以便拿到一些筛选条件
		/// <summary>
		/// SEND_MOVE_REQ marks the local player starting a move request. SEND_MOVE_RES, by its
		/// comment, serves both a successful own move and incoming move broadcasts, so one key
		/// stands for more than one kind of event.
		/// </summary>
		public const string VIEW_B2_TABLE_SEND_MOVE_REQ					= "VIEW_B2_TABLE_SEND_MOVE_REQ";			// 自己玩家开始发送出牌请求
		public const string VIEW_B2_TABLE_SEND_MOVE_RES					= "VIEW_B2_TABLE_SEND_MOVE_RES";			// 出牌成功，结束倒计时;收到出牌广播，重置倒计时（几个广播出牌会共用）

		/// <summary>
		/// Sticker, gift, own-info, player add and remove, and invite keys for the table's social
		/// layer.
		/// </summary>
		public const string VIEW_B2_TABLE_SHOW_STICKER_UI				= "VIEW_B2_TABLE_SHOW_STICKER_UI";			// 显示贴纸界面
		public const string VIEW_B2_TABLE_GIVE_GIFT_UI					= "VIEW_B2_TABLE_GIVE_GIFT_UI";				// 显示送礼界面
		public const string VIEW_B2_TABLE_ME_INFO						= "VIEW_B2_TABLE_ME_INFO";					// 显示自己的个人信息
		public const string VIEW_B2_TABLE_UPDATE_REMOVE_PLAYER			= "VIEW_B2_TABLE_UPDATE_REMOVE_PLAYER";		// T人的广播
		public const string VIEW_B2_TABLE_UPDATE_ADD_PLAYER				= "VIEW_B2_TABLE_UPDATE_ADD_PLAYER";		// 添加的广播
		public const string VIEW_B2_TABLE_INVITE_NOTICE					= "VIEW_B2_TABLE_INVITE_NOTICE";			// 邀请

		/// <summary>
		/// The notebook keys cover a floating notice, a drop notice, the panel's show and hide
		/// pair, and an info update.
		/// </summary>
		public const string VIEW_B2_TABLE_MULTIPLE_NOTICE				= "VIEW_B2_TABLE_MULTIPLE_NOTICE";			// 日记本悬浮通知弹窗
		public const string VIEE_B2_TABLE_RADOM_MULTIPLE_NOTICE			= "VIEE_B2_TABLE_RADOM_MULTIPLE_NOTICE";		// 掉落日记本通知
		public const string VIEW_B2_TABLE_SHOW_MULTIPLE_PAN				= "VIEW_B2_TABLE_SHOW_MULTIPLE_PAN";		// 点击日记按钮展开
		public const string VIEW_B2_TABLE_HIDE_MULTIPLE_PAN				= "VIEW_B2_TABLE_HIDE_MULTIPLE_PAN";		// 玩家点击空白隐藏面板
		public const string VIEW_B2_TABLE_UPDATE_MULTIPLE_INFO			= "VIEW_B2_TABLE_UPDATE_MULTIPLE_INFO";		// 更新日记本信息
		public const string VIEW_B2_TABLE_HIDE_1STTIPS					= "VIEW_B2_TABLE_HIDE_1STTIPS";		// 隐藏上一局提示弹框

		public const string VIEW_B2_TABLE_AUTO_HIGH						= "VIEW_B2_TABLE_AUTO_HIGH";				// 从左边选第二张牌
		public const string VIEW_B2_TABLE_CLICK_EMPTY_ROOM				= "VIEW_B2_TABLE_CLICK_EMPTY_ROOM";
		public const string VIEW_B2_TABLE_CLICK_TREASURE				= "VIEW_B2_TABLE_CLICK_TREASURE";			// 收集宝箱
		/// <summary>
		/// The start and stop keys for auto play form a pair. VIEW_FUNC_AUTO_PLAY_INIT and
		/// VIEW_FUNC_CANCLE_AUTO_PLAY further down are separate strings, not aliases of these.
		/// </summary>
		public const string VIEW_B2_TABLE_START_AUTO_PLAY				= "VIEW_B2_TABLE_START_AUTO_PLAY";			// 开始自动托管
		public const string VIEW_B2_TABLE_STOP_AUTO_PLAY				= "VIEW_B2_TABLE_STOP_AUTO_PLAY";			// 取消自动托管
		public const string VIEW_B2_ROLE_TALENT_EFFECT_COIN				= "VIEW_B2_ROLE_TALENT_EFFECT_COIN";			// 点击了出牌玩家头像
		public const string VIEW_B2_TABLE_AUTO_NEXT_GAME				= "VIEW_B2_TABLE_AUTO_NEXT_GAME";			// 自动点击下一局
		/// <summary>
		/// COMMAND_PLAY and COMMAND_PLAY_DESTORY pair an opening key with a teardown key for the
		/// play screen.
		/// </summary>
		public const string COMMAND_PLAY								= "COMMAND_PLAY";
		public const string COMMAND_PLAY_DESTORY						= "COMMAND_PLAY_DESTORY";

		/// <summary>
		/// From here on, each feature pairs an opening COMMAND_ key with a closing key and then
		/// lists its VIEW_ keys: message, gift, round result, all result, record and history.
		/// </summary>
		public const string COMMAND_B2TABLE_MESSAGE                     = "COMMAND_B2TABLE_MESSAGE";
		public const string COMMAND_CLOSE_B2TABLE_MESSAGE               = "COMMAND_CLOSE_B2TABLE_MESSAGE";
		public const string VIEW_B2_TABLE_MESSAGE_TAB					= "VIEW_B2_TABLE_MESSAGE_TAB";
		public const string VIEW_B2_TABLE_MESSAGE_USE_EMOJI				= "VIEW_B2_TABLE_MESSAGE_USE_EMOJI";
		public const string VIEW_B2_TABLE_MESSAGE_USE_TEXT				= "VIEW_B2_TABLE_MESSAGE_USE_TEXT";
		public const string VIEW_B2_TABLE_MESSAGE_NOTI_USE				= "VIEW_B2_TABLE_MESSAGE_NOTI_USE";

		public const string COMMAND_B2TABLE_GIFT               			= "COMMAND_B2TABLE_GIFT";
		public const string COMMAND_CLOSE_B2TABLE_GIFT		         	= "COMMAND_CLOSE_B2TABLE_GIFT";
		public const string VIEW_B2_TABLE_GIFT_INIT						= "VIEW_B2_TABLE_GIFT_INIT";
		public const string VIEW_B2_TABLE_GIFT_USE						= "VIEW_B2_TABLE_GIFT_USE";
		public const string VIEW_B2_TABLE_SEND_GIFT_RES					= "VIEW_B2_TABLE_SEND_GIFT_RES";

		/// <summary>
		/// The opening key is spelled B2TBALE while its closing key uses B2TABLE, so the pair does
		/// not share one prefix.
		/// </summary>
		public const string COMMAND_B2TBALE_ROUND_RESULT				= "COMMAND_B2TBALE_ROUND_RESULT";
		public const string COMMAND_CLOSE_B2TABLE_ROUND_RESULT			= "COMMAND_CLOSE_B2TABLE_ROUND_RESULT";
		public const string VIEW_B2TABLE_ROUND_RESULT_INIT				= "VIEW_B2TABLE_ROUND_RESULT_INIT";
		public const string VIEW_B2_RESULT_GO_HALL						= "VIEW_B2_RESULT_GO_HALL";

		/// <summary>
		/// The closing key here uses COLSE in both its name and its value.
		/// </summary>
		public const string COMMAND_B2TABLE_ALL_RESULT					= "COMMAND_B2TABLE_ALL_RESULT";
		public const string COMMAND_COLSE_B2TABLE_ALL_RESULT			= "COMMAND_COLSE_B2TABLE_ALL_RESULT";
		public const string VIEW_B2TABLE_RESULT_INIT					= "VIEW_B2TABLE_RESULT_INIT";

		public const string COMMAND_FUNC_RECORD							= "COMMAND_FUNC_RECORD";
		public const string COMMAND_FUNC_CLOSE_RECORD					= "COMMAND_FUNC_CLOSE_RECORD";
		public const string VIEW_FUNC_RECORD_INIT						= "VIEW_FUNC_RECORD_INIT";
		public const string VIEW_FUNC_PLAY_CARDS						= "VIEW_FUNC_PLAY_CARDS";

		public const string COMMAND_FUNC_HISTORY						= "COMMAND_FUNC_HISTORY";
		public const string COMMAND_FUNC_CLOSE_HISTORY					= "COMMAND_FUNC_CLOSE_HISTORY";
		public const string VIEW_FUNC_HISTORY_INIT						= "VIEW_FUNC_HISTORY_INIT";

		public const string VIEW_FUNC_AUTO_PLAY_INIT					= "VIEW_FUNC_AUTO_PLAY_INIT";
		public const string VIEW_FUNC_CANCLE_AUTO_PLAY					= "VIEW_FUNC_CANCLE_AUTO_PLAY";


		/// <summary>
		/// Friend-table keys: a kick request and its notice when others back the kick, a dissolve
		/// notice for receivers, and a start notice.
		/// </summary>
		public const string COMMAND_PERSONAL							= "COMMAND_PERSONAL";				// 朋友局指令
		public const string VIEW_PERSONAL_TABLE_KICK					= "VIEW_PERSONAL_TABLE_KICK";		// 开始踢玩家
		public const string VIEW_PERSONAL_TABLE_KICK_NOTICE				= "VIEW_PERSONAL_TABLE_KICK_NOTICE";		// 开始踢玩家的响应协议回来，有人伸出援助之手支持T人
		public const string VIEW_PERSONAL_TABLE_DISSOLVE_NOTICE			= "VIEW_PERSONAL_TABLE_DISSOLVE_NOTICE";		// 有人发起解散的协议---接收者
		public const string VIEW_PERSONAL_TABLE_START_NOTICE			= "VIEW_PERSONAL_TABLE_START_NOTICE";		// 开始牌局

		/// <summary>
		/// COMMAND_INVITE_FRIEND and its result key; the invite-message keys follow as a separate
		/// group.
		/// </summary>
		public const string COMMAND_INVITE_FRIEND						= "COMMAND_INVITE_FRIEND";			// 邀请好友指令
		public const string VIEW_INVITE_FRIEND_INVITE_RES				= "VIEW_INVITE_FRIEND_INVITE_RES";	// 请求返回结果

		/// <summary>
		/// The value differs from COMMAND_INVITE_FRIEND. Listeners on either constant
		/// receive only their own command.
		/// </summary>
		public const string COMMAND_INVITE_MESSAGE                      = "COMMAND_INVITE_MESSAGE";      // 邀请通知
		public const string VIEW_INVITE_MESSAGE_INVITE_RESPONSE			= "VIEW_INVITE_MESSAGE_INVITE_RESPONSE";	// 邀请信息响应协议
		/// <summary>
		/// The NOTICE variant, by its comment, is the response sent once the inviter appears, and
		/// it differs from the plain response key.
		/// </summary>
		public const string VIEW_INVITE_MESSAGE_INVITE_RESPONSE_NOTICE  = "VIEW_INVITE_MESSAGE_INVITE_RESPONSE_NOTICE";//邀请信息响应协议(邀请者出现)
    }
}
