/*
 * Defines the string keys that name UI commands and notifications for the hall client, grouped by
 * region into hall, bag, profile, mail, VIP, sticker, store, welfare, guild, social, task,
 * matching, chat, loading, settings and several life and event features. Every member is a public
 * const string, so the compiler copies each value into any assembly that uses it, and changing a
 * value means rebuilding those assemblies. Keys named COMMAND_ mostly open or close a screen,
 * VIEW_ keys mostly initialise, update or respond inside one, and _REQ and _RES names separate an
 * outgoing request from its reply. Regions only fold the editor view and have no effect on the
 * compiled class.
 */
namespace Hall
{
    /// <summary>
    /// The class has only constant members and no state, and C# only allows constants to be read
    /// through the class name, so creating an instance gains nothing. The identifier and the string
    /// value are separate things: in many members below they differ in wording, prefix or casing,
    /// and only the value reaches the running program. Any key built, logged or compared as text
    /// has to reproduce the value exactly, character for character and case for case.
    /// </summary>
    public class NotiConst
    {
        #region 通用
        /// <summary>
        /// In this first group each value equals its identifier except the battery key below, so a
        /// text search for the name also finds the value here.
        /// </summary>
        public const string VIEW_INIT_COIN_GEN = "VIEW_INIT_COIN_GEN";//界面初始图标位置
        public const string VIEW_UPDATE_COIN_GEN = "VIEW_UPDATE_COIN_GEN";//更新界面资源
        public const string VIEW_CURRENCY_ANIMATION = "VIEW_CURRENCY_ANIMATION";//界面资源图标动画

        /// <summary>
        /// The value is "VIEW_SDK_CHANGE_LEVEL", not the identifier's text; the word BATTERY and
        /// the second LEVEL appear only in the name, so a search or match on the battery wording
        /// will not find this key.
        /// </summary>
        public const string VIEW_SDK_BATTERY_LEVEL_CHANGE_LEVEL = "VIEW_SDK_CHANGE_LEVEL";//sdk  电池电量状态赋值
        public const string VIEW_SDK_NET_SIGNAL_CHANGE = "VIEW_SDK_NET_SIGNAL_CHANGE";//sdk 设置网络信号
        /// <summary>
        /// VIEW_CURRENCY_UPDATE and VIEW_CURRENCY_ANIMATION both concern currency display but hold
        /// distinct values, as does BAG_VIEW_CURRENCY in the bag region; one cannot stand in for
        /// another.
        /// </summary>
        public const string VIEW_CURRENCY_UPDATE = "VIEW_CURRENCY_UPDATE";//更新计价货币
        /// <summary>
        /// Race update key in the common region; the limited-time event keys under COMMAND_CUP have
        /// their own values, so this key and VIEW_CUP_UPDATE_INFO are not interchangeable.
        /// </summary>
        public const string VIEW_RACE_UPDATE = "VIEW_RACE_UPDATE"; // 更新赛事后的通知
        #endregion

        #region UI顶层
        /// <summary>
        /// Top-layer pair: the COMMAND_ key is described as the top-layer operation and the VIEW_
        /// key as its init, following the shape repeated per screen in the rest of the class.
        /// </summary>
        public const string COMMAND_UI_TOPVIEW = "COMMAND_UI_TOPVIEW";//UI顶层操作
        public const string VIEW_UI_TOP_INIT_VIEW = "VIEW_UI_TOP_INIT_VIEW";//初始化顶层界面
        #endregion

        #region 大厅
        /// <summary>
        /// COMMAND_CLOSE_HALL here and VIEW_HALL_CLOSE further down carry the same comment meaning
        /// close the hall, but their values differ, so they are not aliases and the one used must
        /// match the receiving side.
        /// </summary>
        public const string COMMAND_HALL = "COMMAND_HALL";//打开大厅
        public const string COMMAND_CLOSE_HALL = "COMMAND_CLOSE_HALL";//关闭大厅
        public const string VIEW_HALL_INIT_VIEW = "VIEW_HALL_INIT_VIEW";//初始化大厅
        /// <summary>
        /// Only the comment says this concerns whether the hall is shown; the constant is just the
        /// text "VIEW_HALL_ACTIVE" and fixes neither the type nor the meaning of any payload sent
        /// with it.
        /// </summary>
        public const string VIEW_HALL_ACTIVE = "VIEW_HALL_ACTIVE";//大厅是否显示

        public const string VIEW_HALL_SEND_SYS_MSG = "VIEW_HALL_SEND_SYS_MSG";//收到系统消息
        public const string VIEW_UPDATE_MAIL_TIPS = "VIEW_UPDATE_MAIL_TIPS"; // 更新邮件提示

        /// <summary>
        /// Unlike its neighbours, this value puts "ui_" before the upper-case name, so the literal
        /// text "VIEW_HALL_UPDATE_INFO" would not match it.
        /// </summary>
        public const string VIEW_HALL_UPDATE_INFO = "ui_VIEW_HALL_UPDATE_INFO";//更新信息
        public const string VIEW_HALL_POP_WINDOW = "VIEW_HALL_POP_WINDOW";//大厅排队弹窗
        /// <summary>
        /// The three hall button tip keys each name one button (task, money tree, welfare); the
        /// task feature also has VIEW_TASK_TIPS_NUM with the lower-case value "view_task_tips_num",
        /// a different key from this one.
        /// </summary>
        public const string VIEW_HALL_TASK_TIPS_NUM = "VIEW_HALL_TASK_TIPS_NUM"; // 任务按钮提示
        public const string VIEW_HALL_MONEY_TREE_TIPS_NUM = "VIEW_HALL_MONEY_TREE_TIPS_NUM"; // 摇钱树按钮提示
        public const string VIEW_HALL_BOON_TIPS_NUM = "VIEW_HALL_BOON_TIPS_NUM";//福利按钮提示
        /// <summary>
        /// Go-to-game and quick-play are separate keys with separate values, although both lead
        /// toward play.
        /// </summary>
        public const string VIEW_HALL_GOTO_GAME = "VIEW_HALL_GOTO_GAME";//进入游戏层
        public const string VIEW_HALL_QUICK_PLAY = "VIEW_HALL_QUICK_PLAY"; // 快速开玩
        public const string VIEW_HALL_CHAT_MESSAGE = "VIEW_HALL_CHAT_MESSAGE";//大厅聊天消息
        public const string SELECT_COUNTRY = "SELECT_COUNTRY";//选择国籍
        /// <summary>
        /// The value is plain "USER_INFO_VIEW" with no VIEW_ or COMMAND_ prefix; the profile region
        /// also has COMMAND_USER_INFO, whose comment likewise speaks of opening the profile window,
        /// and the two values differ.
        /// </summary>
        public const string USER_INFO_VIEW = "USER_INFO_VIEW";//打开或者关闭个人信息窗口
        public const string VIEW_HALL_ANNOUNCEMEN = "VIEW_HALL_ANNOUNCEMEN";//公告
        public const string VIEW_HALL_NOTIFICATION = "VIEW_HALL_NOTIFICATION";//活动预告
        /// <summary>
        /// VIEW_OPEN and VIEW_CLOSE are single generic keys that, per their comments, cover the
        /// floating window, announcements and activity previews alike; the key itself does not say
        /// which of the three is meant.
        /// </summary>
        public const string VIEW_OPEN = "VIEW_OPEN";//打开消息窗口（飘窗，公告，活动预告）
        public const string VIEW_CLOSE = "VIEW_CLOSE";//关闭消息窗口（飘窗，公告，活动预告）
        public const string VIEW_HALL_RESET_TIME = "VIEW_HALL_RESET_TIME";//刷新时间
        public const string VIEW_HALL_OFFER_NUM = "VIEW_HALL_OFFER_NUM";//限时特惠倒计时显示
        /// <summary>
        /// Key for the account being taken over by another login; it is a value separate from both
        /// hall close keys.
        /// </summary>
        public const string VIEW_HALL_USER_KICKED = "VIEW_HALL_USER_KICKED";//被顶号
        public const string VIEW_HALL_CLOSE = "VIEW_HALL_CLOSE";//关闭大厅
        /// <summary>
        /// Checks the queue of pop-up windows; VIEW_HALL_POP_WINDOW above names the queued pop-up
        /// itself, and the two keys have different values.
        /// </summary>
        public const string VIEW_HALL_CHECK_VIEW_QUEUE = "VIEW_HALL_CHECK_VIEW_QUEUE";//检查需要弹出的弹窗队列
        public const string VIEW_HALL_MASK_SOCIAL_STATE = "VIEW_HALL_MASK_SOCIAL_STATE";//是否屏蔽社交信息
        /// <summary>
        /// Sale icon and sale info are separate keys here, and the sale region further down has its
        /// own VIEW_SALE_UPDATE_INFO, again a different value.
        /// </summary>
        public const string VIEW_HALL_UPDATE_SALE_ICON = "VIEW_HALL_UPDATE_SALE_ICON";//刷新促购icon
        public const string VIEW_HALL_UPDATE_SALE_INFO = "VIEW_HALL_UPDATE_SALE_INFO";//刷新促购host
        public const string VIEW_HALL_MAINTENANCE_MSG = "VIEW_HALL_MAINTENANCE_MSG";//维护消息
        public const string VIEW_HALL_INVITE_NOTICE = "VIEW_HALL_INVITE_NOTICE"; // 好友邀请信息
        public const string VIEW_HALL_CUP_STATE = "VIEW_HALL_CUP_STATE"; // 公益赛按钮状态
        /// <summary>
        /// This key has no comment; going by its name it concerns the seven-day login button, whose
        /// screen keys sit in the seven-day login region near the end.
        /// </summary>
        public const string VIEW_HALL_HIDE_SEVEN_LOGIN_BTN = "VIEW_HALL_HIDE_SEVEN_LOGIN_BTN";
        /// <summary>
        /// Hall-side state key for the mid-autumn button; the mid-autumn screen itself uses
        /// COMMAND_MIDAUTUMN and VIEW_MIDAUTUMN_SHOW_VIEW, both distinct from this.
        /// </summary>
        public const string VIEW_HALL_MIDAUTUMN_BTN_STATE = "VIEW_HALL_MIDAUTUMN_BTN_STATE"; // 中秋节活动按钮状态

        #endregion

        #region 背包
        /// <summary>
        /// Bag keys switch to lower-case values with a "ui_" prefix, but the remove key below uses
        /// "view_" and the scene key uses no prefix at all, so the prefix cannot be inferred from
        /// the identifier.
        /// </summary>
        public const string BAG_VIEW = "ui_bag_view";
        public const string BAG_VIEW_REMOVE = "view_bag_remove";

