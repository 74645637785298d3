using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
public delegate void TimerCallback();
public delegate void TimerSecondCallback(int second);
public delegate void LoadCfgCallback<T>(List<T> list);
public delegate void LoadCfgCallback2(object obj);
public delegate void LoadCfgCallBack();
public delegate void LoadCfgDataCallBack(string data);
public delegate void ParticleAutoDestroyCallBack();
public delegate void LoadNativeResCallBack();
public delegate void LoadingProgress(int percent, string msg);
public delegate void InitSDKCallback(string json);
public delegate void UpdaterCallBack();
public delegate void ZipFinishCallback();
public delegate void AnimationEndCallBack();
public delegate void DealCallBack();
public delegate void HttpPostCallback<T>(T t);

public delegate void LoginCallback(string json);
public delegate void LogoutCallback(string json);
public delegate void SetUserAndLogoutCallback(string json);
public delegate void LoginFacebookCallback(string json);
public delegate void LoginGooogleGameCallback(string json);
public delegate void LoginGameCenterCallback(string json);
public delegate void PurchaseBillingCallback(string json);
public delegate void GetItemsDetailBillingCallback(string json);
public delegate void BindNetworkUserCallback(string json);
public delegate void UnBindNetworkUserCallback(string json);
public delegate void FetchUserNetworkUserCallback(string json);
public delegate void AppInfoCallback(string json);
public delegate void GetOfferCountCallback(int num);
/// <summary>    /// 图片保存的回调    /// </summary>    
/// <param name="url"></param>    
public delegate void ScreenshotCallBack(string url);
public delegate void WaitingViewCallBack();
public delegate void SettingToggleCallback(bool value);
public delegate void MessageBoxLeftBtnCallback();
public delegate void MessageBoxRightBtnCallback();
public delegate void MessageBoxMiddleBtnCallback();
public delegate void MessageBox4GCallBack();
public delegate void ChatCompleteCallback();


/// <summary>
/// Socket网络消息返回回调
/// </summary>
/// <param name="msg"></param>
public delegate void ProcessNetMessage(NetMsg msg);
public delegate void ProcessNetErrorMessage(string errorCode);

public delegate void SocketCallBackOne<T>(T res);
public delegate void SocketCallBack<T, T2>(T res, T2 obj);
public delegate void SocketCallBackError<T>(T res);
/// <summary>
/// This delegate is internal, unlike the other callbacks, so it can only be used inside this
/// assembly.
/// </summary>
internal delegate void SocketQueue(string msgId, string action, object payload);


//@大厅功能界面对应类型@
public enum enPopWindow
{
    enBankruptcy,
    enVip,
    enScrore,
    enSocial,
    enSignIn,
    enFirstInitUser,
    enDailyBuff,
    enLevel
}

//@界面类型@
public enum UIType
{
    None,
    Fixed,
    Normal,
    PopMsg,
    Top
}

//@界面显示方式@
public enum UIMode
{
    DoNothing,
    HideOther,
    NeedBack,
    NoNeedBack,
    NoMode
}

//@界面遮挡类型@
public enum UICollider
{
    None,
    Normal,
    WithBg
}

//@大厅背包标签定义@
public enum enBagTab
{
    All,
    Box,
    Func
}

//@大厅商城标签定义@
public enum enStoreTab
{
    Coin,
    Purchase,
    Item,
    Race,
}

//@标签定义@
public enum enPurchaseSType
{
    Sale,
    Vip,
    Store
}

public enum enDailyBuff
{
    /// <summary>
    /// The numbering starts at 1, so default(enDailyBuff), which is 0, is not a named member. An
    /// unset field will not match any case.
    /// </summary>
    enBet = 1,
    enExp = 2,
    enRecharge = 3,
    enOnSale = 4,
}
//@定义金币商城标签索引@
public enum enStoreTabIndex
{
    None,
    Coin,
    Product,
    Common,
    Vip
}

//@商城活动列表类型@
public enum enStoreActivityType
{
    //优质客户
    Vip,
    //充值双倍
    Double,
    //活动
    Activity,
    MonthCard
}
//@标签定义@
public enum enRankTab
{
    enRankTab_None,
    //富
    enRankTab_Rich,
    //皇
    enRankTab_Win,
    //人气
    enRankTab_RP,
    //企
    enRankTab_Guild,
    //力量
    enRankTab_Strenth,
    //等级
    enRankTab_Level,
}


