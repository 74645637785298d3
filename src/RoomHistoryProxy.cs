/// <summary>
/// desc: 战绩/战监
/// </summary>
using System.Collections.Generic;
public class RoomHistoryProxy : Proxy, IProxy
{
    public static string NAME = "RoomHistoryProxy";

    //战监房间集合
    private List<MatchRoomInfo> m_matchRoomList;

    //战绩房间集合
    private List<ScoreRoomInfo> m_scoreRoomList;

    //构造函数
    public RoomHistoryProxy() : base(NAME) { }

    //析构函数
    ~RoomHistoryProxy() { }

    //进入战绩/战监请求
    public void RoomHistoryReq(string type)
    {
        RoomHistoryReq req = new RoomHistoryReq();
        req.roomType = type;
        // Only the exact string "match_room" selects the match branch, and any other value,
        // including null, is sent as a score request.
        if (type == "match_room")
        {
            NetHelper.Instance.Send<MatchRoomHistoryRes>("roomHistory", req, new SocketCallBackOne<MatchRoomHistoryRes>((MatchRoomHistoryRes res) =>
            {
                // The list is cached before the view opens, so code that runs while the view is
                // open gets the same list from GetMatchRoomList.
                m_matchRoomList = res.result;
                UIMgr.Instance.Show<MatchRoomHistoryView>(m_matchRoomList, false);
            }), false, null);
        }
        else
        {
            NetHelper.Instance.Send<ScoreRoomHistoryRes>("roomHistory", req, new SocketCallBackOne<ScoreRoomHistoryRes>((ScoreRoomHistoryRes res) =>
            {
                m_scoreRoomList = res.result;
                UIMgr.Instance.Show<ScoreRoomHistoryView>(m_scoreRoomList, false);
            }), false, null);
        }
    }

    /// <summary>
    /// Returns null until the first match_room response arrives, and each later response replaces
    /// the list.
    /// </summary>
    public List<MatchRoomInfo> GetMatchRoomList()
    {
        return m_matchRoomList;
    }

    /// <summary>
    /// Returns null until a score response arrives, and each later response replaces the list.
    /// </summary>
    public List<ScoreRoomInfo> GetScoreRoomList()
    {
        return m_scoreRoomList;
    }
}