        /// <summary>
        /// The value ends in "tag" while the identifier ends in TAP; only "ui_bag_view_tag" is the
        /// key.
        /// </summary>
        public const string BAG_VIEW_TAP = "ui_bag_view_tag";
        public const string BAG_VIEW_OPEN_BOX_UI = "ui_bag_view_open_box_ui";
        public const string BAG_VIEW_ON_USE_ITEM = "ui_bag_view_on_use_item";
        public const string BAG_VIEW_CURRENCY = "ui_bag_view_currency";
        public const string BAG_VIEW_INIT = "ui_bag_view_init";
        /// <summary>
        /// The identifier begins with Bag in mixed case, unlike its neighbours, and the value ends
        /// at "result" without "item"; C# identifiers are case-sensitive, so writing
        /// BAG_VIEW_RESULT_ITEM would not refer to this constant.
        /// </summary>
        public const string Bag_VIEW_RESULT_ITEM = "ui_bag_view_result";
        /// <summary>
        /// Per its comment, tied to scene updates so the items in the scene can be handled; the
        /// value has no "ui_" prefix, unlike most bag keys.
        /// </summary>
        public const string BAG_VIEW_CUR_SCENE_UPDATE = "bag_view_cur_scene_update";//场景更新的时候会调用一个函数处理场景里面的物品

        /// <summary>
        /// Open-box group: the open, close and init keys share the stem "ui_open_box_", but the
        /// result key is "ui_close_box_result", so a prefix match on "ui_open_box_" would miss it.
        /// </summary>
        public const string BAG_OPEN_BOX_VIEW = "ui_open_box_view";
        public const string BAG_OPEN_BOX_CLOSE_VIEW = "ui_open_box_close_view";
        public const string BAG_OPEN_BOX_INIT = "ui_open_box_init";
        public const string BAG_CLOSE_BOX_RESULT = "ui_close_box_result";

        /// <summary>
        /// Sell group: four keys sharing the stem "ui_bag_sell_", each value dropping the ITEM word
        /// that the identifiers carry.
        /// </summary>
        public const string BAG_ITEM_SELL_VIEW = "ui_bag_sell_view";
        public const string BAG_ITEM_SELL_VIEW_REMOVE = "ui_bag_sell_view_remove";
        public const string BAG_ITEM_SELL_VIEW_INIT = "ui_bag_sell_view_init";
        public const string BAG_ITEM_SELL_CLICK = "ui_bag_sell_click";

        #endregion

        #region 个人信息
        /// <summary>
        /// Opens the profile window by comment, as USER_INFO_VIEW in the hall region also does; the
        /// two values differ.
        /// </summary>
        public const string COMMAND_USER_INFO = "COMMAND_USER_INFO";//打开个人信息窗口

        public const string VIEW_USER_MODIFY_INFO_TAB_NAME = "VIEW_USER_MODIFY_INFO_TAB_NAME";//修改名字
        public const string VIEW_USER_MODIFY_INFO_TAB_AVATAR = "VIEW_USER_MODIFY_INFO_TAB_AVATAR";//修改头像
        /// <summary>
        /// Toggles the extra edit buttons, separate from the name and avatar tab keys above it.
        /// </summary>
        public const string VIEW_USER_MODIFY_INFO_ACTIVE = "VIEW_USER_MODIFY_INFO_ACTIVE";//开关更多修改按钮

        /// <summary>
        /// The click key and its _RES reply share one comment, but the _RES value is a distinct
        /// string, so a request and its reply stay apart.
        /// </summary>
        public const string VIEW_USER_RENAME_ON_CLICK = "VIEW_USER_RENAME_ON_CLICK";//修改名字
        public const string VIEW_USER_RENAME_ON_CLICK_RES = "VIEW_USER_RENAME_ON_CLICK_RES";//修改名字




        /// <summary>
        /// Opens the avatar-change window from the profile side; COMMAND_CHANGE_AVATAR in the
        /// avatar region is described the same way and holds a different value.
        /// </summary>
        public const string VIEW_USER_CHANGE_AVATAR_ON_CLICK = "VIEW_USER_CHANGE_AVATAR_ON_CLICK";//打开修改头像窗口

        /// <summary>
        /// Data, avatar, flag and title update keys for the profile window, one per part of the
        /// display, so a single change can be sent without refreshing the whole window.
        /// </summary>
        public const string VIEW_USER_INFO_SET_DATA = "VIEW_USER_INFO_SET_DATA"; //设置数据
        public const string VIEW_USER_INFO_UPDATE_AVATAR = "VIEW_USER_INFO_UPDATE_AVATAR";//更新头像
        public const string VIEW_USER_INFO_UPDATE_FLAG = "VIEW_USER_INFO_UPDATE_FLAG";//更新国旗
        public const string VIEW_USER_INFO_UPDATE_TITLE = "VIEW_USER_INFO_UPDATE_TITLE";//更新称谓

        #endregion

        #region 修改个人信息
        /// <summary>
        /// The region is titled modify profile, but both comments speak of the rename screen; the
        /// values follow the identifiers.
        /// </summary>
        public const string COMMAND_MODIFY_USER_INFO = "COMMAND_MODIFY_USER_INFO";//打开修改名字界面
        public const string COMMAND_MODIFY_CLOSE_USER_INFO = "COMMAND_MODIFY_CLOSE_USER_INFO";//关闭修改名字界面
        #endregion

        #region 称谓
        public const string COMMAND_TITLE = "COMMAND_TITLE"; // 打开称谓界面
        public const string COMMAND_CLOSE_TITLE = "COMMAND_CLOSE_TITLE"; // 关闭称谓界面
        public const string VIEW_USER_TITLE_INIT = "VIEW_USER_TITLE_INIT"; // 称谓界面初始化
        public const string VIEW_USER_TITLE_GET = "VIEW_USER_TITLE_GET"; //已经获取称谓
        public const string VIEW_USER_TITLE_UN_GET = "VIEW_USER_TITLE_UN_GET"; // 未获取称谓
        /// <summary>
        /// Both the identifier and the value are spelled with VIRE and SENG, so any reference, in
        /// code or as text, must keep that spelling.
        /// </summary>
        public const string VIRE_USER_TITLE_SENG_UPDATE = "VIRE_USER_TITLE_SENG_UPDATE"; // 发送称谓更新
        public const string VIEW_TITLE_TAB_ON = "VIEW_TITLE_TAB_ON"; // 称谓选中
        #endregion

        #region 头像
        /// <summary>
        /// The COMMAND_ open and close keys pair with the VIEW_ init and hit keys for the avatar
        /// picker.
        /// </summary>
        public const string COMMAND_CHANGE_AVATAR = "COMMAND_CHANGE_AVATAR";//打开更换头像窗口
        public const string COMMAND_CLOSE_CHANGE_AVATAR = "COMMAND_CLOSE_CHANGE_AVATAR";//关闭更换头像窗口


        public const string VIEW_CHANGE_AVATAR_INIT = "VIEW_CHANGE_AVATAR_INIT"; //初始化
        public const string VIEW_CHANGE_AVATAR_HIT = "VIEW_CHANGE_AVATAR_HIT"; //选择某个头像
        #endregion

        #region 辅助
        /// <summary>
        /// Per its comment, selects the matching server for the AI assist; it is the only key in
        /// its region.
        /// </summary>
        public const string VIEW_USER_BUFF_CLICK_AI_AUTO = "VIEW_USER_BUFF_CLICK_AI_AUTO"; // AI辅助选择对应的服务器 
        #endregion

        #region 初始化玩家信息
        /// <summary>
        /// Character setup keys: init, gender select, a random-name request and reply, an init-info
        /// request and reply, then a rename update.
        /// </summary>
        public const string COMMAND_INIT_USER_INFO = "COMMAND_INIT_USER_INFO";//初始化角色窗口

        public const string VIEW_USER_INFO_INIT_VIEW = "VIEW_USER_INFO_INIT_VIEW";//初始化角色界面
        public const string VIEW_USER_INFO_SELECT_GENDER = "VIEW_USER_INFO_SELECT_GENDER"; // 初始化选择性别
        /// <summary>
        /// Random nickname request and reply: the values differ only in the final REQ or RES, so
        /// that suffix carries the whole distinction.
        /// </summary>
        public const string VIEW_USER_INFO_RANDOM_NAME_REQ = "VIEW_USER_INFO_RANDOM_NAME_REQ";//请求随机昵称
        public const string VIEW_USER_INFO_RANDOM_NAME_RES = "VIEW_USER_INFO_RANDOM_NAME_RES";//返回随机昵称

        public const string VIEW_USER_INFO_INIT_INFO_REQ = "VIEW_USER_INFO_INIT_INFO_REQ";//请求初始化昵称
        public const string VIEW_USER_INFO_INIT_INFO_RES = "VIEW_USER_INFO_INIT_INFO_RES";//返回初始化昵称
        /// <summary>
        /// Distinct from VIEW_USER_RENAME_ON_CLICK in the profile region; the values do not
        /// overlap.
        /// </summary>
        public const string VIEW_USER_INFO_RENAME_UPDATE = "VIEW_USER_INFO_RENAME_UPDATE";//修改昵称
        #endregion

        #region 邮件
        /// <summary>
        /// Mail keys: an open and close command pair, list init and update, open-state sending, an
        /// attachment claim request and reply, and tab change.
        /// </summary>
        public const string COMMAND_MAIL = "COMMAND_MAIL";//打开邮件窗口
        public const string COMMAND_CLOSE_MAIL = "COMMAND_CLOSE_MAIL";//关闭邮件窗口

        public const string VIEW_MAIL_UPDATE_LIST = "VIEW_MAIL_UPDATE_LIST";//更新列表
        public const string VIEW_MAIL_INIT = "VIEW_MAIL_INIT";//初始化列表

        public const string VIEW_MAIL_SEND_OPEN = "VIEW_MAIL_SEND_OPEN"; //发送状态改变
        /// <summary>
        /// The attachment claim request; its reply adds _RES to the same value.
        /// </summary>
        public const string VIEW_MAIL_GET_ATTACHMENTS = "VIEW_MAIL_GET_ATTACHMENTS";//发包领取附件
        public const string VIEW_MAIL_GET_ATTACHMENTS_RES = "VIEW_MAIL_GET_ATTACHMENTS_RES";//收到收到附件
        public const string VIEW_MAIL_TAB_CHANGE = "VIEW_MAIL_TAB_CHANGE";//邮件tab改变
        #endregion

        #region VIP
        /// <summary>
        /// The open key's value starts "view_" while the close key's starts "command_", so the
        /// prefix in the value does not follow the identifier; the update key adds "ui_" as well.
        /// </summary>
        public const string COMMAND_VIP = "view_vip";//打开VIP界面
        public const string COMMAND_CLOSE_VIP = "command_close_vip";//关闭VIP界面
        public const string VIEW_VIP_INIT = "view_vip_init";//初始化VIP界面
        public const string VIEW_VIP_BUY = "view_vip_buy";//购买VIP
        public const string VIEW_VIP_UPDATE = "ui_view_vip_update";//VIP信息更新
        #endregion

        #region VIP礼包
        /// <summary>
        /// VIP gift keys use upper-case values, unlike the lower-case VIP keys just above, even
        /// though the features sit side by side.
        /// </summary>
        public const string COMMAND_VIP_GIFT = "COMMAND_VIP_GIFT";//打开VIP礼包
        public const string COMMAND_CLOSE_VIP_GIFT = "COMMAND_CLOSE_VIP_GIFT";//关闭VIP礼包
        public const string VIEW_VIP_GIFT_INIT = "VIEW_VIP_GIFT_INIT";//初始化VIP礼包
        #endregion
        #region 贴纸
        /// <summary>
        /// Sticker keys use lower-case values whose "view_" or "command_" prefix matches the
        /// identifier's.
        /// </summary>
        public const string COMMAND_STICKER = "command_sticker";//打开贴纸界面
        public const string COMMAND_CLOSE_STICKER = "command_close_sticker";//关闭贴纸界面
        public const string VIEW_STICKER_INIT = "view_sticker_init";//贴纸界面初始化
        public const string VIEW_STICKER_DEFSYN = "view_sticker_def_syn";//贴纸防御同步
        /// <summary>
        /// The identifier is spelled UDATE while the value reads "view_sticker_update_list".
        /// </summary>
        public const string VIEW_STICKER_UDATE_LIST = "view_sticker_update_list";//有新的贴纸

