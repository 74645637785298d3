/*
 * Holds the client's cup race state and the server requests that change it. SetData turns a
 * cupRaceInfo response into the current stage, that stage's timing data and the player's own
 * record. The constructor subscribes to the raceRaceChange_s broadcast, so any server-side change
 * triggers a full RaceInfoReq, which stores the new state and then notifies views and topics.
 * Other requests update one field in their callback before running the caller's action. The query
 * helpers read these fields directly, so they expect the matching request or SetData to have
 * filled them first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CupProxy : Proxy
{
    public static string NAME = "CupProxy";

    public int m_typeId; // 杯赛的id

    /// <summary>
    /// None until the first SetData. After that it changes only when a response carries one of the
    /// four statuses SetData handles.
    /// </summary>
    public enCupRaceStage m_cupRaceStage = enCupRaceStage.None;
    /// <summary>
    /// Each stage info object is replaced only when its own stage arrives, so data from an earlier
    /// stage stays in place.
    /// </summary>
    public CupRaceCloseInfo m_raceClose;

    public CupKnockoutRaceInfo m_knockoutRace;

    public CupTeamRaceInfo m_teamRace;

    public CupSeedRaceInfo m_seedRace;

    public CupFinalRaceInfo m_finalRace;

    // 玩家相关
    public CupRaceMyInfo m_raceMyInfo;
    public List<CupRaceRankInfo> m_rankList;

    // 留言板
    public CupRaceMessageBoardResult m_messageBoard;  //留言板

    // 百强榜
    public CupRaceTopTenResult m_topTenInfo;  //百强榜信息

    /// <summary>
    /// Server time value compared by IsLastRaceEnd; it stays 0 until SaveLastRaceEndTime is called.
    /// </summary>
    public int lastRaceEndTimeRecord = 0; // 记录上次比赛结束时间

    public CupProxy() : base(NAME)
    {
        RegisterMessage();
    }


    public void OnRecv(CupRaceInfoRes res)
    {
        SetData(res);
    }

    private void RegisterMessage()
    {
        // 监听关联广播信息  数据变化了,需要重新获取杯赛信息
        NetHelper.Instance.Register("raceRaceChange_s", OnRaceChange);
    }

    /// <summary>
    /// 广播信息返回
    /// </summary>
    /// <param name="msg"></param>
    private void OnRaceChange(NetMsg msg)
    {
        CupProxy proxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        // 广播信息 请求个人信息接口
        proxy.RaceInfoReq();
    }

    /// <summary>
    /// 个人信息请求
    /// </summary>
    public void RaceInfoReq()
    {
        // Order matters in this callback: state is stored before the notifications and topics go
        // out, so each listener reads the fresh stage.
        NetHelper.Instance.Send<CupRaceInfoRes>("cupRaceInfo", null, (res) =>
        {
            SetData(res);
            AppFacade.Instance.SendNotification("VIEW_CUP_UPDATE_INFO");
            TJTopicMgr.Instance.Publish("CUP_RACE_INFO_UPDATE");
            TJTopicMgr.Instance.Publish("CUP_RANK_ITEM_VIEW_UPDATE");
            AppFacade.Instance.SendNotification("VIEW_HALL_CUP_STATE");
        });
    }

    /// <summary>
    /// 报名
    /// </summary>
    public void RaceSignUpReq()
    {
        NetHelper.Instance.Send<CupRaceSingUpRes>("cupRaceSignUp", null, (res) =>
        {
            // The status is set to signUp locally, then the whole record is replaced by the
            // server's result, so the server's value wins. The view update is sent last.
            m_raceMyInfo.status = "signUp";

            UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
            // 消息触发, 获取个人信息接口
            userProxy.SendMeImportantInfo();
            UpdateMyCupInfo(res.result); // 更新我的杯赛信息

            AppFacade.Instance.SendNotification("VIEW_CUP_UPDATE_INFO");
        });
    }

    /// <summary>
    /// 助军
    /// </summary>
    public void RaceAidReq(Action act)
    {
        NetHelper.Instance.Send<CupRaceAidRes>("cupRaceAid", null, (res) =>
        {
            // The score comes from the server, but aidUsedNum is counted locally, one per
            // successful aid. act is invoked without a null check, so callers must pass one.
            m_raceMyInfo.score = res.result.score;
            m_raceMyInfo.aidUsedNum += 1;
            AppFacade.Instance.SendNotification("VIEW_CUP_UPDATE_INFO");
            act();
        });
    }

    /// <summary>
    /// 匹配
    /// </summary>
    public void RaceQueueReq()
    {
        NetHelper.Instance.Send<CupRaceQueueRes>("cupRaceQueue", null, (res) =>
        {

            // The table proxy is initialized with the queue status and player list before the
            // switch to the cup room scene.
            ClassicTableRespondStatus data = res.result;
            Debug.LogFormat("進入匹配隊列 當前玩家:{0}", data.players.Count);
            ClassicTableProxy proxy = (ClassicTableProxy)AppFacade.Instance.RetrieveProxy(ClassicTableProxy.NAME);
            proxy.OnInit(data);

            SceneUtil.HallGotoGame(TableType.CupRoom);
        }
       );
    }

    /// <summary>
    /// 排名查询
    /// </summary>
    /// <param name="act"></param>
    public void RaceRankReq(Action act)
    {
        NetHelper.Instance.Send<CupRaceRankRes>("cupRaceScoreRank", null, (res) =>
        {
            // Replaces the whole rank list; act is optional.
            m_rankList = res.result.list;
            act?.Invoke();
        });
    }

    #region 留言版相关功能 ================================================

    // 留言板查询
    public void RaceMessageBoardReq(int uid)
    {
        CupRaceMessageBoardReq req = new CupRaceMessageBoardReq();
        req.uid = uid; // 查看目标玩家
        NetHelper.Instance.Send<CupRaceMessageBoardRes>("cupRaceMessageBoard", req, (res) =>
        {
            // The board is stored before the notification, so the view opened in response reads
            // the new data.
            m_messageBoard = res.result;
            AppFacade.Instance.SendNotification("VIEW_CUP_SHOW_MESSAGE_BOARD");
        });
    }

    public void RaceLeaveMessageReq(int uid, string message, Action act)
    {
        CupRaceLeaveMessageReq req = new CupRaceLeaveMessageReq();
        req.uid = uid;
        req.message = message;
        NetHelper.Instance.Send<CupRaceLeaveMessageRes>("cupRaceLeaveMessage", req, (res) =>
        {
            UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
            // 这里本地增加messge
            CupRaceMessageBoardInfo item = new CupRaceMessageBoardInfo();
            item.messageId = res.result.messageId;
            item.message = message;
            item.like = 0;
            item.profile = CopyProfile(userProxy.UserInfo);
            item.dateline = TJTimeMgr.Instance.GetServerTime();


            AddBoardMessage(item);
            if (act != null)
            {
                act();
            }

        }, false);
    }

    public void RaceMessageLikeReq(int messageId, Action act)
    {
        CupRaceMessageLikeReq req = new CupRaceMessageLikeReq();
        req.messageId = messageId; // 点赞的消息id
        // The response carries no data and nothing changes here; the caller's act applies the like
        // locally.
        NetHelper.Instance.Send<CupRaceMessageLikeRes>("cupRaceMesaageLike", req, (res) =>
        {
            if (act != null)
            {
                act();
            }
        });
    }
    #endregion

    #region 百强榜相关功能 ================================================

    /// <summary>
    /// 百强榜查询
    /// </summary>
    public void RaceTopTenTeq(Action act)
    {
        NetHelper.Instance.Send<CupRaceTopTenRes>("cupRaceTopTen", null, (res) =>
        {
            // The result is stored before the topic is published, so rank item views read the new
            // list.
            m_topTenInfo = res.result;
            TJTopicMgr.Instance.Publish("CUP_RANK_ITEM_VIEW_UPDATE");
            if (act != null)
            {
                act();
            }
        });
    }


    /// <summary>
    /// 百强榜押注
    /// </summary>
    public void RaceTopGuessTeq(int uid, int coin, Action act)
    {
        CupRaceTopGuessReq req = new CupRaceTopGuessReq();
        req.uid = uid;
        req.coin = coin;
        NetHelper.Instance.Send<CupRaceTopGuessRes>("cupRaceTopGuess", req, (res) =>
        {
            // A bet is recorded locally only when the server returns true, and it adds to any
            // earlier bet on the same uid. A false result also skips act.
            if (res.result)
            {
                m_topTenInfo?.AddBetRecord(uid, coin);
                if (act != null)
                {
                    act();
                }
            }
        });
    }


    public CupRank GetCupRank(int rank)
    {
        // Linear search of the closed-stage rank list that returns the first entry with that rank,
        // or null. It needs m_raceClose from a closed-stage SetData.
        foreach (var item in m_raceClose.rank)
        {
            if (item.rank == rank)
            {
                return item;
            }
        }
        return null;
    }

    public bool HasCupRank()
    {
        // m_raceClose is null-checked first, so this can be called before any closed-stage data
        // arrives.
        if (m_raceClose != null && m_raceClose.rank.Count > 0)
        { //有奖励
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否已经报名
    /// </summary>
    /// <returns></returns>
    public bool IsSignUp()
    {
        // Relies on the declaration order of enCupRaceStage: a status whose stage is at or above
        // SignUp counts as signed up. Unknown statuses map to None.
        enCupRaceStage stage = GetRaceStage(m_raceMyInfo.status);
        return stage >= enCupRaceStage.SignUp;
    }

    /// <summary>
    /// 取得服务端下发的时间是否是当前的比赛阶段
    /// </summary>
    /// <param name="curTime"></param>
    /// <param name="stage"></param>
    /// <returns></returns>
    public bool IsInRaceTime(int curTime, enCupRaceStage stage)
    {
        // Builds a flat list of start/end pairs for the stage. Closed gives the single window
        // [0,0], and SignUp or any unlisted stage gives none, so the result is false. Race stages
        // use their raceDateline.
        List<int> timeList = new List<int>();
        switch (stage)
        {
            case enCupRaceStage.Closed:
                {
                    timeList.Add(0);
                    timeList.Add(0);
                    break;
                }
            case enCupRaceStage.SignUp:
                break;
            case enCupRaceStage.KnockoutRace:
                {
                    timeList.AddRange(m_knockoutRace.raceDateline);
                    break;
                }
            case enCupRaceStage.SeedRace:
                {
                    timeList.AddRange(m_seedRace.raceDateline);
                    break;
                }
            case enCupRaceStage.FinalRace:
                {
                    timeList.AddRange(m_finalRace.raceDateline);
                    break;
                }
        }

        // Walks the pairs with inclusive bounds: with times [100,200,300,400], curTime 250 gives
        // false and 300 gives true. An odd-length raceDateline would read past the end on its last
        // pair.
        for (int i = 0; i < timeList.Count; i += 2)
        {
            int start = timeList[i];
            int end = timeList[i + 1];
            if (curTime >= start && curTime <= end)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否已经被淘汰
    /// </summary>
    /// <returns></returns>
    public bool IsOut()
    {
        // The player is not out when their status matches the cup stage or the cup is Closed. For
        // example, a knockoutRace status while the cup is in SeedRace means out.
        enCupRaceStage stage = GetRaceStage(m_raceMyInfo.status);
        if (m_cupRaceStage == stage || m_cupRaceStage == enCupRaceStage.Closed)
        { //  若是我的状态是淘汰赛,而且杯赛是活动阶段,那么就还在淘汰的pk中
            return false;
        }
        // 注意 若是 报名阶段 接着 是淘汰阶段   这个也不算为淘汰
        if (stage == enCupRaceStage.SignUp && m_cupRaceStage == enCupRaceStage.KnockoutRace)
        {
            return false;
        }
        return true;


    }

    /// <summary>
    /// 是否显示赞助
    /// </summary>
    /// <returns></returns>
    public bool CanSponsor()
    {
        enCupRaceStage stage = GetRaceStage(m_raceMyInfo.status);
        // True only for players whose own status is knockoutRace or seedRace and whose score is 0
        // or below.
        if ((stage == enCupRaceStage.KnockoutRace || stage == enCupRaceStage.SeedRace) && m_raceMyInfo.score <= 0)
        {
            return true;
        }
        return false;
    }


    // 每个赞助是有期限的
    // 有次数就认为还有赞助
    public bool HasSponsorTime()
    {
        ServCfgProxy proxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        CupRaceServCfg cupRaceCfg = proxy.Cfg.cupRace;
        CupRaceServVo cupRaceVo = cupRaceCfg.GetCupRace(cupProxy.m_typeId);
        enCupRaceStage stage = cupProxy.m_cupRaceStage;
        // Aid options come from the server config for this cup type and the current cup stage. Any
        // other stage keeps the empty map, so remaining is 0 minus the used count and the result
        // is false. Example: 3 options with 1 used leaves 2, so the result is true.
        Dictionary<string, CupRaceSponsor> aidMap = new Dictionary<string, CupRaceSponsor>();
        if (stage == enCupRaceStage.KnockoutRace)
        {
            aidMap = cupRaceVo.knockoutRace.aid;
        }
        else if (stage == enCupRaceStage.SeedRace)
        {
            aidMap = cupRaceVo.seedRace.aid;
        }
        int num = aidMap.Count - m_raceMyInfo.aidUsedNum;
        return num > 0;
    }

    /// <summary>
    /// 是否可以购买第一
    /// 前期的时候可以购买第一
    /// </summary>
    public bool CanBuyTop1()
    {
        int curTime = TJTimeMgr.Instance.GetServerTime();

        // True only in FinalRace before the first race window starts; it needs m_finalRace with at
        // least one raceDateline entry.
        if (m_cupRaceStage == enCupRaceStage.FinalRace && curTime < m_finalRace.raceDateline[0])
        {
            return true;
        }
        return false;
    }

    public int GetScore()
    {
        return m_raceMyInfo.score;
    }

    // 留言板相关 ==================================
    public bool IsLiked(int messigeId)
    {
        // Linear search of the board's likeList; requires the board to be loaded.
        foreach (var item in m_messageBoard.likeList)
        {
            if (item == messigeId)
            {
                return true;
            }
        }
        return false;
    }

    #region 百强榜 ==================================
    /// <summary>
    /// 是否超出购买次数
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public bool HasBetMaxLimit(int uid)
    {
        // Without top-ten data there is no limit. Otherwise the limit is reached when the player's
        // total bet on that uid equals or exceeds the configured max; for example, 1000 against a
        // max of 1000 gives true.
        if (m_topTenInfo == null)
        {
            return false;
        }
        if (m_topTenInfo.GetBetValue(uid) >= GetBetMaxValue())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 取得押注最大值
    /// </summary>
    /// <returns></returns>
    public int GetBetMaxValue()
    {
        ServCfgProxy proxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        // Both bet bounds read the final-race config for the current m_typeId.
        CupRaceServVo cupRaceVo = proxy.Cfg.cupRace.GetCupRace(m_typeId);
        return cupRaceVo.finalRace.topBet.maxCoin;
    }

    /// <summary>
    /// 取得押注最小值
    /// </summary>
    /// <returns></returns>
    public int GetBetMinValue()
    {
        ServCfgProxy proxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        CupRaceServVo cupRaceVo = proxy.Cfg.cupRace.GetCupRace(m_typeId);
        return cupRaceVo.finalRace.topBet.minCoin;
    }

    /// <summary>
    /// 取得当前项下押注玩家的Value
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public int GetCurrentBetValueOnPlayer(int uid)
    {
        // Requires top-ten data to be loaded; returns 0 for uids with no bet.
        return m_topTenInfo.GetBetValue(uid);
    }

    #endregion

    #region 留言板 ==================================
    private void AddBoardMessage(CupRaceMessageBoardInfo message)
    {
        // Ignored when no board has been loaded.
        if (m_messageBoard != null)
        {
            m_messageBoard.messageList.Add(message);
        }
    }

    public void LikeBoardMessage(CupRaceMessageBoardInfo message)
    {
        if (m_messageBoard != null)
        {
            // Increments only the first entry with the same messageId. The passed object itself
            // changes only if it is that entry.
            foreach (var item in m_messageBoard.messageList)
            {
                if (item.messageId == message.messageId)
                {
                    item.like += 1;
                    break;
                }
            }
        }
    }

    #endregion



    #endregion


    private void SetData(CupRaceInfoRes res)
    {
        // typeId and the player's record are replaced on every response. The stage and its info
        // change only for the four statuses below, so any other status leaves the previous stage
        // in place.
        string status = res.result.status;
        var info = res.result.info;
        m_typeId = res.result.typeId;
        m_raceMyInfo = res.result.me;
        switch (status)
        {
            case "closed":
                m_cupRaceStage = enCupRaceStage.Closed;
                // info arrives as a loose object, so it is turned back into a JSON string and then
                // deserialized into the stage's info type.
                m_raceClose = JsonUtil.DeserializeObject<CupRaceCloseInfo>(info.ToString());
                Debug.Log("杯赛开启时间" + TimeHelper.GetLocalDateTimeFromUtc(m_raceClose.nextOpenDateline));
                break;
            case "knockoutRace":
                m_cupRaceStage = enCupRaceStage.KnockoutRace;
                m_knockoutRace = JsonUtil.DeserializeObject<CupKnockoutRaceInfo>(info.ToString());
                break;
            case "seedRace":
                m_cupRaceStage = enCupRaceStage.SeedRace;
                m_seedRace = JsonUtil.DeserializeObject<CupSeedRaceInfo>(info.ToString());
                break;
            case "finalRace":
                m_cupRaceStage = enCupRaceStage.FinalRace;
                m_finalRace = JsonUtil.DeserializeObject<CupFinalRaceInfo>(info.ToString());
                break;
        }
    }
    private void UpdateMyCupInfo(CupRaceMyInfo me)
    {
        m_raceMyInfo = me;
    }

    public enCupRaceStage GetRaceStage(string status)
    {
        // Maps a status string to a stage; anything unlisted, including null, returns None.
        switch (status)
        {
            case "closed":
                return enCupRaceStage.Closed;
            case "signUp":
                return enCupRaceStage.SignUp;
            case "knockoutRace":
                return enCupRaceStage.KnockoutRace;
            case "seedRace":
                return enCupRaceStage.SeedRace;
            case "finalRace":
                return enCupRaceStage.FinalRace;
        }
        return enCupRaceStage.None;
    }


    private BriefUserInfoVo CopyProfile(UserResResult userInfo)
    {
        // Builds a profile for a locally added message from the current user's data. It is marked
        // online, with lastDateline set to the current server time.
        BriefUserInfoVo profile = new BriefUserInfoVo();
        profile.coin = userInfo.coin;
        profile.country = userInfo.country;
        profile.exp = userInfo.exp;
        profile.gameStat = userInfo.gameStat;
        profile.giftPoint = userInfo.giftPoint;
        profile.isOnline = true; // 需要更新在线状态
        profile.lastDateline = TJTimeMgr.Instance.GetServerTime();   // 最后一次更新时间,需要更新
        profile.level = userInfo.level;
        profile.name = userInfo.name;
        profile.role = userInfo.role;
        profile.title = userInfo.title;
        profile.trophy = userInfo.trophy;
        profile.uid = userInfo.uid;
        profile.vip = userInfo.vip;
        return profile;
    }


    // 记录比赛结束的时间
    public void SaveLastRaceEndTime(int endTime)
    {
        lastRaceEndTimeRecord = endTime;
    }

    /// <summary>
    /// 获取比赛结束的时间
    /// </summary>
    public int GetRaceEndTime(enCupRaceStage stage)
    {
        // Closed returns the next opening time rather than an end time. Stages without a branch
        // here, such as SignUp or None, return 0.
        int endTime = 0;
        if (stage == enCupRaceStage.Closed)
        {
            endTime = m_raceClose.nextOpenDateline;
        }
        else if (stage == enCupRaceStage.KnockoutRace)
        {
            endTime = m_knockoutRace.endDateline;
        }
        else if (stage == enCupRaceStage.SeedRace)
        {
            endTime = m_seedRace.endDateline;
        }
        else if (stage == enCupRaceStage.FinalRace)
        {
            endTime = m_finalRace.endDateline;
        }
        return endTime;
    }

    public bool IsLastRaceEnd()
    {
        // True once server time reaches the recorded value; with the default of 0, this holds for
        // any nonnegative server time.
        if (TJTimeMgr.Instance.GetServerTime() - lastRaceEndTimeRecord >= 0)
        {
            return true;
        }
        return false;
    }
}
