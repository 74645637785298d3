using System.Collections.Generic;

/// <summary>
/// 求个人历史牌桌列表 CS_ROOM_HISTORY
/// 2022-02-24 17:15:08
/// </summary>
public class RoomHistoryReq
{
    /// <summary>
    /// 房间类型
    /// </summary>
    public string roomType;
}
/// <summary>
/// 玩家简要信息
/// (2022-02-24 17:15:08)
/// </summary>
public class PlayerBrief
{
    /// <summary>
    /// 昵称
    /// </summary>
    public string name;
    /// <summary>
    /// 用户Id
    /// </summary>
    public int uid;
    /// <summary>
    /// 当前使用的角色id
    /// </summary>
    public int role;
}
/// <summary>
/// 比赛场-玩家当局数据
/// (2022-02-24 17:15:08)
/// </summary>
public class MatchPlayerInfo
{
    /// <summary>
    /// 本局得金币
    /// </summary>
    public int coin;
    /// <summary>
    /// 本局得奖杯
    /// </summary>
    public int trophy;
    /// <summary>
    /// 玩家简要信息
    /// </summary>
    public PlayerBrief intro;
}
/// <summary>
/// 比赛场-牌桌历史简要
/// (2022-02-24 17:15:08)
/// </summary>
public class MatchRoomInfo
{
    /// <summary>
    /// 操作时间utc秒
    /// </summary>
    public int dateline;
    /// <summary>
    /// 玩家列表
    /// </summary>
    public List<MatchPlayerInfo> players;
}
/// <summary>
/// 计分场-玩家当局数据
/// (2022-02-24 17:15:08)
/// </summary>
public class SocrePlayerInfo
{
    /// <summary>
    /// 本局得分
    /// </summary>
    public int score;
    /// <summary>
    /// 本局奖杯变化
    /// </summary>
    public int trophy;
    /// <summary>
    /// 玩家简要信息
    /// </summary>
    public PlayerBrief intro;
}
/// <summary>
/// 计分场-牌桌历史简要
/// (2022-02-24 17:15:08)
/// </summary>
public class ScoreRoomInfo
{
    /// <summary>
    /// 局数
    /// </summary>
    public int round;
    /// <summary>
    /// 操作时间utc秒
    /// </summary>
    public int dateline;
    /// <summary>
    /// 玩家列表
    /// </summary>
    public List<SocrePlayerInfo> players;
}
/// <summary>
/// 求个人历史牌桌列表回复-比赛场 SC_COMPETITION_HISTORY
/// 2022-02-24 17:15:08
/// </summary>
public class MatchRoomHistoryRes
{
    /// <summary>
    /// 牌桌数据列表
    /// </summary>
    public List<MatchRoomInfo> result;
}
/// <summary>
/// 求个人历史牌桌列表回复-计分场 SC_SCORE_HISTORY
/// 2022-02-24 17:15:08
/// </summary>
public class ScoreRoomHistoryRes
{
    /// <summary>
    /// 牌桌数据列表
    /// </summary>
    public List<ScoreRoomInfo> result;
}
