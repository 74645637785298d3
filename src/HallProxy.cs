/*
 * Plain data classes for lobby messages: a login token, a queue request by zone and its status
 * reply, the host of an assigned room, queue update and exit notices with player counts, and
 * replies for leaving the queue, readying and the next request. They hold no logic; each only
 * exposes settable members for the code that builds or reads these messages.
 */
using UnityEngine;
using PureMVC.Patterns;

public class LoginReq
{
    public string token { get; set; }
}

public class LobbyQueueReq
{
    public LobbyQueueReq()
    {
    }

    public int zone { set; get; }
}

public class LobbyQueueRes
{
    public LobbyQueueRes()
    {
    }

    public ClassicTableRespondStatus result { set; get; }
}

public class LobbyAssignRoomVo
{
    public string ip { set; get; }
    public int port { set; get; }

    public LobbyAssignRoomVo()
    {
    }
}

public class LobbyAssignRoomRes
{
    public LobbyAssignRoomRes()
    {
    }

    /// <summary>
    /// The assigned room's server, given as an ip string and a port number.
    /// </summary>
    public LobbyAssignRoomVo host { set; get; }
}

public class QueueUpdateNotify
{
    public int player { get; set; } // 每个房间PK队列中玩家的数量

    /// <summary>
    /// ready is a public field, unlike the properties around it.
    /// </summary>
    public bool ready;
    public int currency { set; get; }
    public int coin { set; get; }
    public BriefUserInfoVo profile { get; set; }

    public QueueUpdateNotify()
    {
    }
}

public class QueueExitNotify
{
    public int player { get; set; } // 每个房间PK队列中玩家的数量

    public QueueExitNotify()
    {
    }
}

public class LobbyQueueExitRes
{
    public LobbyQueueExitRes()
    {
    }

    public bool result { set; get; }
}

public class LobbyReadyRes
{
    public LobbyReadyRes()
    {
    }
}

public class LobbyRequestNextReq
{
    public LobbyRequestNextReq()
    {
    }

    public bool next { get; set; }
}

public class LobbyRequestNextRes
{
    public LobbyRequestNextRes()
    {
    }
}
