/*
 * Answers zone-entry questions for the selection screen: whether the user's coin fits a zone, and
 * which of the four zones are shown for a given recommended zone. It reads coin from UserProxy and
 * limits from ServCfgProxy's game config.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;


public class SelectZoneProxy : Proxy, IProxy
{
    public new static string NAME = "SelectZoneProxy";

    public enZoneId[] zoneArray = new enZoneId[] { enZoneId.enFree, enZoneId.enMaster, enZoneId.enPeak, enZoneId.enExtreme };

    public SelectZoneProxy() : base(NAME)
    {
    }

    /// <summary>
    /// 是否能进某个场界
    /// 低于限制会返回进场下限，高于限制会返回-1
    /// </summary>
    /// <param name="zone"></param>
    /// <returns></returns>
    public int canEnter(enZoneId zone)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        int curCoin = userProxy.UserInfo.coin;

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var zoneArray = new enZoneId[] { enZoneId.enFree, enZoneId.enMaster, enZoneId.enPeak, enZoneId.enExtreme };
        var gameCfg = servCfgProxy.Cfg.Game;

        LobbyProxy lobbyProxy = AppFacade.Instance.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
        var quickZoneId = lobbyProxy.GetQuickZone(curCoin);

        // A missing zone config also returns -1, the same value as being over the limit.
        var zoneVo = gameCfg.GetZone((int)zone);
        if (zoneVo == null)
        {
            Debug.LogFormat("Select Zone Error, lost zone cfg = {0}", zone);
            return -1;
        }

        var need = 0;

        // Example: coin 500 with min 2000 returns 2000, the minimum itself. Coin 9000 with max
        // 8000 returns -1, and a coin within range returns 0. Here only a max_coin of exactly 0
        // means no upper limit.
        if (curCoin < zoneVo.min_coin)
        {
            need = zoneVo.min_coin;
        }
        else if (zoneVo.max_coin != 0 && curCoin > zoneVo.max_coin)
        {
            return -1;
        }
        return need;

    }

    /// <summary>
    /// 获取推荐和不推荐的场界id
    /// </summary>
    public List<enZoneId> GetRecommendZoneList(enZoneId recommendId)
    {
        List<enZoneId> list = new List<enZoneId>();
        for (var i = 0; i < zoneArray.Length; ++i)
        {
            list.Add(zoneArray[i]);
        }
        // A recommendId of enPeak removes enFree, leaving enMaster, enPeak and enExtreme. A
        // recommendId of enFree or enMaster removes enExtreme instead. Either way three zones
        // remain.
        if ((int)recommendId == 0 || recommendId == enZoneId.enFree || recommendId == enZoneId.enMaster)
        {
            list.Remove(enZoneId.enExtreme);
        }
        else
        {
            list.Remove(enZoneId.enFree);
        }

        return list;
    }

    /// <summary>
    /// 判断列表中是否有指定的
    /// </summary>
    public bool IsContains(enZoneId targetId, List<enZoneId> list)
    {
        // Performs a linear scan. An empty list gives false.
        int len = list.Count;
        for (int i = 0; i < len; i++)
        {
            if (list[i] == targetId)
            {
                return true;
            }
        }
        return false;
    }
}