        /// <summary>
        /// This draw request and reply belong to the sticker screen; the draw screen below has its
        /// own VIEW_STICKER_DRAW_DRAW_REV_MSG, a different key.
        /// </summary>
        public const string VIEW_STICKER_SEND_DRAW = "view_sticker_send_draw";//发送抽取
        public const string VIEW_STICKER_SEND_DRAW_RES = "view_sticker_send_draw_res";//收到抽取

        #endregion

        #region 升级贴纸
        public const string COMMAND_UPGRADE_STICKER = "command_upgrade_sticker";//打开升级贴纸界面
        public const string COMMAND_UPGRADE_CLOSE_STICKER = "command_upgrade_close_sticker";//关闭升级贴纸界面
        /// <summary>
        /// The init value is "view_upgrade_init_view", without the sticker word that the identifier
        /// carries.
        /// </summary>
        public const string VIEW_STICKER_UPGRADE_INIT_VIEW = "view_upgrade_init_view";//升级贴纸界面初始化

        /// <summary>
        /// Equipment set request and reply share one comment; only the "_res" suffix separates
        /// them.
        /// </summary>
        public const string VIEW_STICKER_SEND_SET = "view_sticker_send_set";//装备配置
        public const string VIEW_STICKER_SEND_SET_RES = "view_sticker_send_set_res";//装备配置

        public const string VIEW_STICKER_SEND_UPGRADE = "view_sticker_send_upgrade";//发送升级
        public const string VIEW_STICKER_SEND_UPGRADE_RES = "view_sticker_send_upgrade_res";//升级结果

        /// <summary>
        /// Speed-upgrade request and reply, distinct from the plain upgrade pair above.
        /// </summary>
        public const string VIEW_STICKER_SEND_SPEED_UPGRADE = "view_sticker_send_speed_upgrade";//发送加速升级
        public const string VIEW_STICKER_SEND_SPEED_UPGRADE_RES = "view_sticker_send_speed_upgrade_res";//加速升级结果


        public const string VIEW_STICKER_OPEN_PREVIEW = "view_sticker_open_preview"; //预览配置
        #endregion
        #region 贴纸抽取
        /// <summary>
        /// Named COMMAND_ but valued with "view_"; the open value spells "stciker" while the close
        /// value spells "sticker", and each must be matched exactly as written.
        /// </summary>
        public const string COMMAND_STICKER_DRAW = "view_stciker_draw";//打开抽取贴纸
        public const string COMMAND_CLOSE_STICKER_DRAW = "view_close_sticker_draw";//关闭抽取贴纸
        public const string VIEW_STICKER_DRAW_INIT_VIEW = "view_sticker_draw_init_view";//抽取贴纸界面初始化
        public const string VIEW_STICKER_DRAW_DRAW_REV_MSG = "view_sticker_draw_draw_rev_msg";//抽取 
        #endregion
        #region 贴纸打造
        /// <summary>
        /// Same shape as the draw keys: "view_stciker_make" to open and "view_close_sticker_make"
        /// to close.
        /// </summary>
        public const string COMMAND_STICKER_MAKE = "view_stciker_make";//打开打造贴纸
        public const string COMMAND_CLOSE_STICKER_MAKE = "view_close_sticker_make";//关闭打造贴纸
        public const string VIEW_STICKER_MAKE_INIT_VIEW = "view_sticker_make_init_view";//打造贴纸界面初始化
        public const string VIEW_STICKER_SEND_MAKE_REQ = "view_sticker_send_make_req";//发送打造请求
        public const string VIEW_STICKER_SEND_MAKE_RES = "view_sticker_send_make_res";//发送打造响应
        #endregion
        #region 贴纸预览
        /// <summary>
        /// The open value again spells "stciker", and the init value has "PREVIEW" in upper case
        /// inside an otherwise lower-case string.
        /// </summary>
        public const string COMMAND_STICKER_PREVIEW = "view_stciker_preview";//打开贴纸预览
        public const string COMMAND_CLOSE_STICKER_PREVIEW = "view_close_sticker_preview";//关闭贴纸预览
        public const string VIEW_STICKER_PREVIEW_INIT_VIEW = "view_sticker_PREVIEW_init_view";//贴纸预览界面初始化
        /// <summary>
        /// The show key is entirely upper case, unlike the rest of the preview group.
        /// </summary>
        public const string VIEW_STICKER_PREVIEW_SHOW = "VIEW_STICKER_PREVIEW_SHOW";//显示贴纸
        #endregion
        #region 排行
        /// <summary>
        /// The open key's value is "view_rank" despite its COMMAND_ name, and the destroy key's
        /// value is "view_rank_destory".
        /// </summary>
        public const string COMMAND_RANK = "view_rank";//榜单界面初始化，并显示
        public const string COMMAND_RANK_DESTORY = "view_rank_destory";//榜单界面销毁
        public const string VIEW_RANK_UPDATE_CURRANK = "view_rank_update_currank";//点击_设置选中榜单
        public const string VIEW_RANK_REFRESH_DATA = "view_rank_refresh_data";//点击__增加或者更新排行榜
        public const string VIEW_RANK_TAB_ON = "view_rank_tab_on";//排行榜选中相应的需求
        #endregion

        #region 商城
        /// <summary>
        /// Store keys use lower-case values whose prefix matches the identifier.
        /// </summary>
        public const string COMMAND_STORE = "command_store";//打开商店界面
        public const string COMMAND_CLOSE_STORE = "command_close_store";//关闭商店界面
        public const string VIEW_STORE_INIT = "view_store_init";//商店界面初始化

        public const string VIEW_STORE_BUY = "view_store_buy";//发送购买物品
        public const string VIEW_STORE_BUY_RES = "view_store_buy_res";//返回购买物品结果

        /// <summary>
        /// Four list update keys, one per kind of goods: coins, purchase vouchers, common goods and
        /// coupons.
        /// </summary>
        public const string VIEW_STORE_UPDATE_COIN_LIST = "view_store_update_coin_list";//更新购买金币的物品列表
        public const string VIEW_STORE_UPDATE_PROCHASE_LIST = "view_store_update_prochase_list";//更新购买购买券的物品列表
        public const string VIEW_STORE_UPDATE_COMMON_LIST = "view_store_update_common_list";//更新购买普通商品的列表
        public const string VIEW_STORE_UPDATE_SECURITIES_LIST = "view_store_update_securities_list";//更新购买优惠券的列表

        /// <summary>
        /// Per its comment, this one key covers both paying and checking a client-side limit.
        /// </summary>
        public const string VIEW_STORE_PURCHAST = "view_store_purchast";//支付购买，并判断是否有客户端限制

        public const string VIEW_STORE_SWITCH_TAB = "view_store_switch_tab";//切换商城tab



        /// <summary>
        /// Opens the store activity screen from the store; COMMAND_STORE_ACTIVITY in the nested
        /// region is described the same way and holds a different value.
        /// </summary>
        public const string VIEW_STORE_OPEN_ACTIVITY_VIEW = "view_store_open_activity_view";//打开活动界面

        #region 商城活动界面
        public const string COMMAND_STORE_ACTIVITY = "command_store_activity";//打开活动界面
        public const string COMMAND_CLOSE_STORE_ACTIVITY = "command_close_store_activity";//关闭活动界面
        public const string VIEW_STORE_ACTIVITY_INIT = "view_store_activity_init";//商店活动界面初始化

        public const string VIEW_STORE_ACTIVITY_PAGE_RIGHT = "view_store_activity_page_right";//向右滑动
        /// <summary>
        /// The identifier spells ACTICITY, but its value reads "view_store_activity_page_left".
        /// </summary>
        public const string VIEW_STORE_ACTICITY_PAGE_LEFT = "view_store_activity_page_left";//向左滑动
        #endregion
        #endregion

        #region 福利
        #region 七日登录-累计签到
        /// <summary>
        /// Both seven-day sign-in keys here are replies; the first is spelled SNED in both
        /// identifier and value, the second SEND.
        /// </summary>
        public const string VIEW_SNED_SEVEN_SIGN_IN_INFO_RES = "VIEW_SNED_SEVEN_SIGN_IN_INFO_RES";//接收到领取当天的额外奖励
        public const string VIEW_SEND_SEVEN_SIGN_IN_SIGN_IN_RES = "VIEW_SEND_SEVEN_SIGN_IN_SIGN_IN_RES";//接收到普通奖励
        #endregion

        #region 月签到
        /// <summary>
        /// Month sign-in: open, init, request and reply keys.
        /// </summary>
        public const string COMMAND_MONTH_SIGN_IN = "COMMAND_MONTH_SIGN_IN";//打开月签到界面
        public const string VIEW_MONTH_SIGN_IN_INIT = "VIEW_MONTH_SIGN_IN_INIT";//月签到界面初始化
        public const string VIEW_SEND_MONTH_SIGN_REQ = "VIEW_SEND_MONTH_SIGN_REQ";//发送签到请求
        public const string VIEW_SEND_MONTH_SIGN_RES = "VIEW_SEND_MONTH_SIGN_RES";//接收到签到请求
        #endregion

        #region 福利界面
        /// <summary>
        /// Welfare screen open key; each tab below is selected by its own key rather than by one
        /// key with a tab argument.
        /// </summary>
        public const string COMMAND_BOON = "COMMAND_BOON"; // 打开福利界面

        /*界面操作*/
        public const string VIEW_BOON_INIT_VIEW = "VIEW_BOON_INIT_VIEW";//福利界面初始化
        public const string VIEW_BOON_TAB_SING_IN = "VIEW_BOON_TAB_SING_IN"; // 选中签到
        public const string VIEW_BOON_TAB_ONLINE_REWARD = "VIEW_BOON_TAB_ONLINE_REWARD"; // 选中在线奖励
        public const string VIEW_BOON_TAB_LOGIN_REWARD = "VIEW_BOON_TAB_LOGIN_REWARD"; // 选中登录奖励
        /// <summary>
        /// STAISTICS is spelled the same way in identifier and value, here and in the request and
        /// reply below.
        /// </summary>
        public const string VIEW_BOON_TAB_STAISTICS_PURCHASE_REWARD = "VIEW_BOON_TAB_STAISTICS_PURCHASE_REWARD"; // 累计消费按钮

        /*登录奖励*/
        public const string VIEW_BOON_REWARD_LOGIN_REQ = "VIEW_BOON_REWARD_LOGIN_REQ";//发送登录奖励
        public const string VIEW_BOON_REWARD_LOGIN_RES = "VIEW_BOON_REWARD_LOGIN_RES";//接收到登录奖励

