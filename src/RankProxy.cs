/*
 * Caches leaderboard data per tab: role rankings and the player's own standing are keyed by tab,
 * while guild rankings sit in a single list. SendRankList answers from the cache by posting
 * "view_rank_update_currank" at once; otherwise it sends a "rankList" request carrying the tab's
 * integer id. Its callback stores the list and own rank before posting the same notification, so
 * listeners can read them through the getters. ClearAllRankList empties every cache, so the next
 * request for any tab goes to the network.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankProxy : Proxy
{
    public static new string NAME = "RankProxy";

    private Dictionary<enRankTab, List<RankRoleVo>> m_roleRankList = new Dictionary<enRankTab, List<RankRoleVo>>();
    private Dictionary<enRankTab, MyRankData> m_myRank = new Dictionary<enRankTab, MyRankData>();
    private List<RankGuildVo> m_guildRankList = new List<RankGuildVo>();

	public RankProxy() : base(RankProxy.NAME){

	}

    ~RankProxy()
    {

    }
    
    public List<RankRoleVo> GetRanks(enRankTab tab)
    {
        // Guild rankings are never stored in the role dictionary; callers must use GetGuildRanks
        // for that tab.
        if (tab == enRankTab.enRankTab_Guild) {
            return null;
        }
        if (m_roleRankList.ContainsKey(tab)) {
            return m_roleRankList[tab];
        } else {
            return null;
        }
    }

    public List<RankGuildVo> GetGuildRanks() {
        return m_guildRankList;
    }

    public void SetRanks(enRankTab tab, List<RankRoleVo> list) {
        if (m_roleRankList.ContainsKey(tab)) {
            m_roleRankList[tab] = list;
        } else {
            m_roleRankList.Add(tab, list);
        }
    }

    /// <summary>
    /// The tab argument is ignored, so any call replaces the single guild list.
    /// </summary>
    public void SetRanks(enRankTab tab, List<RankGuildVo> list) {
        m_guildRankList = list;
    }

    public void SetMyRank(enRankTab tab, MyRankData myRank) {
        if (m_myRank.ContainsKey(tab)) {
            m_myRank[tab] = myRank;
        } else {
            m_myRank.Add(tab, myRank);
        }
    }

    public MyRankData GetMyRank(enRankTab tab) {
        if (m_myRank.ContainsKey(tab)) {
            return m_myRank[tab];
        } else {
            return null;
        }
    }

    public void SendRankList(enRankTab rankTab) {
        if (rankTab == enRankTab.enRankTab_Guild) {
            // The guild cache counts as filled only when non-empty, so an empty server result is
            // fetched again on every call.
            if (m_guildRankList.Count > 0) {
                AppFacade.Instance.SendNotification("view_rank_update_currank", rankTab);
                return;
            }
            RankListReq req = new RankListReq();
            req.id = (int)rankTab;
            NetHelper.Instance.Send<RankGuildListRes>("rankList", req, (RankGuildListRes res) => {
                enRankTab rank = rankTab;
                SetRanks(rank, res.result.list);
                // The own rank is stored under the same tab before the notification, so
                // GetMyRank(tab) is already set when listeners react.
                SetMyRank(rank, res.result.myRankData);
                AppFacade.Instance.SendNotification("view_rank_update_currank", rank);
            });
        } else {
            List<RankRoleVo> list = GetRanks(rankTab);
            // Role caches are tested for null rather than emptiness, so an empty list from the
            // server still counts as cached.
            if (list != null) {
                AppFacade.Instance.SendNotification("view_rank_update_currank", rankTab);
                return;
            }
            RankListReq req = new RankListReq();
            req.id = (int)rankTab;
            NetHelper.Instance.Send<RankRoleListRes>("rankList", req, (RankRoleListRes res) => {
                enRankTab rank = rankTab;
                SetRanks(rank, res.result.list);
                SetMyRank(rank, res.result.myRankData);
                AppFacade.Instance.SendNotification("view_rank_update_currank", rank);
            });
        }
    }

    public void ClearAllRankList()
    {
        m_roleRankList.Clear();
        m_myRank.Clear();
        m_guildRankList.Clear();
    }
}