//@标签定义@
public enum enTaskTab
{
    enDailyTask,
    enAchievement
}

public enum enBoonTab
{
    DonateCoin,
    LoginReward,
    SignIn,
    OnlineReward,
}

public enum enSevenLoginDay
{
    /// <summary>
    /// None is 0, so each day's value equals its day number, for example Four is 4. Max is 8, one
    /// past the last day.
    /// </summary>
    None, One, Two, Threee, Four, Five, Six, Senven, Max
}

public enum enSevenLoginIconType
{
    None, Icon, Role
}

public enum SocialTab
{
    Friend,
    Enemy,
    Black
}

//好友操作类型
public enum FriendOperationType
{
    None,
    List,
    Add_Recommend,
    Add_Search,
    Del,
    Del_Confim,
    Del_Cancel,
    Req
}

//账号绑定类型
public enum BindingType
{
    GoolgePaly,
    Facebook,
    GameCenter
}

//贴纸操作类型
public enum StickerOperationType
{
    None,
    Unlock,
    Uprade,
    SpeedUprade
}

//贴纸状态
public enum StickerState
{
    None,
    Set,
    Upgrade,
    UnOwner,
    Owner
}

public enum enTaskStatus
{
    //完成
    enFinished,
    //未完成
    enUnfinished,
    //锁定
    enLock,
    //已领取
    enRewarded
}

public enum enActivityBoxType
{
    None,//无
    Done,//预览
    Undone,//激活
    Geted,//已领取
}

public enum enGuildTaskTab
{
    enTask,
    enAssistTask
}

public enum enGuildTaskStatus
{
    //完成
    enFinished,
    //未完成
    enUnfinished,
    //已领取
    enRewarded
}

public enum enThemeState
{
    //锁定的奖励
    Lock,
    //解锁的奖励
    Unlock,
    //生效中的奖励
    InUse
}

//@经验条类型
public enum enExplanState
{
    Normal,
    On,
    Off,
}

//倒计时显示格式
public enum enTimerFormatType
{
    Second,
    Second_TextMeshPro,
    HHMMSS,
    HHMMSS_TextMeshPro,
    HHMM_TextMeshPro,
    XXmXXs_TextMeshPro,
    DAY,
    None
}


//@网络状态定义@
public enum enSocketState
{
    Offline,    //脱机
    Connected,  //已连接
    Online,     //在线状态
}
//@游戏网络使用方式@
public enum enGameNetType
{
    /// <summary>
    /// No connection is in use; the socket's read loop stops at the next read.
    /// </summary>
    None,
    Single,
    Online
}
public enum enGameState
{
    None,
    /// <summary>
    /// Loading is fixed at 2, so None is 0, Hall is 3 and Game is 4. No member has the value 1, and
    /// any code that stores or compares these as numbers must allow for that gap.
    /// </summary>
    Loading = 2,
    Hall,
    Game
}

//@加载任务@
public enum enLoadingTask
{
    UpdateAsset,
    LoadLocalCfg,
    ObtainPlayerInfo,
    PreloadAsset
}

//@玩家状态@
public enum enPlayerState
{
    None,
    TableWait,
    TablePlaying
}
//@玩家游戏状态@
public enum enPlayerGameState
{
    //无状态
    Nothing,
    // The same "no state" under the name PlayMediator gives it.
    None = Nothing,
    //为空
    Empty,
    //已准备
    Ready,
    //已离开
    Leave,
    //游戏中
    Playing,
    //结算中
    Result,
    //等待继续中
    ContinueClock,
}
public enum enTableState
{
    None,
    //匹配中
    Queueing,
    //等待Table
    Waiting,
    //开始
    Start,
    //请求调整座位
    RequestMove,
    //结算
    ResultEnd,
    //继续
    Continue
}
public enum enScoreViewType
{
    Share,
    Score,
}

//------------------------TableJDZ-------------------------------

public enum enTableSite
{
    None,
    Me,
    Face,
    Front,
    Next
}


//----------------------------ChristMas---------------------------
public enum enEffect
{
    /// <summary>
    /// These values line up with enLang by position, with Unknown at 0 matching None at 0.
    /// </summary>
    Unknown,
    Zh_CN,
    Zh_HK,
    Zh_TW,
    EN
}