        /*在线奖励*/
        public const string VIEW_BOON_REWARD_ONLINE_REQ = "VIEW_BOON_REWARD_ONLINE_REQ";//发送在线奖励
        public const string VIEW_BOON_REWARD_ONLINE_RES = "VIEW_BOON_REWARD_ONLINE_RES";//接收到在线奖励

        /// <summary>
        /// Month card data key for the welfare screen, separate from VIEW_MONTH_CARD_SET_DATA in
        /// the month card region.
        /// </summary>
        public const string VIEW_BOON_SET_DATA_MONTH_CARD = "VIEW_BOON_SET_DATA_MONTH_CARD"; //设置月卡数据

        /*累计消费奖励*/
        public const string VIEW_BOON_STAISTICS_PURCHASE_REWARD_REQ = "VIEW_BOON_STAISTICS_PURCHASE_REWARD_REQ"; // 发接口
        public const string VIEW_BOON_STAISTICS_PURCHASE_REWARD_RES = "VIEW_BOON_STAISTICS_PURCHASE_REWARD_RES"; // 接受奖励
        #endregion

        #region 善意捐赠
        /// <summary>
        /// Apart from the open command and the tab key, donation keys carry no VIEW_ or COMMAND_
        /// prefix and begin with DONATE_COIN_.
        /// </summary>
        public const string COMMAND_DONATE_COIN_OPERATOR = "COMMAND_DONATE_COIN_OPERATOR"; // 打开界面
        public const string DONATE_COIN_OPERATOR_VIEW_SET_DATA = "DONATE_COIN_OPERATOR_VIEW_SET_DATA"; // 设置打开界面

        /*善意捐赠*/
        public const string DONATE_COIN_DONATE_REQ = "DONATE_COIN_DONATE_REQ"; // 请求捐赠
        public const string DONATE_COIN_DONATE_RES = "DONATE_COIN_DONATE_RES"; // 响应捐赠
        public const string VIEW_BOON_TAB_DONATE_COIN = "VIEW_BOON_TAB_DONATE_COIN"; // 选择捐赠
        /// <summary>
        /// Refreshes the number on the coin icon, a key distinct from the general
        /// VIEW_UPDATE_COIN_GEN.
        /// </summary>
        public const string DONATE_COIN_FRESH_MY_COIN = "DONATE_COIN_FRESH_MY_COIN"; // 更新金币图标上的数字
        #endregion
        #region 爱心排行
        /*爱心排行*/
        public const string COMMAND_DONATE_COIN_RANK = "COMMAND_DONATE_COIN_RANK"; // 打开爱心排行界面
        /// <summary>
        /// Get and set data keys for the love ranking screen, differing only in GET and SET.
        /// </summary>
        public const string DONATE_COIN_RANK_VIEW_GET_DATA = "DONATE_COIN_RANK_VIEW_GET_DATA"; // 获取数据
        public const string DONATE_COIN_RANK_VIEW_SET_DATA = "DONATE_COIN_RANK_VIEW_SET_DATA"; // 设置数据
        #endregion
        #region 月卡
        /*月卡*/
        public const string COMMAND_MONTH_CARD = "COMMAND_MONTH_CARD"; // 打开月卡界面
        /// <summary>
        /// Month card close key; the reward key below claims the card's reward per its comment.
        /// </summary>
        public const string COMMAND_CLOSE_MONTH_CARD = "COMMAND_CLOSE_MONTH_CARD"; // 关闭月卡界面
        public const string VIEW_MONTH_CARD_SET_DATA = "VIEW_MONTH_CARD_SET_DATA"; // 设置数据
        public const string VIEW_MONTH_CARD_REWARD_MONTH_CARD = "VIEW_MONTH_CARD_REWARD_MONTH_CARD"; // 领取月卡
        #endregion

        #endregion

        #region 促购
        /// <summary>
        /// Sale keys: open, destroy, init, buy, info update and buy success; the destroy value is
        /// spelled DESTORY, as its identifier is.
        /// </summary>
        public const string COMMAND_SALE = "COMMAND_SALE"; // 打开促购
        public const string COMMAND_SALE_DESTORY = "COMMAND_SALE_DESTORY"; // 关闭促购
        public const string VIEW_SALE_INIT_VIEW = "VIEW_SALE_INIT_VIEW"; // 初始化促购
        public const string VIEW_SALE_GOTO_BUY = "VIEW_SALE_GOTO_BUY"; // 购买
        public const string VIEW_SALE_UPDATE_INFO = "VIEW_SALE_UPDATE_INFO"; // 促购信息更新
        public const string VIEW_SALE_BUY_SUCCESS = "VIEW_SALE_BUY_SUCCESS"; // 购买促购礼包成功

        /// <summary>
        /// The share-success key has no comment and sits in the sale region, though its name does
        /// not mention sale.
        /// </summary>
        public const string VIEW_SHARE_SUCCESS = "VIEW_SHARE_SUCCESS";
        #endregion

        #region 活动界面
        #region 活动界面
        /// <summary>
        /// The outer and inner regions share one title; the nesting has no effect on the constants.
        /// </summary>
        public const string COMMAND_DAILY_ACTIVITY = "command_daily_activity";//打开活动界面
        public const string COMMAND_CLOSE_DAILY_ACTIVITY = "command_close_daily_activity";//关闭活动界面

        public const string VIEW_DAILY_ACTIVITY_INIT = "view_daily_activity_init";//活动界面初始化
        public const string VIEW_DAILY_ACTIVITY_ON_CLICK = "view_daily_activity_on_click"; //点击按钮详情
        public const string VIEW_DAILY_ACTIVITY_REWARD = "view_daily_activity_reward"; //领取奖励
        #endregion

        #region 活动详情
        public const string COMMAND_ACTIVITY_DETAIL = "command_activity_detail";//打开活动详情
        public const string COMMAND_CLOSE_ACTIVITY_DETAIL = "command_close_activity_detail";//关闭活动详情

        public const string VIEW_ACTIVITY_DETAIL_INIT = "view_activity_detail_init";//活动详情界面初始化
        public const string VIEW_ACTIVITY_DETAIL_PAGE = "view_activity_detail_page";//活动详情内容切换
        /// <summary>
        /// The detail update values read "view_daily_detail_update_" rather than activity detail,
        /// and the second ends in "persion", as its identifier does.
        /// </summary>
        public const string VIEW_ACTIVITY_DETAIL_UPDATE_NORMAL = "view_daily_detail_update_normal"; // 更新一般活动
        public const string VIEW_ACTIVITY_DETAIL_UPDATE_PERSION = "view_daily_detail_update_persion"; // 更新福利活动
        #endregion

        #region 活动排行
        /// <summary>
        /// Named COMMAND_ but valued "view_activity_rank" and "view_close_activity_rank".
        /// </summary>
        public const string COMMAND_ACTIVITY_RANK = "view_activity_rank";//打开活动排行
        public const string COMMAND_CLOSE_ACTIVITY_RANK = "view_close_activity_rank";//关闭活动排行

        public const string VIEW_ACTIVITY_RANK_INIT = "view_activity_rank_init";//活动排行界面初始化
        #endregion

        /// <summary>
        /// General activity info and completion keys sit after the three nested regions but inside
        /// the outer activity region.
        /// </summary>
        public const string VIEW_ACTIVITY_UPDATE_INFO = "view_activity_update_info";//更新活动相关信息
        public const string VIEW_ACTIVITY_COMPLETE_NOTI = "view_activity_complete_noti";//活动完成通知
        #endregion

        #region 活动界面的mini版
        /// <summary>
        /// The mini activity keys repeat the comments of the full activity screen but add "mini" to
        /// each value.
        /// </summary>
        public const string COMMAND_DAILY_ACTIVITY_MINI = "command_daily_activity_mini";//打开活动界面
        public const string COMMAND_CLOSE_DAILY_ACTIVITY_MINI = "command_close_daily_activity_mini";//关闭活动界面

        public const string VIEW_DAILY_ACTIVITY_MINI_INIT = "view_daily_activity_mini_init";//活动界面初始化
        #endregion

        #region 社交
        /// <summary>
        /// Social keys: a get and update pair for each of friends, enemies and blacklist, each with
        /// its own value.
        /// </summary>
        public const string COMMAND_SOCIAL = "COMMAND_SOCIAL";//打开社交窗口
        public const string VIEW_SOCIAL_INIT_VIEW = "VIEW_SOCIAL_INIT_VIEW";//社交界面初始化
        public const string VIEW_SOCIAL_UPDATE_GUILD_INFO = "VIEW_SOCIAL_UPDATE_GUILD_INFO";//更新联盟信息
        public const string VIEW_SOCIAL_GET_FRIEND_LIST = "VIEW_SOCIAL_GET_FRIEND_LIST";//发送获取好友列表
        public const string VIEW_SOCIAL_UPDATE_FRIEND_LIST = "VIEW_SOCIAL_UPDATE_FRIEND_LIST";//返回更新好友列表
        public const string VIEW_SOCIAL_UPDATE_FRIEND_REQ_TIPS = "VIEW_SOCIAL_UPDATE_FRIEND_REQ_TIPS";//返回更新好友请求
        /// <summary>
        /// Closes the friend message view; the invite notice key in the hall region holds a
        /// separate value.
        /// </summary>
        public const string VIEW_INVITE_MESSAGEVIEW_CLOSE = "VIEW_INVITE_MESSAGEVIEW_CLOSE";//关闭好友信息
        public const string VIEW_SOCIAL_GET_ENEMY_LIST = "VIEW_SOCIAL_GET_ENEMY_LIST";//发送获取仇人列表
        public const string VIEW_SOCIAL_UPDATE_ENEMY_LIST = "VIEW_SOCIAL_UPDATE_ENEMY_LIST";//返回更新仇人列表
        /// <summary>
        /// Per its comment, switches an enemy between revenge and truce.
        /// </summary>
        public const string VIEW_SOCIAL_ENEMY_OPER_STATE = "VIEW_SOCIAL_ENEMY_OPER_STATE";//改变复仇、休战状态
        public const string VIEW_SOCIAL_GET_BLACK_LIST = "VIEW_SOCIAL_GET_BLACK_LIST";//发送获取黑名单列表
        public const string VIEW_SOCIAL_UPDATE_BLACK_LIST = "VIEW_SOCIAL_UPDATE_BLACK_LIST";//返回更新黑名单列表
        #endregion

        #region 联盟创建
        /// <summary>
        /// Guild creation: open, close, init and a request and reply pair.
        /// </summary>
        public const string COMMAND_GUILD_CREATE = "command_guild_create";//打开创建联盟
        public const string COMMAND_CLOSE_GUILD_CREATE = "command_close_guild_create";//关闭创建联盟
        public const string VIEW_GUILD_CREATE_INIT_VIEW = "view_guild_create_init_view";//更新创建联盟界面初始化
        public const string VIEW_GUILD_SEND_CREATE_REQ = "view_guild_send_create_req";//发送创建联盟请求
        public const string VIEW_GUILD_SEND_CREATE_RES = "view_guild_send_create_res";//接收创建联盟响应
        #endregion

