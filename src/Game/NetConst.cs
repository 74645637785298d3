/*
 * Holds the event-name strings the client sends to and receives from the game server. They are
 * grouped by feature: matchmaking, round flow, movement, chat, gifts, AI tips and custom rooms.
 * Client-sent names carry no "_s" suffix, and server notices end in "_s" except the AI-tips
 * notice, which starts with "s_" instead. Because each value is const, it is copied into calling
 * code at compile time, so an edited value reaches other assemblies only after they are rebuilt.
 */
namespace Game
{
public class NetConst
{
    //客户端请求
    public const string   C2S_JOIN    = "playerJoin";                     //发送游戏开始     
    public const string   C2S_LOBBY_QUEUE = "playerQueue";                //加入匹配大厅
    /// <summary>
    /// The value is "playerExitRoom", not a queue-named string, while the matching reply
    /// S2C_LOBBY_QUEUE_EXIT is "playerQueueExit_s", so search by value as well as by name.
    /// </summary>
    public const string   C2S_LOBBY_QUEUE_EXIT = "playerExitRoom";        //退出匹配大厅
    public const string   C2S_PLAYER_READY = "playerReady";               //玩家进入游戏完毕
    //服务器通知
    public const string   S2C_LOBBY_QUEUE_UPDATE = "playerQueue_s";       //匹配大厅更新
    public const string   S2C_LOBBY_QUEUE_EXIT = "playerQueueExit_s";     //退出匹配大厅回应

    public const string C2S_GAME_NEXT = "playerRequestNext";              //玩家请求下一回合
    public const string S2C_WAITING    = "waiting_s";                     //设置游戏状态                       
    public const string S2C_START      = "start_s";                       //游戏开始
    public const string S2C_ROOM_END   = "roomEnd_s";                     //房间结束 
    public const string S2C_ROOM_CANCLE = "roomCancel_s";                 //房间取消


    public const string S2C_REQUEST_NEXT = "requestNext_s";               //服务器广播下一回合准备
    public const string S2C_MULTIPLE     = "multipleNotify_s";              //倍数指向性显示
    //随机显示水晶 
    public const string S2C_RADOM_MULTIPLE = "randomMultiple_s";             
    //客户端请求
    public const string C2S_MOVE	   = "playerMove";                   //发送移动事件
    //服务器通知
    public const string S2C_REQ_MOVE   = "requestMove_s";                //服务器广播移动数据
    public const string S2C_MOVED	   = "moved_s";                      //玩家移动结束
    public const string S2C_ALL_MOVED  = "allMoved_s";                   //所有玩家移动结束

    //通用消息
    public const string C2S_SEND_MESSAGE   = "playerSendMessage";        //发送通用消息
    public const string S2C_SEND_MESSAGE   = "sendMessage_s";            //广播通用消息

    //发礼物
    public const string C2S_SEND_GIFT      = "playerSendGift";           //赠送礼物
    public const string S2C_SNEG_GIFT      = "sendGift_s";               //广播赠送礼物

    //AI高级提示
    public const string C2S_USE_highLevelAiTips = "c_use_highLevelAiTips";//使用AI高级提示
    public const string S2C_USE_highLevelAiTips = "s_use_highLevelAiTips";//AI高级提示广播

    //自建房相关包
    public const string C2S_ROOM_CREATE          = "customRoomCreate";          //创建自建房
    public const string C2S_INVITE_REQ           = "customRoomInvite";          //邀请好友
    public const string S2C_INVITE_NOTICE        = "customRoomInvite_s";        //被邀请好友通知
    public const string C2S_KICK_REQ             = "customRoomKick";            //踢人
    public const string S2C_KICK_NOTICE          = "customRoomKick_s";          //踢人通知
    public const string C2S_ENTER_ROOM_REQ       = "customRoomEnter";           //通过邀请进入房间
    public const string C2S_ROOM_START           = "customRoomStart";           //开始游戏
    public const string C2S_ROOM_INVITE_RESPONSE = "customRoomInviteResponse";  //接收或拒绝邀请
    public const string S2C_ROOM_START_NOTICE    = "customRoomStart_s";         //开始游戏广播
    public const string S2C_ROOM_DISSOLVE_NOTICE = "customRoomDissolve_s";      //房间解散广播
    public const string S2C_ROOM_READY_NOTICE    = "customRoomReady_s";         //room准备状态广播
    public const string S2C_ROOM_INVITE_RESPONSE_NOTIVE = "customRoomInviteResponse_s";//被邀人响应通知
    
}

}  // namespace Game
