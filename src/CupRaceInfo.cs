/*
 * Plain data types for cup race messages, read and written as JSON by the network layer and
 * JsonUtil. Responses wrap their payload in a result member. CupRaceInfo.info stays an untyped
 * object until CupProxy picks the stage type from status. CupRaceTopTenResult also keeps the
 * player's own bets per top player in myGuessList.
 */
using UnityEngine;
using System.Collections.Generic;


public class CupRank
{
    public int value { get; set; }
    public int rank { get; set; }

    public BriefUserInfoVo profile { get; set; }
}

public class CupRaceCloseInfo
{
    public int nextOpenDateline;
    public List<CupRank> rank;
}


public class CupKnockoutRaceInfo
{
    public int ticketEndDateline;
    /// <summary>
    /// Flat list of start/end pairs: entries 0 and 1 bound the first race window and entries 2 and
    /// 3 the next, as read by CupProxy.IsInRaceTime.
    /// </summary>
    public List<int> raceDateline;
    public int endDateline;
}

public class CupTeamRaceInfo
{
    public List<int> raceDateline;
    public int endDateline;
}

public class CupSeedRaceInfo
{
    public List<int> raceDateline;
    public int endDateline;
}

public class CupFinalRaceInfo
{
    public List<int> raceDateline;
    public int endDateline;
}

public class CupRaceInfo
{
    public int typeId;
    public string status;
    /// <summary>
    /// Left untyped here, because its shape depends on status.
    /// </summary>
    public object info;
    public CupRaceMyInfo me;
}

public class CupRaceInfoRes
{
    public CupRaceInfo result;
}

public class CupRaceSingUpRes
{
    public CupRaceMyInfo result { get; set; }
}


public class CupRaceMyInfo
{
    /// <summary>
    /// Status string that CupProxy.GetRaceStage maps to a stage.
    /// </summary>
    public string status;
    public int score;
    public int goldScore;
    public int rank;
    public int riseRankScore;
    public int param;
    /// <summary>
    /// Count of aids used, compared against the configured aid options in CupProxy.HasSponsorTime.
    /// </summary>
    public int aidUsedNum;
}

public class CupRaceAidResult
{
    public int score;
}

public class CupRaceAidRes
{
    public CupRaceAidResult result;
}

public class CupRaceQueueRes
{
    public ClassicTableRespondStatus result { get; set; }
}



public class CupRaceRankInfo
{
    public int uid;
    public int rank;
    public int score;
    public int goldScore;

    public int value;
    public float odds;
    public BriefUserInfoVo profile;
}

public class CupRaceRankResult
{
    public List<CupRaceRankInfo> list;
}

public class CupRaceRankRes
{
    public CupRaceRankResult result;
}

public class CupRaceMessageBoardReq
{
    public int uid;
}

public class RaceHost
{
    public int uid;
    public int rank;
    public int score;
    public string status;
    public BriefUserInfoVo profile;
}

public class CupRaceMessageBoardInfo
{
    public string message;
    public int messageId;
    public BriefUserInfoVo profile;
    public int like;
    public int dateline;
}

public class CupRaceMessageBoardResult
{
    public RaceHost host;
    public List<CupRaceMessageBoardInfo> messageList;
    public List<int> likeList;
}

public class CupRaceMessageBoardRes
{
    public CupRaceMessageBoardResult result;
}

public class CupRaceLeaveMessageReq
{
    public int uid;
    public string message;
}

public class CupRaceLeaveMessageResult
{
    public int messageId;
}

public class CupRaceLeaveMessageRes
{
    public CupRaceLeaveMessageResult result;
}


public class CupRaceMessageLikeReq
{
    public int messageId;
}

/// <summary>
/// Empty: the client reads no fields from a like response.
/// </summary>
public class CupRaceMessageLikeRes
{

}

public class CupRaceTopTenResult
{   
    public class BetInfo {
        public int topUid;
        public int coin;
    }

    public List<CupRaceRankInfo> list;
    /// <summary>
    /// Starts empty, so GetBetValue returns 0 before any bet is recorded.
    /// </summary>
    public List<BetInfo> myGuessList = new List<BetInfo>();

    /// <summary>
    /// Adds to the existing entry for topUid or appends a new one, so AddBetRecord keeps one entry
    /// per uid. For example, betting 100 then 50 on uid 7 leaves a single entry of 150.
    /// </summary>
    public void AddBetRecord(int topUid,int coin)
    {
        foreach(BetInfo betInfo in myGuessList)
        {
            if(betInfo.topUid == topUid)
            {
                betInfo.coin += coin;
                return;
            }
        }

        BetInfo info = new BetInfo();
        info.topUid = topUid;
        info.coin = coin;
       
        myGuessList.Add(info);
    }

    /// <summary>
    /// Returns the total coin bet on topUid, or 0 when there is no entry.
    /// </summary>
    public int GetBetValue(int topUid)
    {
        foreach (BetInfo betInfo in myGuessList)
        {
            if (betInfo.topUid == topUid)
            {
                return betInfo.coin;
            }
        }

        return 0;
    }
}

public class CupRaceTopTenRes
{
    public CupRaceTopTenResult result;
}

public class CupRaceTopGuessReq
{
    public int uid;
    public int coin;
}

public class CupRaceTopGuessRes
{
    /// <summary>
    /// True when the server accepted the bet; only then is the bet recorded locally.
    /// </summary>
    public bool result;
}