        #region 联盟
        public const string COMMAND_GUILD = "command_guild";//联盟界面初始化
        /// <summary>
        /// Its comment calls it the join-guild init, as does VIEW_GUILD_JOIN_INIT_VIEW below; the
        /// two values differ.
        /// </summary>
        public const string VIEW_GUILD_INIT_VIEW = "view_guild_init_view";//加入联盟界面初始化
        public const string VIEW_GUILD_LIST = "view_guild_list";//初始化联盟列表
        public const string VIEW_GUILD_BUILD_INVEST = "view_guild_build_invest";//联盟基地投资
        public const string VIEW_GUILD_UPDATE_INFO = "view_guild_update_info";//更新联盟信息
        public const string VIEW_GUILD_NOTICE_UPDATE = "view_guild_notice_update"; //更新公告
        #endregion

        #region 联盟加入
        /// <summary>
        /// Join-guild keys: init, open, close, name search update, flag and country change,
        /// refresh, search, apply and apply success.
        /// </summary>
        public const string VIEW_GUILD_JOIN_INIT_VIEW = "view_guild_join_init_view";//初始化加入联盟界面
        public const string COMMAND_GUILD_JOIN = "command_guild_join";//打开加入联盟界面
        public const string COMMAND_CLOSE_GUILD_JOIN = "command_close_guild_join";//关闭加入联盟界面
        public const string VIEW_GUILD_JOIN_UPDATE_LIST_BY_NAME = "view_guild_join_update_list_by_name";//通过搜索名字刷新联盟
        public const string VIEW_GUILD_JOIN_CHANGE_FLAG = "view_guild_join_change_flag";//更换显示国旗
        public const string VIEW_GUILD_JOIN_REFREASH = "view_guild_join_refreash";//更新刷新界面
        public const string VIEW_GUILD_JOIN_SEARCH = "view_guild_join_search";//发送搜索请求
        public const string VIEW_GUILD_JOIN_APPLY_FOR = "view_guild_join_apply_for";//发送 申请加入
        public const string VIEW_GUILD_JOIN_CHANGE_COUNTRY = "view_guild_join_change_country";//更换国家
        public const string VIEW_GUILD_JOIN_APPLY_FOR_SUCCESS = "view_guild_join_apply_for_success";//申请加入成功
        #endregion

        #region 联盟升级界面
        public const string VIEW_GUILD_BUILD_LEVEL_UP = "view_guild_build_level_up";//更新联盟升级
        public const string COMMAND_GUILD_LEVEL_UP = "command_guild_level_up";//联盟等级升级界面初始化
        /// <summary>
        /// The close value reads "command_guild_close_level_up", with the words in a different
        /// order from the identifier.
        /// </summary>
        public const string COMMAND_CLOSE_GUILD_LEVEL_UP = "command_guild_close_level_up";//关闭联盟等级升级界面
        public const string VIEW_GUILD_LEVEL_UP_INIT = "view_guild_level_up_init";//联盟等级升级界面初始化
        #endregion

        #region 联盟成员界面
        /// <summary>
        /// Member management keys; VIEW_GUILD_CHANGE_ROLE in this group has an upper-case value
        /// while its neighbours are lower case.
        /// </summary>
        public const string COMMAND_GUILD_MEMBER_MGR = "command_guild_member_mgr";//联盟成员界面初始化
        public const string COMMAND_CLOSE_GUILD_MEMBER_MGR = "command_close_guild_member_mgr";//关闭联盟成员界面
        public const string VIEW_GUILD_CLOSE_GUILD_UI = "view_guild_close_guild_ui";//关闭联盟界面
        public const string VIEW_GUILD_CHANGE_ROLE = "VIEW_GUILD_CHANGE_ROLE";//改变联盟成员界面
        /// <summary>
        /// The identifier ends in DATE while the value ends in "data".
        /// </summary>
        public const string VIEW_GUILD_MEMBER_SET_DATE = "view_guild_member_set_data";//更新联盟成员信息
        public const string VIEW_GUILD_MEMBER_ON_KICK = "view_guild_member_on_kick";//点击踢出
        public const string VIEW_GUILD_MEMBER_ON_CHANGE_POSITION = "view_guild_member_on_change_position";//点击更改职位
        /// <summary>
        /// Click-kick and confirm-kick are separate keys; the kick request pair itself is
        /// VIEW_GUILD_SEND_KICK_REQ and _RES in the interface region.
        /// </summary>
        public const string VIEW_GUILD_MEMBER_SEND_KICK_SURE = "view_guild_member_send_kick_sure";//确定踢出
        public const string VIEW_GUILD_ON_DISMISS_GUILD = "view_guild_on_dismiss_guild";//解散联盟界面
        public const string VIEW_GUILD_SEND_HISTORY_REQ = "view_guild_send_history_req";//发送历史记录
        public const string VIEW_GUILD_SEND_HISTORY_RES = "view_guild_send_history_res";//接收历史记录
        public const string VIEW_GUILD_SEND_USER_INFO_REQ = "view_guild_send_user_info_req";//发送成员信息请求
        public const string VIEW_GUILD_SEND_USER_INFO_RES = "view_guild_send_user_info_res";//接收成员信息响应
        #endregion

        #region 申请加入
        public const string COMMAND_GUILD_APPLY_FOR = "command_guild_apply_for";//打开申请加入
        public const string COMMAND_CLOSE_GUILD_APPLY_FOR = "command_close_guild_apply_for";//关闭申请加入
        /// <summary>
        /// The value has "SET" in upper case inside a lower-case string.
        /// </summary>
        public const string VIEW_GUILD_APPLY_FOR_SET_DATA = "view_guild_apply_for_SET_data";//设置申请界面数据
        public const string VIEW_GUILD_APPLY_FOR_SEND_DATA = "view_guild_apply_for_send_data";//发送数据
        /// <summary>
        /// The identifier drops FOR but the value keeps it: "view_guild_apply_for_answer".
        /// </summary>
        public const string VIEW_GUILD_APPLY_ANSWER = "view_guild_apply_for_answer";//回复申请
        #endregion

        #region 盟主声明
        public const string COMMAND_GUILD_DECLARATION = "command_guild_declaration";//打开盟主声明修改界面
        public const string COMMAND_CLOSE_GUILD_DECLARATION = "command_close_guild_declaration";//关闭联盟盟主声明
        /// <summary>
        /// These two are named VIEW_ but their values start with "command_", and the confirm value
        /// spells "comfirm".
        /// </summary>
        public const string VIEW_GUILD_DECLARATION_CONFIRM = "command_guild_declaration_comfirm";//确认修改盟主声明
        public const string VIEW_GUILD_DECLARATION_INIT = "command_guild_declaration_init";//盟主声明修改界面初始化

        /// <summary>
        /// The identifiers spell UPDARE while both values read "update".
        /// </summary>
        public const string VIEW_GUILD_SEND_UPDARE_INTRODUCTION_REQ = "view_guild_send_update_introduction_req";//发送 手动更新联盟介绍
        public const string VIEW_GUILD_SEND_UPDARE_INTRODUCTION_RES = "view_guild_send_update_introduction_res";//接收 手动更新联盟介绍

        public const string VIEW_GUILD_SEND_UPDATE_COUNTRY_REQ = "view_guild_send_update_country_req";//发送 修改国家
        public const string VIEW_GUILD_SEND_UPDATE_COUNTRY_RES = "view_guild_send_update_country_res";//接收 修改国家
        #endregion

        #region 联盟建设捐献
        /// <summary>
        /// Contribution keys: open, close, init and a request and reply pair.
        /// </summary>
        public const string COMMAND_GUILD_CONTRIBUTE = "command_guild_contribute";//联盟建设捐献初使化界面
        public const string COMMAND_CLOSE_GUILD_CONTRIBUTE = "command_close_guild_contribute";//关闭联盟建设捐献界面
        public const string VIEW_GUILD_CONTRIBUTE_INIT = "view_guild_contribute_init";//初始化贡献界面
        public const string VIEW_GUILD_SEND_CONTRIBUTE_REQ = "view_guild_send_contribute_req";//联盟捐献
        public const string VIEW_GUILD_SEND_CONTRIBUTE_RES = "view_guild_send_contribute_res";//联盟捐献响应
        #endregion

        #region 联盟修改权限
        /// <summary>
        /// Permission-change keys use upper-case values, unlike the lower-case guild keys around
        /// them, and their identifiers speak of contribute.
        /// </summary>
        public const string VIEW_GUILD_CHANGE_CONTRIBUTE_OPEN_UI = "VIEW_GUILD_CHANGE_CONTRIBUTE_OPEN_UI";//联盟修改权限界面打开
        public const string COMMAND_GUILD_CHANGE_CONTRIBUTE = "COMMAND_GUILD_CHANGE_CONTRIBUTE";//打开联盟修改权限界面
        public const string COMMAND_CLOSE_CHANGE_GUILD_CONTRIBUTE = "COMMAND_CLOSE_CHANGE_GUILD_CONTRIBUTE";//关闭联盟修改权限界面
        public const string VIEW_GUILD_CHANGE_CONTRIBUTE_INIT = "VIEW_GUILD_CHANGE_CONTRIBUTE_INIT";//改变联盟修改权限界面
        #endregion

        #region 联盟界面接口
        /// <summary>
        /// Guild interface keys come in request and reply pairs, each pair differing only by its
        /// final "req" or "res".
        /// </summary>
        public const string VIEW_GUILD_SEND_MEMBERS_REQ = "view_guild_send_members_req";//发送联盟成员界面数据
        public const string VIEW_GUILD_SEND_MEMBERS_RES = "view_guild_send_members_res";//收到联盟成员界面数据
        public const string VIEW_GUILD_SEND_REQUEST_REQ = "view_guild_send_request_req";//发送 申请/ 取消申请
        public const string VIEW_GUILD_SEND_REQUEST_RES = "view_guild_send_request_res";//收到 申请/ 取消申

        public const string VIEW_GUILD_SEND_LIST_REQUESTS_REQ = "view_guild_send_list_requests_req";//发送申请界面数据
        public const string VIEW_GUILD_SEND_LIST_REQUESTS_RES = "view_guild_send_list_requests_res";//收到申请界面数据
        public const string VIEW_GUILD_SEND_ANSWER_REQUEST_REQ = "view_guild_send_answer_request_req";//发送回复申请
        public const string VIEW_GUILD_SEND_ANSWER_REQUEST_RES = "view_guild_send_answer_request_res";//接收回复申请

        public const string VIEW_GUILD_SEND_KICK_REQ = "view_guild_send_kick_req";//发送踢出请求
        public const string VIEW_GUILD_SEND_KICK_RES = "view_guild_send_kick_res";//接收踢出响应

        public const string VIEW_GUILD_SEND_CHANGE_ROLE_REQ = "view_guild_send_change_role_req";//发送改变职位请求
        public const string VIEW_GUILD_SEND_CHANGE_ROLE_RES = "view_guild_send_change_role_res";//接收改变职位响应

        public const string VIEW_GUILD_SEND_DISMISS_REQ = "view_guild_send_dismiss_req";//发送解散联盟请求
        public const string VIEW_GUILD_SEND_DISMISS_RES = "view_guild_send_dismiss_res";//接收解散联盟响应

        public const string VIEW_GUILD_SEND_UPGRADE_REQ = "view_guild_send_upgrade_req";//发送建设升级请求
        public const string VIEW_GUILD_SHOW_LEVEL_UP = "view_guild_show_level_up";//显示升级