/// <summary>
/// The members are in the same order as enEffect, so both enums map 0 to 4 onto the same languages.
/// A numeric cast between them keeps the language only while the two stay aligned.
/// </summary>
public enum enLang
{
    None, //the  unit  test
    Zh_CN,
    Zh_HK,
    Zh_TW,
    EN,
}

/// <summary>
/// The voice pack of the characters. The first five keep enLang's values; SmartFox is the default
/// pack, used until the player picks one.
/// </summary>
public enum enVoiceType
{
    None,
    Zh_CN,
    Zh_HK,
    Zh_TW,
    EN,
    SmartFox,
}

public enum enMessageTab
{
    //表情界面的index
    Emoji = 0,
    // The sticker tab under the name MessageViewMediator gives it.
    Emoj = Emoji,
    //聊天文本输入界面的index
    Text = 1,
}

//@标签定义@
public enum enChatTab
{
    /// <summary>
    /// None is -1, so World, Guild and Friend take 0, 1 and 2. The last three can be used directly
    /// as zero-based tab indices.
    /// </summary>
    None = -1,
    World,
    Guild,
    Friend
}

public enum enChatChannel
{
    /// <summary>
    /// Announcement is 1, and the rest follow on: Public is 2, Private is 3 and Guild is 4. Adding
    /// a member in the middle renumbers every member after it.
    /// </summary>
    None = 0,
    Announcement = 1,//走马灯
    Public,//世界聊天
    Private,
    Guild,
}

public enum enChatType
{
    Text,
    Emoji,
}

//@邮件标签定义@
public enum enMailTab
{
    //未读
    UnRead,
    //已读
    Read,
}

//--------------------------背包--------------------------
public enum enItemType
{
    /// <summary>
    /// Only the first three values are explicit. Normal continues at 4, and the rest follow up to
    /// Pebble at 10. Inserting a member before Pebble shifts every value after the insertion point.
    /// </summary>
    enItemType_RenameCard = 1,//改名卡    
    enItemType_BuffFunction = 2,//buff道具
    enItemType_Box = 3,//宝箱

    enItemType_Normal,//普通道具
    enItemType_Gem,// 加宝石
    enItemType_Coin,// 加金币
    enItemType_Other,// 其他 祝福手册
    enItemType_Sell,// 出分
    enItemType_RoleChip, //角色碎片
    enItemType_Pebble, //土豪卡
}


//功能道具 道具的模拟时间类型
public enum enExplainViewType
{
    ChristmasRoleSkinView,
    MoneyTreeView,
}

public enum enRoleTab
{
    Male,//男
    FeMale, //女
}

internal enum enItemMoveState
{
    Begin, //物品被使用
    Born, //开始论动画
    Move,  //物品到右下角没有播放消失特效的的状态
    Disappear, //播放消失动画中
}

//------------------------换称号-------------
public enum enTitleTab
{
    UnGot,
    Got,
}
//------------------------更换头像--------------------
public enum enModifyUserInfoTab
{
    Avataer,
    Name,
}

//------------------------图片质量等级--------------------
public enum enQuality
{
    enQuality_White,
    enQuality_Blue,
    enQuality_Orange,
    enQuality_Red,
    /// <summary>
    /// Max is 4, which equals the number of real quality levels before it. It can serve as a loop
    /// bound or array length.
    /// </summary>
    enQuality_Max,
}

//------------------------功能tab--------------------
public enum enB2TableFunTab
{
    enRecordCard,
    enHistoryRecord,
    enAIAuto,
    enHighAIAuto,
    enSetting,
}


//掉落动画
public enum ActionType
{
    Deal,
    Dragon,
    DragonEffect,
    AllMove
}

public enum RefreshType
{
    Leval,//不同级别
    Rarity,//不同稀有度
    Quality,//品质刷新
    Attri,//属性刷新
}


/// <summary>
/// 技能面板tab
/// </summary>
public enum enTabSkill
{
    //技能
    Skill = 0,
    //新增的技能预览
    AllSkill = 1,
}

public enum enTreasureOpenFrom
{
    //装备栏
    SelfEquip,
    //背包
    Bag,
    //他人
    Other,
}

public enum enColor
{
    /// <summary>
    /// The numbering starts at 1, so 0 is not a named colour. Each member's explicit value should
    /// stay fixed when members are added.
    /// </summary>
    White = 1,
    MaizeYellow = 2,
    SimpleYellow = 3,
    Yellow = 4,
    Red = 5,
    Green = 6,
    Blue = 7,
    Orange = 8,
    Gray = 9,
    LightYellow = 10,
    LightBlue = 11,
    Dark_Green = 12,
    Deep_Red = 13
}

