/*
 * Holds the player's enemy list and sends the enemy-related server requests, with serializable
 * classes for their JSON payloads. SendInfo replaces the list and SendTrace flips one entry's
 * trace flag on success; both post VIEW_SOCIAL_UPDATE_ENEMY_LIST so views can redraw. The
 * constructor registers a handler for the server-pushed enemyFight_s message, which opens
 * EnemyBoxView only while the game is in the hall. SendFight answers such a notice and hands the
 * returned table to ClassicTableProxy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnemyInfoRes
{
    public EnemyInfoRes()
    {
    }
    public EnemyInfoResult result
    {
        get;
        set;
    }
}
[Serializable]
public class EnemyInfoResult
{
    public EnemyInfoResult()
    {
    }

    public List<EnemyVo> enemys
    {
        get;
        set;
    }
}

[Serializable]
public class EnemyVo
{
    public EnemyVo()
    {
    }
    public int uid
    {
        get;
        set;
    }

    public bool trace
    {
        get;
        set;
    }

    public int dateline
    {
        get;
        set;
    }

    public BriefUserInfoVo profile
    {
        get;
        set;
    }
}

[Serializable]
public class EnemyTraceReq
{
    public EnemyTraceReq()
    {
    }
    public int uid
    {
        get;
        set;
    }

    public bool trace
    {
        get;
        set;
    }
}
[Serializable]
public class EnemyTraceRes
{
    public Boolean result;
    public EnemyTraceRes()
    {
    }
}

[Serializable]
public class EnemyFightNotice
{
    /// <summary>
    /// uid and roomKey go back unchanged in SendFight. zone is cast to enZoneId for the entry check
    /// in EnemyBoxView.
    /// </summary>
    public int uid;
    public int roomKey;
    public int zone;
    public BriefUserInfoVo profile;
}

[Serializable]
public class EnemyFightReq
{
    public int enemy;
    public int roomKey;
    public EnemyFightReq()
    {

    }
}

[Serializable]
public class EnemyFightRes
{
    public Boolean result;
    public EnemyFightRes()
    {
    }
}


public class EnemyProxy : Proxy
{
    public static string NAME = "EnemyProxy";

    public List<EnemyVo> EnemyInfos
    {
        get;
        set;
    }

    public EnemyProxy() : base(NAME)
    {
        // Starts empty, so lookups before the first SendInfo reply find nothing rather than
        // hitting a null list.
        EnemyInfos = new List<EnemyVo>();
        RegisterMessage();
    }

    public void SendInfo()
    {
        NetHelper.Instance.Send<EnemyInfoRes>("enemyInfo", null, (EnemyInfoRes res) =>
         {
             //请求返回
             EnemyInfos = res.result.enemys;
             AppFacade.Instance.SendNotification("VIEW_SOCIAL_UPDATE_ENEMY_LIST");
         });
    }

    public void SendTrace(int uid, bool trace)
    {
        EnemyTraceReq reqData = new EnemyTraceReq();
        reqData.uid = uid;
        reqData.trace = trace;
        NetHelper.Instance.Send<EnemyTraceRes>("enemyTrace", reqData, (EnemyTraceRes res) =>
         {
             if (res.result)
             {
                 ChangeTraceState(uid, trace);
                 AppFacade.Instance.SendNotification("VIEW_SOCIAL_UPDATE_ENEMY_LIST");
             }
             else
             {
                 Debug.LogWarning("操作失败");
             }

             // Built whatever the result is, so listeners of VIEW_SOCIAL_ENEMY_OPER_STATE hear
             // about failures too.
             EnemyOperation operation = new EnemyOperation();
             operation.trace = trace;
             operation.result = res.result;
             AppFacade.Instance.SendNotification("VIEW_SOCIAL_ENEMY_OPER_STATE", operation);
         });
    }

    public void ChangeTraceState(int uid, bool trace)
    {
        // Updates only the first entry with a matching uid. An unknown uid changes nothing.
        for (int index = 0; index < EnemyInfos.Count; index++)
        {
            if (EnemyInfos[index].uid == uid)
            {
                EnemyInfos[index].trace = trace;
                break;
            }
        }
    }

    public void SendFight(int enemy, int roomKey)
    {
        EnemyFightReq reqData = new EnemyFightReq();
        reqData.enemy = enemy;
        reqData.roomKey = roomKey;
        // The reply's table status initialises ClassicTableProxy before VIEW_B2_TABLE_ENTER_QUEUE
        // is posted, so handlers of that notification see the new table.
        NetHelper.Instance.Send<LobbyQueueRes>("enemyFight", reqData, (LobbyQueueRes res) =>
        {
            ClassicTableRespondStatus table = res.result;

            Debug.LogFormat("進入匹配隊列 當前玩家:{0}", table.players.Count);
            ClassicTableProxy tableProxy = AppFacade.Instance.RetrieveProxy(ClassicTableProxy.NAME) as ClassicTableProxy;
            tableProxy.OnInit(table);
            AppFacade.Instance.SendNotification("VIEW_B2_TABLE_ENTER_QUEUE");
        });
    }

    private void OnEnemyFight(NetMsg msg)
    {
        // Notices that arrive outside the hall state are dropped.
        if (MgrHelper.Game.State == enGameState.Hall)
        {
            EnemyFightNotice noticeData = JsonUtil.DeserializeJsonToObject<EnemyFightNotice>(msg.res.payload);
            UIMgr.Instance.Show<EnemyBoxView>(noticeData);
        }
    }

    private void RegisterMessage()
    {
        NetHelper.Instance.Register("enemyFight_s", OnEnemyFight);
    }


    /// <summary>
    /// Linear search that returns the first match, or null.
    /// </summary>
    public EnemyVo GetEnemyInfo(int uid)
    {
        foreach (EnemyVo item in EnemyInfos)
        {
            if (item.uid == uid)
            {
                return item;
            }
        }

        return null;
    }


}


public class EnemyOperation
{
    /// <summary>
    /// Echoes the requested trace direction together with the server's result.
    /// </summary>
    public bool trace;
    public bool result;
}