        /// <summary>
        /// Lucky number reward exchange request and reply.
        /// </summary>
        public const string VIEW_GUILD_SEND_EXCHANGE_REWARD_REQ = "view_guild_send_exchange_reward_req";//发送领取联盟幸运数奖励请求
        public const string VIEW_GUILD_SEND_EXCHANGE_REWARD_RES = "view_guild_send_exchange_reward_res";//接收领取联盟幸运数奖励响应

        public const string VIEW_GUILD_SEND_INFO_REQ = "view_guild_send_info_req";//发送联盟信息请求
        public const string VIEW_GUILD_SEND_INFO_RES = "view_guild_send_info_res";//接收联盟信息响应
        public const string VIEW_GUILD_SEND_RECOMMEND_REQ = "view_guild_send_recommend_req";//发送推荐信息请求
        public const string VIEW_GUILD_SEND_RECOMMEND_RES = "view_guild_send_recommend_res";//接收推荐信息响应

        public const string VIEW_GUILD_SEND_SEARCH_BY_NAME_REQ = "view_guild_send_search_by_name_req";//发送搜索请求
        public const string VIEW_GUILD_SEND_SEARCH_BY_NAME_RES = "view_guild_send_search_by_name_res";//接收搜索响应

        /// <summary>
        /// Leave request and reply; VIEW_GUILD_LEAVE below is a third, separate key for leaving.
        /// </summary>
        public const string VIEW_GUILD_SEND_LEAVE_REQ = "view_guild_send_leave_req";//发送离开联盟
        public const string VIEW_GUILD_SEND_LEAVE_RES = "view_guild_send_leave_res";//接收离开

        public const string VIEW_GUILD_LEAVE = "view_guild_leave"; //离开联盟
        #endregion

        #region 联盟申请红点
        /// <summary>
        /// The identifier speaks of apply-for tips, but the value is
        /// "view_guild_check_member_tips".
        /// </summary>
        public const string VIEW_GUILD_APPLY_FOR_NUM_TIPS = "view_guild_check_member_tips";//更新申请红点
        #endregion

        #region 社交
        #region 好友
        /// <summary>
        /// This is a second region titled social; the friend keys here use upper-case values,
        /// unlike the lower-case guild keys.
        /// </summary>
        public const string COMMAND_FRIEND = "COMMAND_FRIEND";//打开好友界面
        public const string COMMAND_CLOSE_FRIEND = "COMMAND_CLOSE_FRIEND";//关闭好友界面

        /// <summary>
        /// Switches the friend screen into delete mode; the delete region's keys then handle
        /// selection and the request.
        /// </summary>
        public const string VIEW_FRIEND_OPERATION_TYPE_DEL = "VIEW_FRIEND_OPERATION_TYPE_DEL";//改变操作类型为删除
        public const string VIEW_FRIEND_INVITE_INIT = "VIEW_FRIEND_INVITE_INIT";//初始化好友界面
        #endregion

        #region 添加好友界面
        public const string COMMAND_FRIEND_ADD = "COMMAND_FRIEND_ADD";//打开添加好友
        public const string COMMAND_CLOSE_FRIEND_ADD = "COMMAND_CLOSE_FRIEND_ADD";//关闭添加好友
        public const string VIEW_FRIEND_INIT_ADD = "VIEW_FRIEND_INIT_ADD";//初始化添加好友界面

        /// <summary>
        /// Adding and searching each have a request key and a _RES key.
        /// </summary>
        public const string VIEW_FRIEND_ADD_SEND_ADD = "VIEW_FRIEND_ADD_SEND_ADD";//发送添加好友请求
        public const string VIEW_FRIEND_ADD_SEND_ADD_RES = "VIEW_FRIEND_ADD_SEND_ADD_RES";//接收添加好友响应

        public const string VIEW_FRIEND_ADD_SEND_SEARCH = "VIEW_FRIEND_ADD_SEND_SEARCH";//搜索好友
        public const string VIEW_FRIEND_ADD_SEND_SEARCH_RES = "VIEW_FRIEND_ADD_SEND_SEARCH_RES";//搜索好友响应

        #endregion

        #region 请求列表
        public const string COMMAND_FRIEND_REQ = "COMMAND_FRIEND_REQ";//打开请求列表
        public const string COMMAND_CLOSE_FRIEND_REQ = "COMMAND_CLOSE_FRIEND_REQ";//关闭请求列表
        public const string VIEW_FRIEND_INIT_REQ = "VIEW_FRIEND_INIT_REQ";//请求列表初始化

        /// <summary>
        /// Accepting and rejecting each have a request key and a _RES reply key.
        /// </summary>
        public const string VIEW_FRIEND_REQ_SEND_REQ = "VIEW_FRIEND_REQ_SEND_REQ";//发送接受请求
        public const string VIEW_FRIEND_REQ_SEND_REQ_RES = "VIEW_FRIEND_REQ_SEND_REQ_RES";//发送接受返回

        public const string VIEW_FRIEND_REJECT_SEND_REQ = "VIEW_FRIEND_REJECT_SEND_REQ";//发送拒绝请求
        public const string VIEW_FRIEND_REJECT_SEND_REQ_RES = "VIEW_FRIEND_REJECT_SEND_REQ_RES";//发送拒绝返回

        #endregion

        #region 删除好友界面
        /// <summary>
        /// Delete keys: select, send and reply.
        /// </summary>
        public const string VIEW_FRIEND_DEL_SELECT = "VIEW_FRIEND_DEL_SELECT";//选中好友
        public const string VIEW_FRIEND_DEL_SEND_DEL = "VIEW_FRIEND_DEL_SEND_DEL";//发送删除
        public const string VIEW_FRIEND_DEL_SEND_DEL_RES = "VIEW_FRIEND_DEL_SEND_DEL_RES";//接收删除
        #endregion
        #endregion

        #region 任务

        /// <summary>
        /// Task keys: the open command's value is "view_task", and the close command's is
        /// "view_close_task".
        /// </summary>
        public const string COMMAND_TASK = "view_task";// 打开任务系统
        public const string COMMAND_CLOSE_TASK = "view_close_task";// 关闭任务系统

        public const string VIEW_TASK_INIT_DATA = "view_task_init_data";// 任务界面初始化
        public const string VIEW_TASK_TAB_DAILY_TASK = "view_task_tab_daily_task";// 打开每日任务界面
        public const string VIEW_TASK_UPDATE_DATA = "view_task_update_data";// 更新任务数据
        public const string VIEW_TASK_SEND_INFO_UPDATE = "view_task_send_info_update";// 更新用户信息
        /// <summary>
        /// The value drops COMPLETE and reads "view_task_show_task_effect".
        /// </summary>
        public const string VIEW_TASK_SHOW_TASK_COMPLETE_EFFECT = "view_task_show_task_effect";// 显示完成特效

        public const string VIEW_TASK_TIPS_NUM = "view_task_tips_num";// 任务提示
        public const string VIEW_TASK_TAB_ACHIEVEMENT = "view_task_tab_achievement"; // 打开成就界面
        public const string VIEW_TASK_REWARD_DAILY_TASK = "view_task_reward_daily_task";//领取每日奖励
        public const string VIEW_TASK_PREVIEW_BOX_REWARD = "view_task_preview_box_reward";//预览 宝箱 奖励
        public const string VIEW_TASK_OPEN_ACTIVITY_REWARD = "view_task_open_activity_reward"; // 打开每日活动奖励
        /// <summary>
        /// Claims an achievement reward from the task screen; VIEW_ACHIEVEMENT_REWARDED in the
        /// achievement region is the notice after claiming, with a different value.
        /// </summary>
        public const string VIEW_ACHIEVEMENT_REWARD = "view_achievement_reward"; // 领取成就奖励
        #endregion

        #region 新手任务

        /// <summary>
        /// New-player task keys use lower-case values.
        /// </summary>
        public const string COMMAND_NEW_TASK = "view_new_task"; //打开新手目标
        public const string VIEW_NEW_TASK_INIT = "view_new_task_init"; //初始化

        #endregion

        #region 成就

        /// <summary>
        /// The value "command_achievementView" mixes camel case into the lower-case scheme.
        /// </summary>
        public const string COMMAND_ACHIEVEMENT = "command_achievementView";// 打开成就界面
        public const string VIEW_ACHIEVEMENT_INIT = "view_achievement_init";// 成就界面初始化
        public const string VIEW_ACHIEVEMENT_UPDATE = "view_achievement_update";// 更新成就界面
        public const string VIEW_ACHIEVEMENT_REWARDED = "view_achievement_rewarded"; // 领取成就后的通知

        #endregion

        #region 选择场次

        public const string COMMAND_SELECT_ZONE = "command_select_zone"; //打开场次选择
        public const string COMMAND_CLOSE_SELECT_ZONE = "command_close_select_zone"; // 关闭场次选择

        /// <summary>
        /// The identifier ends in DATA but the value stops at "init".
        /// </summary>
        public const string VIEW_SELECT_ZONE_INIT_DATA = "view_select_zone_init"; //场次选择初始化
        public const string VIEW_SELECT_ZONE_CLICK_ZONE = "view_select_zone_click_zone"; //场次选择点击


        #endregion

        #region 匹配等待界面

        /// <summary>
        /// Matching keys: open, close, init, leave, leave confirm and cancel.
        /// </summary>
        public const string COMMAND_MATCHING = "command_matching"; //打开匹配等待界面
        public const string COMMAND_MATCHING_CLOSE = "command_matching_close"; //关闭匹配等待界面

        public const string VIEW_MATCHING_INIT_DATA = "view_matching_init_data"; //匹配等待界面初始化
        public const string VIEW_MATCHING_ON_LEAVE = "view_matching_on_leave"; //匹配等待界面的离开接口
        /// <summary>
        /// The value ends in "_ok" rather than success.
        /// </summary>
        public const string VIEW_MATCHING_ON_LEAVE_SUCCESS = "view_matching_on_leave_ok"; //弹窗确定离开的接口
        public const string VIEW_MATCHING_CANCLE = "view_matching_cancle"; //取消匹配

        #endregion

        #region 聊天
        /// <summary>
        /// Chat keys; the destroy value is "command_chat_destory".
        /// </summary>
        public const string COMMAND_CHAT = "command_chat";//打开聊天界面
        public const string COMMAND_CHAT_DESTORY = "command_chat_destory";//销毁聊天界面
        public const string VIEW_CHAT = "view_chat";//关闭打开聊天按钮
        public const string VIEW_CHAT_INIT_VIEW = "view_chat_init_vIew";//聊天界面初始化
        public const string VIEW_CHAT_DATA_UPDATE = "view_chat_data_update";//更新聊天内容
        public const string VIEW_CHAT_SEND_PUBLIC_MSG_REQ = "view_chat_send_public_msg_req";//发送公共聊天
        public const string VIEW_CHAT_SEND_GUILD_MSG_REQ = "view_chat_send_guild_msg_req";//发送联盟聊天
        public const string VIEW_CHAT_SEND_PRIVATE_MSG_REQ = "view_chat_send_private_msg_req";//发送私聊
        /// <summary>
        /// Per its comment, the data type decides whether the chat display is updated.
        /// </summary>
        public const string VIEW_CHAT_NOTICE_MESSAGE = "view_chat_notice_message";//根据数据类型选择是否更新界面聊天内容
        public const string VIEW_CHAT_PUBLIC_TOG = "view_chat_public_tog";//切换世界聊天界面
        public const string VIEW_CHAT_GUILD_TOG = "view_chat_guild_tog";//切换联盟聊天界面
        public const string VIEW_CHAT_CHANGE_FRIEND_STATE = "view_chat_change_friend_state";//改变屏蔽私聊状态
        /// <summary>
        /// Per its comment, blocks private messages from non-friends; the success key confirms the
        /// setting.
        /// </summary>
        public const string VIEW_CHAT_PRIVATE = "view_chat_private";//屏蔽私聊 （屏蔽非好友发来的）
        public const string VIEW_CHAT_PRIVATE_SUCCESS = "view_chat_private_success";//屏蔽私聊设置成功
        public const string VIEW_CHAT_FRIEND_UPDATE_LIST = "view_chat_friend_update_list";//好友发来消息界面更新
        #endregion

