/*
 * Keeps the client-side state of the player's guild (own guild id and info, own role, member list,
 * incoming join requests, building contributions and exchange count) and wraps each guild server
 * call in a method that sends a request and updates that state in its reply callback. Most replies
 * then raise a facade notification so views redraw from this proxy. Role changes and answers to
 * the player's applications arrive as server pushes through handlers bound in the constructor.
 * UserInfoResult and Info must be filled, by SendUserInfo or OnRecv, before calls that read them,
 * such as building lookups, investing, upgrading or accepting requests. ClearInfo resets them
 * after leaving or dismissing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class GuildProxy : Proxy, IProxy
{
    public static string NAME = "GuildProxy";
    public GuildProxy() : base(NAME)
    {
        // Push handlers are bound at construction, so role changes and application answers reach
        // this proxy without any request being sent first.
        RegisterMessage();
        // History starts as an empty list so readers need no null check; no code here fills it.
        History = new List<GuildHistoryVo>();
        RemainExchangeCount = -1;
    }

    //自己所在公会的gid
    public int Gid { get; set; }
    /// <summary>
    /// Null when the player has no guild, with Gid then 0; population, level, introduction,
    /// autoJoin and building updates are written into this object in place.
    /// </summary>
    public GuildAllInfo Info { get; set; }
    public List<GuildHistoryVo> History { get; set; }
    public GuildUserInfoResult UserInfoResult { get; set; }
    /// <summary>
    /// Private on purpose of access pattern: callers read a sorted copy through GetMembers or one
    /// entry through GetMember, while kick and role-change replies edit this list directly.
    /// </summary>
    private List<GuildMemberVo> Members { get; set; }
    public List<GuildRequestVo> RequestList { get; set; }
    public List<GuildContributeRankInfo> ContributeRankList { get; set; }
    /// <summary>
    /// -1 means the count is not yet known; it is set from the exchange reward reply and put back
    /// to -1 by ClearInfo.
    /// </summary>
    public int RemainExchangeCount { get; set; }
    //玩家申请过的公会，不会保存数据只要请求作请求获取缓存记录
    HashSet<int> m_myApplyForList = new HashSet<int>();
    //排序方式
    static Comparison<GuildMemberVo> gHandleComparer = ((x, y) =>
    {
        //如果x在线
        if (x.profile.isOnline)
        {
            //如果y不在线，则在上
            if (y.profile.isOnline == false)
            {
                // Negative means x comes first: online members precede offline ones, and within
                // each group the leader comes first, then coleaders, then members, with ties
                // broken by higher totalContribution.
                return -1;
            }
            else
            {
                //优先级，团长->副团长->贡献
                if (x.role == GuildConst.Leader && y.role != GuildConst.Leader)
                {
                    // A leader x sorts above any non-leader y; equal roles fall to contribution.
                    return -1;
                }
                else if (y.role == GuildConst.Leader && x.role != GuildConst.Leader)
                {
                    return 1;
                }
                else if (x.role == GuildConst.Coleader && y.role == GuildConst.Member)
                {
                    return -1;
                }
                else if (y.role == GuildConst.Coleader && x.role == GuildConst.Member)
                {
                    return 1;
                }
                else
                {
                    // Equal ranks order by descending contribution: with x at 50 and y at 80,
                    // 80.CompareTo(50) is positive, so x sorts after y.
                    return y.totalContribution.CompareTo(x.totalContribution);
                }
            }
        }
        //如果x不在线
        else if (x.profile.isOnline == false)
        {
            //如果y不在线,则看优先级
            if (y.profile.isOnline == false)
            {
                //优先级，团长->副团长->贡献
                if (x.role == GuildConst.Leader)
                {
                    // An offline leader x precedes offline coleaders and members; against another
                    // leader it falls through to the contribution comparison below.
                    if (y.role == GuildConst.Coleader)
                    {
                        return -1;
                    }
                    else if (y.role == GuildConst.Member)
                    {
                        return -1;
                    }
                }
                else if (x.role == GuildConst.Coleader && y.role == GuildConst.Member)
                {
                    return -1;
                }
                else if (y.role == GuildConst.Leader && x.role != GuildConst.Leader)
                {
                    return 1;
                }
                else if (y.role == GuildConst.Coleader && x.role == GuildConst.Member)
                {
                    return 1;
                }

                // Reached for equal roles, so the order falls back to contribution.
                return y.totalContribution.CompareTo(x.totalContribution);
            }
            else
            {
                // x offline and y online puts x after y, mirroring the -1 returned for the
                // opposite case.
                return 1;
            }
        }
        //显示最后一次登录时间
        return y.profile.lastDateline.CompareTo(x.profile.lastDateline);
    });

    void RegisterMessage()
    {
        // Server messages under these names are dispatched to OnChangeRole and OnAnswer.
        NetHelper.Instance.Register("guild_role_change_s", OnChangeRole);
        NetHelper.Instance.Register("guild_answer_s", OnAnswer);
    }

    //转会长
    void OnChangeRole(NetMsg msg)
    {
        // A pushed role change overwrites the cached role in UserInfoResult, asks the guild view
        // to rebuild, then shows a tip naming the new position.
        GuildChangeRoleNotice notice = JsonUtil.DeserializeJsonToObject<GuildChangeRoleNotice>(msg.res.payload);
        UserInfoResult.role = notice.role;
        AppFacade.Instance.SendNotification("view_guild_init_view");

        // The localized template is filled with the position name, and the filled text is passed
        // through MultLanguageUtil.Get again before it is shown.
        var tips = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_role_change"),GuildUtil.GetPositionName(notice.role));
        TipsNoticeView.Instance.ShowTipsGreen(MultLanguageUtil.Get(tips));
    }

    //加入/拒绝
    void OnAnswer(NetMsg msg)
    {
        GuildAnswerNotice notice = JsonUtil.DeserializeJsonToObject<GuildAnswerNotice>(msg.res.payload);
        // On acceptance the player now has a guild, so user info is refetched and every pending
        // application is forgotten; any other answer drops only that guild's application, so
        // IsAlreadyApplyFor returns false for it again.
        if (notice.answer == "accept")
        {
            SendUserInfo();
            ClearApplyList();
        }
        else
        {
            RemoveApply(notice.gid);
        }
    }

    /// <summary>
    /// Applies a user-info reply delivered from outside this class; unlike SendUserInfo it sends no
    /// notification.
    /// </summary>
    public void OnRecv(GuildUserInfoRes res)
    {
        //先记录自己的信息
        UserInfoResult = res.result;
        
        if (res.result.guild != null)
        {
            Gid = res.result.guild.profile.gid;
            Info = res.result.guild;
        }
        else
        {
            Gid = 0;
            Info = null;
        }

        // The applied-guild set is rebuilt only when requestedGuilds is present; a null list
        // leaves earlier applications in place.
        if (res.result.requestedGuilds != null)
        {
            ClearApplyList();
            foreach (GuildApplyForInfo applyFor in res.result.requestedGuilds)
            {
                AddApply(applyFor.gid);
            }
        }
    }
    #region GuildUserInfo

    /**
     *  my info
     *  用户请求一次就行了，然后后面用户的操作去改变数据
     */
    public void SendUserInfo()
    {
        GuildUserInfoReq req = new GuildUserInfoReq();
        // In the reply the result is stored, then either the guild view opens when the player has
        // a guild or the social view opens on its friend tab when not; other replies call this
        // after membership, upgrade or contribution changes.
        NetHelper.Instance.Send("guildUserInfo", req, delegate (GuildUserInfoRes res)
        {
            UserInfoResult = res.result;
            if (UserInfoResult.guild != null)
            {
                Gid = res.result.guild.profile.gid;
                Info = res.result.guild;
                AppFacade.Instance.SendNotification("view_guild_init_view");
            }
            else
            {
                Gid = 0;
                Info = null;
                AppFacade.Instance.SendNotification("VIEW_SOCIAL_INIT_VIEW", SocialTab.Friend);
            }
        });
    }
    #endregion

    #region 创建公会
    public void SendCreate(string name,Action act)
    {
        GuildCreateReq req = new GuildCreateReq();
        req.name = name;
        // Gid is set from the reply at once, but Info is filled only by the later SendUserInfo
        // reply; act is called right after that request is issued, not after its reply.
        NetHelper.Instance.Send("guildCreate", req, delegate (GuildCreateRes res)
        {
            //记录Id
            Gid = res.result.gid;
            //更新用户信息
            SendUserInfo();

            //更新创建公会所需的钻石数
            UserProxy _userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // Player data is refetched so the currency spent on creating the guild is shown.
            _userProxy.SendMeImportantInfo();

            //清空申请列表
            ClearApplyList();
            // Pending applications are dropped because the player now belongs to a guild.
            act();
        });
    }
    #endregion

    #region 查看工会保留本地
    public void SendInfo()
    {
        GuildInfoReq req = new GuildInfoReq();
        req.gid = Gid;
        NetHelper.Instance.Send("guildInfo", req, delegate(GuildInfoRes res)
        {
            
        });
    }
    #endregion

    #region 公会成员
    public void SendMembers(Action act = null)
    {
        GuildMembersReq req = new GuildMembersReq();
        req.gid = Gid;
        // The reply replaces the cached member list and the guild population is set to its count,
        // e.g. 12 members gives population 12; Info must be non-null when the reply arrives.
        NetHelper.Instance.Send("guildMembers", req, delegate (GuildMembersRes res)
        {
            Members = res.result;
            Info.profile.population = Members.Count;
            if (act != null)
                act();
        });
    }
    #endregion

    //获取成员，排序后返回
    public List<GuildMemberVo> GetMembers()
    {
        // A new list is returned on each call, so callers can reorder it without touching the
        // cache; with no members loaded the result is empty.
        if (Members == null)
            return new List<GuildMemberVo>();
        List<GuildMemberVo> list = new List<GuildMemberVo>(Members);
        var k = new List<GuildMemberVo>();
        // Leaders are moved to the front of k and coleaders behind them, the rest are appended,
        // and the Sort call then sets the final order with gHandleComparer.
        for (int i = 0; i < list.Count; i++)
        {
            var vo = list[i];
            if (vo.role == GuildConst.Leader)
            {
                k.Insert(0, vo);
                list.Remove(vo);
            }
            else if (vo.role == GuildConst.Coleader)
            {
                k.Add(vo);
                list.Remove(vo);
            }else{
                continue;
            }
        }
        k.AddRange(list);
        k.Sort(gHandleComparer);
        return k;
    }

    //获取建筑
    public BuildInfo GetBuildInfo(int typeId)
    {
        // Linear scan of the building map by typeId, ignoring its string keys; null when no
        // building has that type, and Info must be loaded.
        foreach (KeyValuePair<string, BuildInfo> kvp in Info.building)
        {
            if (kvp.Value.typeId == typeId)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    //投资建筑
    public void AddSelfBuildCoin(int typeId, long addCoin)
    {
        // Contribution keys are "type_" plus the type id, e.g. type 3 maps to "type_3"; only an
        // existing key is increased, so an unknown type adds nothing.
        foreach (KeyValuePair<string, long> kvp in UserInfoResult.contribution)
        {
            if (kvp.Key == "type_" + typeId)
            {
                UserInfoResult.contribution[kvp.Key] += addCoin;
                // Breaking right after the write stops the loop from enumerating the dictionary
                // again once it has been changed.
                break;
            }
        }
    }
    //获取自己们投资的公会金额
    public long GetSelfBuildCoin(int typeId)
    {
        // Same "type_" key lookup as AddSelfBuildCoin; returns 0 when the player has no entry for
        // that building type.
        foreach (KeyValuePair<string, long> kvp in UserInfoResult.contribution)
        {
            if (kvp.Key == "type_" + typeId)
            {
                return kvp.Value;
            }
        }
        return 0;
    }
    //获取所有建筑的投资总数
    public long GetAllBuildInvestCoin()
    {
        long allInvestCoin = 0;
        // Sums totalCoin over every building in Info, e.g. buildings at 100 and 250 give 350.
        foreach (KeyValuePair<string, BuildInfo> kvp in Info.building)
        {
            allInvestCoin += kvp.Value.totalCoin;
        }
        return allInvestCoin;
    }

    #region 公会历史事件
    public void SendHistory()
    {
    }
    #endregion

    #region 搜索公会
    public void SendGuildList()
    {
        GuildListReq req = new GuildListReq();
        NetHelper.Instance.Send("guildList", req, delegate (GuildListRes res)
        {
            // The list is handed straight to the view through view_guild_list; nothing is cached
            // here.
            AppFacade.Instance.SendNotification("view_guild_list", res.result);
        });
    }

    //搜索公会
    public void SendSearchByName(string name)
    {
        GuildSearchByNameReq req = new GuildSearchByNameReq();
        req.name = name;
        NetHelper.Instance.Send("guildSearchByName", req, delegate (GuildSearchByNameRes res)
        {
            AppFacade.Instance.SendNotification("view_guild_list", res.result);
            // Search results use the same notification as SendGuildList, so the view is updated
            // even with an empty list, and a not-found tip is shown after it.
            if (res.result.Count == 0)
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_guild_not_find"));
            }
        });
    }
    #endregion
    
    //申请加入公会
    public void SendRequest(int gid, Action act)
    {
        GuildRequestReq req = new GuildRequestReq();
        req.gid = gid;
        NetHelper.Instance.Send("guildRequest", req, delegate (GuildRequestRes res)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_guild_join_apply_s"));
            // Recording the gid makes IsAlreadyApplyFor report it until an answer push, guild
            // creation, leaving, dismissal or a user-info reply with requestedGuilds clears or
            // replaces it.
            AddApply(gid);

            AppFacade.Instance.SendNotification("view_guild_join_apply_for_success", gid);
            act();
        });
    }

    #region 玩家申请

    //加入申请列表
    public void AddApply(int gid)
    {
        // Each gid is held at most once; adding a gid already present changes nothing.
        if (!m_myApplyForList.Contains(gid))
        {
            m_myApplyForList.Add(gid);
        }
    }

    //退出申请列表 
    public void RemoveApply(int gid)
    {
        // Removing a gid that is not in the set does nothing.
        if (m_myApplyForList.Contains(gid))
        {
            m_myApplyForList.Remove(gid);
        }
    }

    //清空列表
    public void ClearApplyList()
    {
        m_myApplyForList.Clear();
    }

    #endregion

    #region 拉取请求列表
    public void SendListRequests()
    {
        Debug.Log("SendListRequests 1");
        GuildListRequestsReq req = new GuildListRequestsReq();
        req.gid = Gid;
        NetHelper.Instance.Send("guildListRequests", req, delegate (GuildListRequestsRes res)
        {
            // RequestList holds requests from other players to join the player's guild, replaced
            // wholesale by each reply.
            RequestList = res.result;
            AppFacade.Instance.SendNotification("view_guild_update_info");
        });
    }

    /// <summary>
    /// Stores a requests reply received elsewhere without notifying any view.
    /// </summary>
    public void OnRecvListRequests(GuildListRequestsRes res)
    {
        RequestList = res.result;
    }
    #endregion

    public bool IsAlreadyApplyFor(int gid)
    {
        return m_myApplyForList.Contains(gid);
    }

    public bool HasApplyList()
    {
        // Concerns requests to the player's own guild, not the player's applications, which
        // GetApplyCount counts.
        if (RequestList != null && RequestList.Count > 0)
            return true;
        return false;
    }

    public int GetRequestCount()
    {
        if (RequestList == null)
            return 0;
        return RequestList.Count;
    }
    #region 回复申请 accept or reject]

    //接受or拒绝团长请求
    public void SendAnswerRequest(int gid, int request_id, string answer, Action act = null)
    {
        GuildAnswerRequestReq req = new GuildAnswerRequestReq();
        req.gid = gid;
        req.id = request_id;
        req.answer  = answer;
        NetHelper.Instance.Send("guildAnswerRequest", req, delegate (GuildAnswerRequestRes res)
        {
            //在本地的列表里面移除
            for (int i = 0; i < RequestList.Count; i++)
            {
                GuildRequestVo vo = RequestList[i];
                if(vo.id == request_id)
                {
                    RequestList.RemoveAt(i);
                    break;
                }
            }

            // act and the list-refresh notification run for both answers, before the accept or
            // reject tip.
            if (act != null)
                act();
            AppFacade.Instance.SendNotification("view_guild_apply_for_SET_data");

            if (answer == GuildConst.Accept)
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_guild_apply_for_agree"));
                // An accepted applicant joins, so population grows by one locally, and the
                // remaining count, e.g. 2 after answering one of 3, goes to the member-tips
                // notification.
                Info.profile.population += 1;
                AppFacade.Instance.SendNotification("view_guild_check_member_tips", RequestList.Count);
                AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_guild_apply_for_reject"));
            }
        });
    }
    #endregion
    #region 更新公告
    public void SendUpdateIntroduction(string introduction, Action act)
    {
        GuildUpdateIntroductionReq req = new GuildUpdateIntroductionReq();
        req.gid = Gid;
        req.introduction = introduction;
        NetHelper.Instance.Send("guildUpdateIntroduction", req, delegate (GuildUpdateIntroductionRes res)
        {
            // The view gets the submitted text, and the guild info keeps it for the next redraw.
            Info.profile.introduction = introduction;
            AppFacade.Instance.SendNotification("view_guild_send_update_introduction_res", introduction);
            act();
        });
    }
    #endregion

    #region 建筑贡献排行榜
    public void SendIntributeRank(int gid, int typeId, Action act)
    {
        GuildContributeRankReq req = new GuildContributeRankReq();
        req.gid = gid;
        req.typeId = typeId;
        NetHelper.Instance.Send("guildBuildingContributeRank", req, delegate (GuildContributeRankRes res)
        {
            // Stores the ranking for one building type; GetContributeRankList returns it, or an
            // empty list before any reply.
            ContributeRankList = res.result.list;
            if(act != null)
                act();
        });
    }

    public List<GuildContributeRankInfo> GetContributeRankList()
    {
        if (ContributeRankList == null)
            return new List<GuildContributeRankInfo>();
        return ContributeRankList;
    }

    #endregion

    #region 踢人
    public void SendKick(string uidUID)
    {
        GuildKickReq req = new GuildKickReq();
        req.gid = Gid;
        req.uid = uidUID;
        NetHelper.Instance.Send("guildKick", req, delegate (GuildKickRes res)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_guild_member_oper_success"));
            // The first member with that uid is dropped from the cached list when one is loaded,
            // then the member view is told to reload.
            if(Members != null)
            {
                for (int i = 0; i < Members.Count; i++)
                {
                    GuildMemberVo vo = Members[i];
                    if (vo.uid == uidUID)
                    {
                        Members.RemoveAt(i);
                        break;
                    }
                }
            }
            AppFacade.Instance.SendNotification("view_guild_member_set_data");
        });
    }
    #endregion

    #region 退出
    public void SendLeave(Action act)
    {
        GuildLeaveReq req = new GuildLeaveReq();
        req.gid = Gid;
        NetHelper.Instance.Send("guildLeave", req, delegate (GuildLeaveRes res)
        {
            // The guild UI is closed first, then state and applications are cleared, and only then
            // is view_guild_leave sent, so its handlers see no guild.
            AppFacade.Instance.SendNotification("view_guild_close_guild_ui");
            ClearInfo();
            ClearApplyList();
            AppFacade.Instance.SendNotification("view_guild_leave");
            act();
        });
    }
    #endregion

    #region 转让会长(guildChangeRole)
    public void SendChangeRole(int gid, string uidUID, string role)
    {
        GuildChangeRoleReq req = new GuildChangeRoleReq();
        req.gid = gid;
        req.uid = uidUID;
        req.role = role;
        NetHelper.Instance.Send("guildChangeRole", req, delegate (GuildChangeRoleRes res)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_guild_member_oper_success"));
            // The first cached member with that uid gets the new role, so the member view reloads
            // with it.
            if(Members != null)
            {
                for (int i = 0; i < Members.Count; i++)
                {
                    GuildMemberVo vo = Members[i];
                    if (vo.uid == uidUID)
                    {
                        vo.role = role;
                        break;
                    }
                }
            }
            AppFacade.Instance.SendNotification("view_guild_member_set_data");
        });
    }
    #endregion

    //获取成员
    public GuildMemberVo GetMember(string uid)
    {
        // Linear search by uid; null when no member list is loaded or no member matches.
        if (Members == null)
            return null;
        foreach (GuildMemberVo member in Members)
        {
            if (member.uid == uid)
            {
                return member;
            }
        }
        return null;
    }

    #region 解散公会
    public void SendDismiss(int gid, Action act)
    {
        GuildDismissReq req = new GuildDismissReq();
        req.gid = gid;
        NetHelper.Instance.Send("guildDismiss", req, delegate (GuildDismissRes res)
        {
            // State is cleared before the guild UI is closed, the reverse of SendLeave, so the
            // close notification's handlers already see Gid 0 and null Info.
            ClearInfo();
            ClearApplyList();
            AppFacade.Instance.SendNotification("view_guild_close_guild_ui");
            AppFacade.Instance.SendNotification("view_guild_leave");
            string str = I18nCfg.GetI18nWithLang("txt_guild_member_oper_success");
            TipsNoticeView.Instance.ShowTipsGreen(str);
            act();
        });
    }
    #endregion

    #region 活跃度兑换
    public bool IsActivityExchangeed()
    {
        // True only once the server reports zero exchanges left; the initial -1 counts as not
        // exchanged.
        return (RemainExchangeCount == 0);
    }

    public void SendExchangeReward()
    {
        GuildExchangeRewardReq req = new GuildExchangeRewardReq();
        req.gid = Gid;
        NetHelper.Instance.Send("guildExchangeReward", req, delegate (GuildExchangeRewardRes res)
        {
            //更新下金币
            UserProxy _userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            _userProxy.SendMeImportantInfo();
            // The view notification goes out before RemainExchangeCount is updated, so a handler
            // calling IsActivityExchangeed during it sees the old count.
            AppFacade.Instance.SendNotification("view_guild_send_exchange_reward_res", res.result);
            RemainExchangeCount = res.result.remainExchangeCount;
        });
    }
    #endregion

    #region 公会升级
    public void SendUpgrade()
    {
        GuildUpgradeReq req = new GuildUpgradeReq();
        req.gid = Gid;
        NetHelper.Instance.Send("guildUpgrade", req, delegate (GuildUpgradeRes res)
        {
            SendUserInfo();
            // The level is taken from the upgrade reply and used in the tip; the user-info reply
            // requested above replaces Info again when it arrives.
            Info.profile.level = res.result.level;
            //a公会，您成功将公会升级至Lv.b
            string str = string.Format(I18nCfg.GetI18nWithLang("txt_guild_level_up_success"), Info.profile.level);
            TipsNoticeView.Instance.ShowTipsGreen(str);

            AppFacade.Instance.SendNotification("VIEW_SOCIAL_INIT_VIEW", SocialTab.Friend);
        });
    }

    #endregion

    #region 设置无需认证自动加入
    public void SendAutoJoin(bool isAutoJoin)
    {
        GuildSetAutoJoinReq req = new GuildSetAutoJoinReq();
        req.gid = Gid;
        req.autoJoin = isAutoJoin;
        NetHelper.Instance.Send("guildSetAutoJoin", req, delegate (GuildSetAutoJoinRes res)
        {
            // autoJoin is stored locally only when the server's boolean result is true.
            if (res.result)
            {
                Info.profile.autoJoin = isAutoJoin;
            }
        });
    }
    #endregion

    #region 投资
    public void SendInvest(int gid, int typeId, long coin)
    {
        GuildContributeReq req = new GuildContributeReq();
        req.gid = gid;
        req.typeId = typeId;
        req.coin   = coin;
        // After a successful contribution the player's own total for the type grows by coin and
        // the building's totalCoin and level are copied from the reply; both branches end with a
        // user-info refetch.
        NetHelper.Instance.Send("guildContribute", req, delegate (GuildContributeRes res)
        {
            //先更新一下本地数据
            BuildInfo info    = GetBuildInfo(typeId);
            UserProxy _userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            AddSelfBuildCoin(typeId, coin);
            //升级
            if (info.level < res.result.level)
            {
                ChangeBuildInfo(res.result);
                UIMgr.Instance.Close<GuildBuildInfoView>();
                AppFacade.Instance.SendNotification("view_guild_build_level_up", typeId);
                //立刻更新一次玩家信息
                _userProxy.SendMeImportantInfo();
            }
            else
            {
                // When the level is unchanged, the currency animation and invest notification wait
                // until the player info reply has arrived; info now carries the reply's totals.
                ChangeBuildInfo(res.result);
                info = GetBuildInfo(typeId);
                _userProxy.SendMeImportantInfo(delegate () {
                    AppFacade.Instance.SendNotification("VIEW_CURRENCY_ANIMATION", 0f);
                    AppFacade.Instance.SendNotification("view_guild_build_invest",info);
                });
            }
            SendUserInfo();
        });
    }
    /// <summary>
    /// Copies totalCoin and level into the first building with a matching typeId, changing the
    /// object GetBuildInfo returns; other fields are kept and an unknown type changes nothing.
    /// </summary>
    void ChangeBuildInfo(BuildInfo info)
    {
        foreach (KeyValuePair<string, BuildInfo> kvp in Info.building)
        {
            if (kvp.Value.typeId == info.typeId)
            {
                kvp.Value.totalCoin = info.totalCoin;
                kvp.Value.level = info.level;
                break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Resets guild state to the no-guild values; Members, RequestList, ContributeRankList and the
    /// applied-guild set are left as they are, so callers clear applications separately.
    /// </summary>
    public void ClearInfo()
    {
        Gid = 0;
        Info = null;
        UserInfoResult = null;
        RemainExchangeCount = -1;
    }

    //获取申请人数量
    public int GetApplyCount()
    {
        // Counts guilds the player has applied to, not requests to the player's own guild.
        return m_myApplyForList.Count;
    }
}
