using System.Collections.Generic;

/// <summary>
/// The login batch: the player's data and the server configuration that the hall reads, asked
/// for all at once. Each reply comes back as its raw payload string; once every protocol has
/// reported completion the callback runs, once. LoadingProxy adds a fresh one for each attempt.
/// </summary>
public class ProtocolMgr
{
    public delegate void ProtocolCallBack();

    /// <summary>
    /// Holds the protocols of the current batch that are still awaiting completion.
    /// </summary>
    private readonly List<BaseProtocol> m_pending = new List<BaseProtocol>();

    private ProtocolCallBack m_callback;

    public void Run(ProtocolCallBack callback)
    {
        // A second Run drops the first batch: its later completions no longer match and are
        // ignored.
        m_callback = callback;
        m_pending.Clear();
        // An empty configMd5 always gets the whole configuration; it comes first, since the
        // other replies may be read against it.
        UserConfigReq configReq = new UserConfigReq();
        configReq.configMd5 = string.Empty;
        m_pending.Add(new ProtocolRes<UserConfigRes>("userConfig", configReq, res =>
        {
            // When isNew is false, SetCfg is not called and ServCfgProxy keeps what it has.
            if (res.result.isNew)
            {
                Retrieve<ServCfgProxy>(ServCfgProxy.NAME).SetCfg(res.result.config);
            }
        }));
        m_pending.Add(new ProtocolUserRes());
        m_pending.Add(new ProtocolRes<ItemListRes>("itemList", new ItemListReq(), res => Retrieve<ItemProxy>(ItemProxy.NAME).SetBagItems(res.result)));
        m_pending.Add(new ProtocolRes<TaskInfoRes>("missionInfo", null, res => Retrieve<TaskProxy>(TaskProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<AchievementInfoRes>("achievementInfo", null, res => Retrieve<AchievementProxy>(AchievementProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<SignInInfoRes>("signInInfo", new SignInInfoReq(), res => Retrieve<SignInProxy>(SignInProxy.NAME).OnRecv(res.result)));
        m_pending.Add(new ProtocolRes<SevenLoginInfoRes>("sevenLoginInfo", null, res => Retrieve<SevenLoginProxy>(SevenLoginProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<FriendInfoRes>("friendInfo", null, res => Retrieve<FriendProxy>(FriendProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<BlackInfoRes>("blackListInfo", null, res => Retrieve<BlackProxy>(BlackProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<GuildUserInfoRes>("guildUserInfo", null, res => Retrieve<GuildProxy>(GuildProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<WorkInfoRes>("coolieInfo", null, res => Retrieve<WorkProxy>(WorkProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<SkillInfosRes>("skillInfo", null, res => Retrieve<SkillProxy>(SkillProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<TreasureInfoRes>("treasureInfo", null, res => Retrieve<TreasureProxy>(TreasureProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<RoleInfoRes>("roleInfo", null, res => Retrieve<RoleProxy>(RoleProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<ThemeInfoRes>("themeInfo", null, res => Retrieve<ThemeProxy>(ThemeProxy.NAME).OnRecv(res.result)));
        m_pending.Add(new ProtocolRes<CustomDateAllInfoRes>("customDateAllInfo", null, res => Retrieve<GuideProxy>(GuideProxy.NAME).OnRecv(res.result.list)));
        m_pending.Add(new ProtocolRes<CupRaceInfoRes>("cupRaceInfo", null, res => Retrieve<CupProxy>(CupProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<LimitPurchaseRes>("timeLimitPurchaseInfo", null, res => Retrieve<MidautumnProxy>(MidautumnProxy.NAME).OnRecv(res.result.activity)));
        m_pending.Add(new ProtocolRes<LimitActivityInfo>("limitActivityInfo", null, res => Retrieve<LimitActivityProxy>(LimitActivityProxy.NAME).OnRecv(res.result.activity)));
        m_pending.Add(new ProtocolRes<MailListRes>("mailList", null, res => Retrieve<MailProxy>(MailProxy.NAME).OnRecv(res)));
        m_pending.Add(new ProtocolRes<DailyBuffRes>("dailyBuffInfo", null, res => Retrieve<DailyBuffProxy>(DailyBuffProxy.NAME).OnRecv(res)));
        // Sent from a copy: if completion runs during Send and removes from m_pending, looping
        // over the list itself would throw.
        foreach (BaseProtocol protocol in m_pending.ToArray())
        {
            NetHelper.Instance.Send<string>(protocol.GetAction(), protocol.GetPayLoad(), protocol.Recv);
        }
    }

    /// <summary>
    /// A protocol not of this batch, or reported twice, is ignored.
    /// </summary>
    public void CompleteCallBack(BaseProtocol protocol)
    {
        // Fires only when this removal empties the list, so the last distinct reply triggers it.
        if (!m_pending.Remove(protocol) || m_pending.Count > 0)
        {
            return;
        }
        // Cleared before the call: a Run started inside the callback keeps its new callback, and
        // nothing can run this one twice.
        ProtocolCallBack callback = m_callback;
        m_callback = null;
        if (callback != null)
        {
            callback();
        }
    }

    private static T Retrieve<T>(string name) where T : class
    {
        // as gives null when the proxy is of another type.
        return AppFacade.Instance.RetrieveProxy(name) as T;
    }
}