        #region 破产
        /// <summary>
        /// Bankruptcy and bankruptcy aid are separate regions; the bankruptcy keys are lower case
        /// and the aid keys upper case.
        /// </summary>
        public const string COMMAND_BANKRUPTCY = "command_bankruptcy";//打开破产界面
        public const string COMMAND_CLOSE_BANKRUPTCY = "command_close_bankruptcy";//关闭破产界面
        public const string VIEW_BANKRUPTCY_INIT = "view_bankruptcy_init";//破产界面初始化
        #endregion

        #region 破产援助
        public const string COMMAND_BANKRUPTCY_AID = "COMMAND_BANKRUPTCY_AID";//打开破产援助界面
        public const string COMMAND_CLOSE_BANKRUPTCY_AID = "COMMAND_CLOSE_BANKRUPTCY_AID";//关闭破产援助界面
        public const string VIEW_BANKRUPTCY_AID_INIT = "VIEW_BANKRUPTCY_AID_INIT";//破产援助界面初始化
        /// <summary>
        /// Aid request and reply: apply for review and receive the result.
        /// </summary>
        public const string VIEW_BANKRUPTCY_AID_REQ = "VIEW_BANKRUPTCY_AID_REQ";//发送申请审核
        public const string VIEW_BANKRUPTCY_AID_RES = "VIEW_BANKRUPTCY_AID_RES";//收到申请审核结果
        #endregion

        #region 升级奖励
        public const string COMMAND_LEVEL_UP = "COMMAND_LEVEL_UP";//打开升级奖励窗口
        /// <summary>
        /// The close identifier and value both spell LEVLE.
        /// </summary>
        public const string COMMAND_CLOSE_LEVLE_UP = "COMMAND_CLOSE_LEVLE_UP";//关闭升级奖励窗口
        public const string VIEW_LEVEL_UP_INIT = "VIEW_LEVEL_UP_INIT";//初始化列表

        public const string VIEW_LEVEL_UP_GET_REWARD = "VIEW_LEVEL_UP_GET_REWARD";//领取升级奖励
        public const string VIEW_LEVEL_UP_GET_REWARD_RES = "VIEW_LEVEL_UP_GET_REWARD_RES";//领取升级奖励结果
        #endregion

        #region 每日赠送
        /// <summary>
        /// Daily gift keys: open, close, set data, and a request and reply pair for the hall button
        /// state.
        /// </summary>
        public const string COMMAND_DAILY_BUFF = "command_daily_buff";// 打开每日赠送界面
        public const string COMMAND_CLOSE_DAILY_BUFF = "command_close_daily_buff";// 关闭每日赠送界面

        public const string VIEW_DAILY_BUFF_SET_DATA = "view_daily_buff_set_data";// 初始化每日赠送界面
        public const string VIEW_DAILY_BUFF_HALL_BTN_REQ = "view_daily_buff_hall_btn_req";// 每日赠送大厅按钮发送状态
        public const string VIEW_DAILY_BUFF_HALL_BTN_RES = "view_daily_buff_hall_btn_res";// 每日赠送大厅按钮返回状态
        #endregion

        #region 等待
        /// <summary>
        /// Waiting screen: open, close and a text update key.
        /// </summary>
        public const string COMMAND_WAITING = "command_waiting";//打开等待界面
        public const string COMMAND_CLOSE_WAITING = "command_close_waiting";//关闭等待界面
        public const string VIEW_WAITING_NOTI = "view_waiting_noti"; //更新文字通知
        #endregion

        #region 登录

        public const string COMMAND_LOADING = "COMMAND_LOADING"; //打开登录界面
        /// <summary>
        /// The destroy value is spelled DESTORY, as its identifier is.
        /// </summary>
        public const string COMMAND_LOADING_DESTORY = "COMMAND_LOADING_DESTORY"; //关闭登录界面

        public const string VIEW_LOADING_INIT_VIEW = "VIEW_LOADING_INIT_VIEW"; // 初始化
        /// <summary>
        /// This key has no comment; going by its name it concerns loading into a level.
        /// </summary>
        public const string VIEW_LOADING_LOAD_TO_LEVEL = "VIEW_LOADING_LOAD_TO_LEVEL";

        /// <summary>
        /// The value "VIEW_CONFIG_PROGRESS" lacks the LOADING word of the identifier.
        /// </summary>
        public const string VIEW_LOADING_CONFIG_PROGRESS = "VIEW_CONFIG_PROGRESS";// 配置进度条颜色等信息
        public const string VIEW_LOADING_UPDATE_MESSAGE = "VIEW_LOADING_UPDATE_MESSAGE";// 更新的信息
        public const string VIEW_LOADING_UPDATE_EXTRACT = "VIEW_LOADING_UPDATE_EXTRACT"; // 更新过程中的解压和兼容信息
        public const string VIEW_LOADING_UPDATE_DOWNLOAD = "VIEW_LOADING_UPDATE_DOWNLOAD";//快速更新中的下载信息
        public const string VIEW_LOADING_UPDATE_PROGRESS = "VIEW_LOADING_UPDATE_PROGRESS"; // 更新进度

        /// <summary>
        /// Download start, asset, end, and a prompt shown after a 4G check.
        /// </summary>
        public const string VIEW_LOADING_DOWNLOAD_START = "VIEW_LOADING_DOWNLOAD_START"; // 下载开始
        public const string VIEW_LOADING_DOWNLOAD_ASSET = "VIEW_LOADING_DOWNLOAD_ASSET"; // 下载assets文件
        public const string VIEW_LOADING_DOWNLOAD_END = "VIEW_LOADING_DOWNLOAD_END"; // 下载结束
        public const string VIEW_LOADING_DOWNLOAD_4G_BOX = "VIEW_LOADING_DOWNLOAD_4G_BOX"; // 4g检测后进行下载弹窗

        public const string VIEW_LOADING_GAME_START = "VIEW_LOADING_GAME_START"; // 进入游戏
        /// <summary>
        /// The task check and check-again keys carry the same comment but different values; the
        /// identifier and value both spell AGAIE.
        /// </summary>
        public const string VIEW_LOADING_TASK_CHECK = "VIEW_LOADING_TASK_CHECK"; // 检测游戏中的
        public const string VIEW_LOADING_CHECK_AGAIE = "VIEW_LOADING_CHECK_AGAIE"; // 检测游戏中的

        #endregion

        #region 设置界面
        /// 设置界面操作
        public const string COMMAND_SETTING = "command_setting";//打开设置界面
        /// <summary>
        /// Settings keys use lower-case values except the auto-next-game and push keys, which are
        /// upper case.
        /// </summary>
        public const string COMMAND_CLOSE_SETTING = "command_close_setting";//关闭设置界面

        public const string VIEW_SETTING_INIT_VIEW = "view_setting_init_view";//设置界面初始化
        public const string VIEW_SETTING_CODE_REDEEM = "view_setting_code_redeem";//兑换码兑换界面

        /// <summary>
        /// Bind and bind-or-login are separate keys with separate values.
        /// </summary>
        public const string VIEW_SETTING_BIND_NET_USER = "view_setting_bind_net_user";//绑定网络用户
        public const string VIEW_SETTING_OPEN_MUSIC = "view_setting_open_music";//开关背景音乐
        public const string VIEW_SETTING_OPEN_EFFECT = "view_setting_open_effect";//开关按钮音效

        public const string VIEW_SETTING_BIND_OR_LOGIN = "view_setting_bind_or_login";//绑定账号或者登录账号
        /// <summary>
        /// Stop-music and stop-effect sit beside open-music and open-effect; all four values are
        /// distinct.
        /// </summary>
        public const string VIEW_SETTING_STOP_BG_MUSIC = "view_setting_stop_bg_music";//切换音乐同步
        public const string VIEW_SETTING_STOP_EFFECT = "view_setting_stop_effect";//切换音效
        /// <summary>
        /// Both identifier and value spell UPATE.
        /// </summary>
        public const string VIEW_SETTING_UPATE_AUTO_NEXT_GAME = "VIEW_SETTING_UPATE_AUTO_NEXT_GAME";//切换自动开始下一局

        public const string VIEW_SETTING_PUSH = "VIEW_SETTING_PUSH";//发送开关推送

        #endregion

        #region 更多界面
        /// <summary>
        /// More screen: open and init.
        /// </summary>
        public const string COMMAND_MORE = "command_more";//打开更多界面
        public const string VIEW_MORE_INIT = "view_more_init";//初始化更多界面
        #endregion

        #region 月瘋魔
        /// <summary>
        /// Open, init, go-to-buy, info update and buy success, in the same shape as the sale keys.
        /// </summary>
        public const string COMMAND_MOON_GIRL = "COMMAND_MOON_GIRL";//打开月瘋魔界面
        public const string VIEW_MOON_GIRL_INIT_VIEW = "VIEW_MOON_GIRL_INIT_VIEW";//月瘋魔界面初始化
        public const string VIEW_MOON_GIRL_GOTO_BUY = "VIEW_MOON_GIRL_GOTO_BUY";//前往购买
        public const string VIEW_MOON_GIRL_UPDATE_INFO = "VIEW_MOON_GIRL_UPDATE_INFO";//月瘋魔界面信息更新
        public const string VIEW_MOON_GIRL_BUY_SUCCESS = "VIEW_MOON_GIRL_BUY_SUCCESS";//购买月瘋魔成功
        #endregion

        #region 生活
        #region 工作
        /// <summary>
        /// Work keys have no comments; their values equal their identifiers.
        /// </summary>
        public const string COMMAND_WORK = "COMMAND_WORK";
        public const string VIEW_WORK_UPDATE_ALL_INFO = "VIEW_WORK_UPDATE_ALL_INFO";
        public const string VIEW_WORK_UPDATE_ITEM_INFO = "VIEW_WORK_UPDATE_ITEM_INFO";
        public const string VIEW_WORK_REWARD = "VIEW_WORK_REWARD";
        public const string VIEW_WORK_RES = "VIEW_WORK_RES";
        #endregion

        #region 公司
        /// <summary>
        /// Company keys: upgrade and reward.
        /// </summary>
        public const string VIEW_COMPANY_UPGRADE = "VIEW_COMPANY_UPGRADE";
        public const string VIEW_COMPANY_REWARD = "VIEW_COMPANY_REWARD";
        #endregion