/// <summary>
/// 宝物界面tab
/// </summary>
public enum TreasureTab
{
    TreasureBag,
    QualitySoph,
    LvSoph,
}

public enum TreasureAni
{
    UpgradeNormal,
    UpgradeSucced,
    UpgradeFail,
    UpgradeUnchange,
    UpgradeOn,
}

public enum SkillOperateType
{
    Upgrade,
    Reset,
    Use
}

public enum BtnType
{
    /// <summary>
    /// RecordCard starts at 0, so these values can be used as positional indices. The order has to
    /// stay fixed.
    /// </summary>
    RecordCard = 0,//记牌
    HistoryRecord,//历史记录
    HighAuto,//高级AI
}

public enum enBuildType
{
    None,
    Total,
    Bank,
    Library,
    Casino
}

//@公会界面人员工种@
public enum WorkType
{
    //搬运工 番
    Dealer = 1,
    //仓管员 贵
    Stock = 2,
    //矿工 矿石
    Mine = 3,
}


//--------------------------------------------第二关----------------------------
//出牌类型
public enum enB2Rule
{
    /// <summary>
    /// Pass is 0, so default(enB2Rule) means a pass. Each type has a fixed number, from Single at 1
    /// up to StraightWith13 at 9.
    /// </summary>
    Pass = 0,
    Single = 1,
    Pair = 2,
    Three = 3,
    Straight = 4,
    Flush = 5,
    Gourd = 6,
    FourWithSingle = 7,
    StraightFlush = 8,
    StraightWith13 = 9
}

/// <summary>
/// 卡牌花色
/// </summary>
public enum enCardColor
{
    /// <summary>
    /// None is 0, so an unset suit is not a real suit. The real suits are numbered from Diamonds at
    /// 1 up to Spades at 4.
    /// </summary>
    None = 0,
    Diamonds = 1,   //方块
    Clubs = 2,  //梅花
    Hearts = 3, //红心
    Spades = 4, //黑桃
}

//出牌结果
public enum enPlayOperationType
{
    Pass,
    Play
}

//卡牌大小 数字
public enum enCardNum
{
    /// <summary>
    /// Ace is 1 and the jokers are 14 and 15. Play ranking goes through ICardRule.CompareCardNum
    /// rather than these raw values.
    /// </summary>
    enA = 1,
    en2 = 2,
    en3 = 3,
    en4 = 4,
    en5 = 5,
    en6 = 6,
    en7 = 7,
    en8 = 8,
    en9 = 9,
    en10 = 10,
    enJ = 11,
    enQ = 12,
    enK = 13,
    enBlackJoker = 14,  //小鬼
    enRedJoker = 15 //大鬼
}

public enum enCardCompare
{
    /// <summary>
    /// The values -1, 0 and 1 match the sign of a conventional comparison result. For example, a
    /// comparison result of -1 means the left card is lower.
    /// </summary>
    enLess = -1,
    enEqual = 0,
    enGreater = 1
}

public enum enOrientation
{
    Up,
    Down,
    Left,
    Right,
}

public enum enB2CardType
{
    enNormal,
    enTop,
    enBomb
}

//房间类型
public enum TableType
{
    ClassicsRoom,   //经典房
    PersonaRoom,    //标签房
    CupRoom,    //梭哈杯赛房
    // The classic room under the other names its callers use: four seats filled by the quick
    // match, coins as the table's currency, continue and revenge between hands.
    ClassicRoom = ClassicsRoom,
    ClassicFourPlayerRoom = ClassicsRoom,
    Normal = ClassicsRoom,
    AB = ClassicsRoom,
}

public enum enCupRaceStage
{
    None,
    Closed,
    SignUp,
    KnockoutRace,
    SeedRace,
    FinalRace
}

public enum enCupRankType
{
    Top100,
    Top10,
    Top10_buy_one,
}

public enum EndRoomType
{
    HostSelfBankruptcy,    //"Host self bankruptcy/房主自己破产";
    HostOtherBankruptcy,    //"Host other bankruptcy/其他人破产，牌局结束";
    Bankruptcy,    //"Other bankruptcy/其他人破产";
    Normal,// 正常结束
}