        #region 技能
        /// <summary>
        /// Skill keys in the life region; the role region has its own COMMAND_ROLE_SKILL, a
        /// different key.
        /// </summary>
        public const string COMMAND_SKILL = "COMMAND_SKILL";
        public const string VIEW_SKILL_UPDATE_ALL_INFO = "VIEW_SKILL_UPDATE_ALL_INFO";
        public const string VIEW_SKILL_UPDATE_UPGRADE_INFO = "VIEW_SKILL_UPDATE_UPGRADE_INFO";
        public const string VIEW_SKILL_OPERATE = "VIEW_SKILL_OPERATE";
        #endregion

        #region 宝物
        /// <summary>
        /// Treasure keys: list, equip and unequip charms, refinement, grade raise, breakthrough,
        /// refine inside the refine screen, and animation.
        /// </summary>
        public const string COMMAND_TREASURE = "COMMAND_TREASURE";//宝物界面
        public const string VIEW_TREASURE_LIST = "VIEW_TREASURE_LIST";//获取宝物列表、挂饰列表
        public const string VIEW_TREASURE_EQUIP = "VIEW_TREASURE_EQUIP";//装备挂饰
        public const string VIEW_TREASURE_UNEQUIP = "VIEW_TREASURE_UNEQUIP";//卸载挂饰
        public const string VIEW_TREASURE_SOPH = "VIEW_TREASURE_SOPH";//宝物祭炼
        public const string VIEW_TREASURE_SOPH_LV = "VIEW_TREASURE_SOPH_LV";//宝物提升品阶
        public const string VIEW_TREASURE_ADVANCE = "VIEW_TREASURE_ADVANCE"; // 宝物突破等级
        /// <summary>
        /// SOPH appears in three keys; this refine-screen variant adds EVOLVETARITY.
        /// </summary>
        public const string VIEW_TREASURE_EVOLVETARITY_SOPH = "VIEW_TREASURE_EVOLVETARITY_SOPH"; // 祭炼界面  祭炼
        public const string VIEW_TREASURE_PLAY_ANIMATOR = "VIEW_TREASURE_PLAY_ANIMATOR"; // 播放动画
        #endregion

        #region 角色
        public const string COMMAND_ROLE = "COMMAND_ROLE";//角色界面
        public const string COMMAND_ROLE_DESTORY = "COMMAND_ROLE_DESTORY";//销毁角色界面

        /// <summary>
        /// Both identifier and value spell LSIT.
        /// </summary>
        public const string VIEW_ROLE_LSIT = "VIEW_ROLE_LSIT";//获取角色列表
        public const string VIEW_ROLE_EVENT = "VIEW_ROLE_EVENT";//响应角色点击
        public const string VIEW_ROLE_UPDATE = "VIEW_ROLE_UPDATE";//响应角色数据更新
        public const string VIEW_ROLE_SELECT = "VIEW_ROLE_SELECT";//获取角色选择
        public const string VIEW_GET_ROLE_DATA = "VIEW_GET_ROLE_DATA";//获取该角色数据

        #region 技能
        public const string COMMAND_ROLE_SKILL = "COMMAND_ROLE_SKILL";//角色技能 界面

        /// <summary>
        /// Per its comment, one key serves both the skill click and the role breakthrough.
        /// </summary>
        public const string VIEW_ROLE_UPGRADE = "VIEW_ROLE_UPGRADE";//角色技能点击/角色 突破
        /// <summary>
        /// One key both equips and unequips talent stars.
        /// </summary>
        public const string VIEW_ROLE_TALENT_EQUIP_OR_UNEQUIP = "VIEW_ROLE_TALENT_EQUIP_OR_UNEQUIP";//装备和卸载天赋之星
        #endregion
        #endregion


        #endregion

        #region 会场
        /// <summary>
        /// Room keys: a create command plus create and enter responses.
        /// </summary>
        public const string COMMAND_ROOM = "COMMAND_ROOM";//创建房间
        public const string VIEW_ROOM_CREATE = "VIEW_ROOM_CREATE";//响应创建房间
        public const string VIEW_ROOM_ENTER = "VIEW_ROOM_ENTER";//响应进入房间
        #endregion
        #region 限时赛事
        /// <summary>
        /// Cup keys: screen, info update, sign-up result and message board.
        /// </summary>
        public const string COMMAND_CUP = "COMMAND_CUP"; // 限时赛事界面
        public const string VIEW_CUP_UPDATE_INFO = "VIEW_CUP_UPDATE_INFO"; // 更新信息
        public const string VIEW_CUP_SIGNUP_RES = "VIEW_CUP_SIGNUP_RES"; // 报名结果
        public const string VIEW_CUP_SHOW_MESSAGE_BOARD = "VIEW_CUP_SHOW_MESSAGE_BOARD"; // 显示通知栏
        #endregion

        #region 跑马灯
        /// <summary>
        /// Marquee key, the only one in its region.
        /// </summary>
        public const string COMMAND_MARQUEE = "COMMAND_MARQUEE"; // 跑马灯
        #endregion

        #region 七日登录
        /// <summary>
        /// Seven-day login keys: open, init, index, and a reward request and reply; the hall's
        /// VIEW_HALL_HIDE_SEVEN_LOGIN_BTN is separate.
        /// </summary>
        public const string COMMAND_SEVEN_LOGIN = "COMMAND_SEVEN_LOGIN"; // 七日登录
        public const string VIEW_SEVEN_LOGIN_INIT_VIEW = "VIEW_SEVEN_LOGIN_INIT_VIEW"; // 界面
        public const string VIEW_SEVEN_LOGIN_INDEX = "VIEW_SEVEN_LOGIN_INDEX"; // 定位
        public const string VIEW_SEVEN_LOGIN_GET_REWARD_REQ = "VIEW_SEVEN_LOGIN_GET_REWARD_REQ"; // 领取奖励
        public const string VIEW_SEVEN_LOGIN_GET_REWARD_RES = "VIEW_SEVEN_LOGIN_GET_REWARD_RES"; // 领取奖励结果
        #endregion

        #region 中秋活动
        /// <summary>
        /// Mid-autumn screen keys; the hall button state key sits in the hall region.
        /// </summary>
        public const string COMMAND_MIDAUTUMN = "COMMAND_MIDAUTUMN"; // 中秋节活动界面
        public const string VIEW_MIDAUTUMN_SHOW_VIEW = "VIEW_MIDAUTUMN_SHOW_VIEW"; // 界面
        #endregion

        #region 公会任务

        /// <summary>
        /// Guild task keys are lower case and follow the task region's shape with a guild prefix;
        /// the command values start with "view_".
        /// </summary>
        public const string COMMAND_GUILD_TASK = "view_guild_task";// 打开公会任务系统
        public const string COMMAND_CLOSE_GUILD_TASK = "view_close_guild_task";// 关闭公会任务系统

        public const string VIEW_GUILD_TASK_INIT_DATA = "view_guild_task_init_data";// 任务界面初始化
        public const string VIEW_GUILD_TASK_TAB_TASK = "view_guild_task_tab_task";// 打开任务界面
        public const string VIEW_GUILD_ASSIST_TASK_TAB_TASK = "view_guild_assist_task_tab_task";// 打开协助任务界面
        /// <summary>
        /// The tab switch value "view_guild_tab" does not contain "task".
        /// </summary>
        public const string VIEW_GUILD_TAB = "view_guild_tab";// 切换页签

        public const string VIEW_GUILD_TASK_OPEN_ACTIVITY_REWARD = "view_guild_task_open_activity_reward"; // 打开公会活动奖励
        public const string VIEW_GUILD_TASK_UPDATE_DATA = "view_guild_task_update_data";// 更新任务数据

        /// <summary>
        /// Guild task tip key; the plain task region uses "view_task_tips_num".
        /// </summary>
        public const string VIEW_GUILD_TASK_TIPS_NUM = "view_guild_task_tips_num";// 任务提示

        /// <summary>
        /// Accept, assist, give up and reward keys.
        /// </summary>
        public const string VIEW_GUILD_TASK_ACCEPT = "view_guild_task_accept";// 接受任务
        public const string VIEW_GUILD_TASK_ASSIST = "view_guild_task_assist";// 协助任务
        public const string VIEW_GUILD_TASK_GIVEUP = "view_guild_task_giveup";// 放弃任务
        public const string VIEW_GUILD_TASK_REWARD = "view_guild_task_reward";// 领取任务奖励
        #endregion

        #region 开房记录
        /// <summary>
        /// Room history: open, init, and separate lists for match records and score records.
        /// </summary>
        public const string COMMAND_ROOM_HISTORY = "COMMAND_ROOM_HISTORY";//开房记录
        public const string VIEW_ROOM_HISTORY_INIT_VIEW = "VIEW_ROOM_HISTORY_INIT_VIEW";//开房记录初始化
        public const string VIEW_MATCH_ROOM_HISTORY_LIST = "VIEW_MATCH_ROOM_HISTORY_LIST";//赛事记录
        public const string VIEW_SCORE_ROOM_HISTORY_LIST = "VIEW_SCORE_ROOM_HISTORY_LIST";//千分记录
        #endregion

        #region 合成
        /// <summary>
        /// Compound keys: open, init, bag refresh and result.
        /// </summary>
        public const string COMMAND_COMPOUND = "COMMAND_COMPOUND";//合成
        public const string VIEW_COMPOUND_INIT_VIEW = "VIEW_COMPOUND_INIT_VIEW";//合成初始化
        public const string VIEW_COMPOUND_UPDATE_BAG = "VIEW_COMPOUND_UPDATE_BAG";//刷新背包
        public const string VIEW_COMPOUND_RES = "VIEW_COMPOUND_RES";//合成一个物品
        #endregion

        #region 摇钱树
        /// <summary>
        /// Money tree screen keys; the hall button tip key is VIEW_HALL_MONEY_TREE_TIPS_NUM.
        /// </summary>
        public const string COMMAND_MONEY_TREE = "COMMAND_MONEY_TREE"; // 摇钱树
        public const string VIEW_MONEY_TREE_INIT_VIEW = "VIEW_MONEY_TREE_INIT_VIEW"; // 初始化界面
        public const string VIEW_MONEY_TREE_GET_COIN = "VIEW_MONEY_TREE_GET_COIN"; // 领取金币
        public const string VIEW_MONEY_TREE_GET_GIFT = "VIEW_MONEY_TREE_GET_GIFT"; // 领取奖励
        #endregion

        #region 查看他人信息
        /// <summary>
        /// Other-player profile keys: open, destroy, request and update; the destroy value is
        /// spelled DESTORY.
        /// </summary>
        public const string COMMAND_USER_DETAIL_PROFILE = "COMMAND_USER_DETAIL_PROFILE";//查看他人信息
        public const string COMMAND_USER_DETAIL_DESTORY = "COMMAND_USER_DETAIL_DESTORY";//销毁他人信息
        public const string VIEW_USER_DETAIL_PROFILE_REQ = "VIEW_USER_DETAIL_PROFILE_REQ";//发送请求玩家详细信息
        public const string VIEW_USER_DETAIL_PROFILE_UPDATE = "VIEW_USER_DETAIL_PROFILE_UPDATE";//更新玩家详细信息
        #endregion

    }
}
