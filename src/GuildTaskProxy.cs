/*
 * Caches one guild's public mission progress and the player's personal missions from the server,
 * and answers the UI's questions about status and reward counts. The constructor registers three
 * push handlers, and each push re-requests both public and personal info for the current guild. A
 * public-info response replaces the task list and the set of claimed activity boxes. A
 * personal-info response replaces the personal result, fills in missing lists and re-sorts them.
 * Accept and reward calls patch the cached missions in place, while assist and give-up fetch
 * personal info again; views are told to refresh through notifications.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildTaskProxy : Proxy
{
    public static string NAME = "GuildTaskProxy";

    /// <summary>
    /// Null until the first public-info response arrives; BoxOpenableNum returns 0 while it is
    /// null.
    /// </summary>
    private GuildTaskInfoResult m_publicTask;

    private List<GuildTaskVo> m_taskList = new List<GuildTaskVo>();
    /// <summary>
    /// Activity thresholds whose box reward has been claimed. Each public-info response rebuilds
    /// it, and a successful box claim adds to it.
    /// </summary>
    private HashSet<int> m_rewaredActivity = new HashSet<int>();

    /// <summary>
    /// Starts with empty lists, set in the constructor, so the sort and count methods can run
    /// before any personal-info response arrives.
    /// </summary>
    private GuildMissionPersonalInfoResult m_personalTask = new GuildMissionPersonalInfoResult();
    public GuildTaskProxy(): base(NAME)
    {
        RegisterMessage();
        m_personalTask.me = new List<MissionData>();
        m_personalTask.missionList = new List<MissionData>();
    }
	~GuildTaskProxy()
	{
	}
    private void RegisterMessage()
    {
        NetHelper.Instance.Register("guild_mission_change_s", OnChange);
        NetHelper.Instance.Register("guild_mission_complete_s", OnComplete);
        NetHelper.Instance.Register("guild_mission_public_complete_s", OnPublicComplete);
    }

    /// <summary>
    /// All three push handlers do the same thing: they fetch the proxy registered under NAME and
    /// re-request public and personal info for GuildProxy's current Gid.
    /// </summary>
    private void OnChange(NetMsg msg)
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildTaskProxy guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        guildTaskProxy.GuildMissionPublicInfoReq(guildProxy.Gid);
        guildTaskProxy.GuildMissionPersonInfoReq(guildProxy.Gid);
    }

    private void OnComplete(NetMsg msg)
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildTaskProxy guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        guildTaskProxy.GuildMissionPublicInfoReq(guildProxy.Gid);
        guildTaskProxy.GuildMissionPersonInfoReq(guildProxy.Gid);
    }

    private void OnPublicComplete(NetMsg msg)
    {
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildTaskProxy guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        guildTaskProxy.GuildMissionPublicInfoReq(guildProxy.Gid);
        guildTaskProxy.GuildMissionPersonInfoReq(guildProxy.Gid);
    }

    public void GuildMissionPublicInfoReq(int gid)
    {
        GuildMissionPublicInfoReq req = new GuildMissionPublicInfoReq();
        req.gid = gid;

        // The response replaces all public state. Only the values of the status dictionary are
        // kept, in the dictionary's enumeration order.
        NetHelper.Instance.Send<GuildMissionPublicInfoRes>("guildMissionPublicInfo", req, (GuildMissionPublicInfoRes res) =>
        {
            m_publicTask = res.result;
            m_taskList.Clear();
            foreach (var pair in res.result.status)
            {
                m_taskList.Add(pair.Value);
            }
            m_rewaredActivity.Clear();
            foreach (var key in res.result.rewardedActivity)
            {
                // Reward keys arrive as strings and are parsed to int so they match the activity
                // thresholds used by IsBoxRewarded; a non-numeric key makes int.Parse throw.
                m_rewaredActivity.Add(int.Parse(key));
            }
            SendNotification("view_guild_task_init_data");
            SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            SendNotification("view_guild_task_tips_num");
        });
    }

    public void SendActivityBoxReward(int gid, int activity)
    {
        GuildMissionPublicRewardReq req = new GuildMissionPublicRewardReq();
        req.gid = gid;
        req.activity = activity;

        NetHelper.Instance.Send<GuildMissionPublicRewardRes>("guildMissionPublicReward", req, (GuildMissionPublicRewardRes res) =>
        {
            UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // The obtain view opens only when SendMeImportantInfo invokes its callback, while the
            // claimed flag and notifications below update immediately.
            proxy.SendMeImportantInfo(() => {
                var obtainView = SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>(res.result);
            });
            // Marks the box claimed without a re-fetch, so IsBoxRewarded and BoxOpenableNum stop
            // counting it at once.
            m_rewaredActivity.Add(activity);
            SendNotification("view_guild_task_update_data");
            SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            SendNotification("view_guild_task_tips_num");
        });
    }

    /// <summary>
    /// act runs after the state is replaced and the notifications are sent; the assist and give-up
    /// calls use it to refresh the assist tab.
    /// </summary>
    public void GuildMissionPersonInfoReq(int gid,System.Action act=null)
    {
        GuildMissionPersonalInfoReq req = new GuildMissionPersonalInfoReq();
        req.gid = gid;

        NetHelper.Instance.Send<GuildMissionPersonalInfoRes>("guildMissionPersonalInfo", req, (GuildMissionPersonalInfoRes res) =>
        {
            m_personalTask = res.result;
            // The response may leave these lists null. Replacing them with empty lists keeps
            // SortAssistTask and the count methods from failing.
            if (m_personalTask.me == null)
            {
                m_personalTask.me = new List<MissionData>();
            }
            if (m_personalTask.missionList == null)
            {
                m_personalTask.missionList = new List<MissionData>();
            }
            SortAssistTask();
            SendNotification("view_guild_task_init_data");
            SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            SendNotification("view_guild_task_tips_num");
            if (act!=null)
            {
                act();
            }
        });
    }

    public void GuildMissionPersonalAccept(int gid,int id)
    {
        GuildMissionPersonalAcceptReq req = new GuildMissionPersonalAcceptReq();
        req.gid = gid;
        req.id = id;

        NetHelper.Instance.Send<GuildMissionPersonalAcceptRes>("guildMissionPersonalAccept", req, (GuildMissionPersonalAcceptRes res) =>
        {
            // Looks in the own list first, then the assist list; it yields null if the id is in
            // neither.
            MissionData missionData = GetAssistTask(id);
            missionData.status = "accepted";
            // Re-sorts because the status rank changed, so the accepted mission moves to its new
            // position in the list.
            SortAssistTask();
            SendNotification("view_guild_assist_task_tab_task");
        });
    }

    public void GuildMissionPersonalAssistReq(int gid,int id)
    {
        GuildMissionPersonalAssistReq req = new GuildMissionPersonalAssistReq();
        req.gid = gid;
        req.id = id;
        // Unlike accept, no local patch is made here; personal info is fetched again, and the tab
        // is notified once it has been stored.
        NetHelper.Instance.Send<GuildMissionPersonalAssistRes>("guildMissionPersonalAssist", req, (GuildMissionPersonalAssistRes res) =>
        {
            GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
            GuildMissionPersonInfoReq(guildProxy.Gid, ()=> { SendNotification("view_guild_assist_task_tab_task"); });
        });
    }

    //取消任务
    public void GuildMissionPersonalGiveUpReq(int gid, int id)
    {
        GuildMissionPersonalGiveUpReq req = new GuildMissionPersonalGiveUpReq();
        req.gid = gid;
        req.id = id;
        NetHelper.Instance.Send<GuildMissionPersonalGiveUpRes>("guildMissionPersonalGiveUp", req, (GuildMissionPersonalGiveUpRes res) =>
        {
            GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
            GuildMissionPersonInfoReq(guildProxy.Gid, () => { SendNotification("view_guild_assist_task_tab_task"); });
        });
    }

    public void GuildMissionPersonalRewardReq(int gid, int id)
    {
        GuildMissionPersonalRewardReq req = new GuildMissionPersonalRewardReq();
        req.gid = gid;
        req.id = id;

        NetHelper.Instance.Send<GuildMissionPersonalRewardRes>("guildMissionPersonalReward", req, (GuildMissionPersonalRewardRes res) =>
        {
            MissionData missionData = GetAssistTask(id);
            UserProxy proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            missionData.status = "rewarded";
            proxy.SendMeImportantInfo(() => {
                var obtainView = SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>(res.result);
            });
            SortAssistTask();
            SendNotification("view_guild_assist_task_tab_task");
            SendNotification("ui_VIEW_HALL_UPDATE_INFO");
            SendNotification("view_guild_task_tips_num");
        });
    }

    public List<GuildTaskVo> GetPublicTaskList()
    {
        return m_taskList;
    }

    /// <summary>
    /// Linear search by id over the last public list; null if absent.
    /// </summary>
    public GuildTaskVo GetTask(int missionId)
    {
        foreach (var task in m_taskList)
        {
            if (task.id == missionId)
            {
                return task;
            }
        }
        return null;
    }

    public enGuildTaskStatus GetTaskStatus(int missionId)
    {
        GuildTaskVo taskInfo = GetTask(missionId);
        return GetTaskStatus(taskInfo);
    }

    /// <summary>
    /// Derives status in order: a null task counts as unfinished, and isDone counts as rewarded.
    /// Otherwise progress is compared with the configured target, e.g. value 10 against target 10
    /// gives enFinished and 9 gives enUnfinished. A task missing from the config is logged and
    /// treated as unfinished.
    /// </summary>
    public enGuildTaskStatus GetTaskStatus(GuildTaskVo taskInfo)
    {
        if (taskInfo == null)
        {
            return enGuildTaskStatus.enUnfinished;
        }

        if (taskInfo.isDone)
        {
            return enGuildTaskStatus.enRewarded;
        }

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        GuildPublicMissionVo publicTask = servCfgProxy.Cfg.guild.guild_mission.GetMission(taskInfo.id);
        if (publicTask == null)
        {
            Debug.LogFormat("Task Error, Invalid task = {0}", taskInfo.id);
            return enGuildTaskStatus.enUnfinished;
        }
        if (taskInfo.value >= publicTask.value)
        {
            return enGuildTaskStatus.enFinished;
        }

        return enGuildTaskStatus.enUnfinished;
    }

    /// <summary>
    /// Activity points from the most recent public-info response.
    /// </summary>
    public int GetActivityValue()
    {
        return m_publicTask.activity;
    }

    public bool IsBoxRewarded(int activity)
    {
        if (m_rewaredActivity != null && m_rewaredActivity.Contains(activity))
        {
            return true;
        }
        return false;
    }

    public List<MissionData> GetMeTaskList()
    {
        return m_personalTask.me;
    }

    public List<MissionData> GetAssistTaskList()
    {
        return m_personalTask.missionList;
    }

    /// <summary>
    /// Returns the first match, giving the own list priority if the same id appears in both lists.
    /// </summary>
    public MissionData GetAssistTask(int id)
    {
        foreach (var missionData in m_personalTask.me)
        {
            if (missionData.id == id)
            {
                return missionData;
            }
        }

        foreach (var missionData in m_personalTask.missionList)
        {
            if (missionData.id == id)
            {
                return missionData;
            }
        }
        return null;
    }

    /// <summary>
    /// Ranks statuses, and each comparator returns rho - lho, so higher ranks come first:
    /// completed, accepted, none, then rewarded. For example, comparing completed (4) with none (2)
    /// gives 2 - 4 = -2, placing completed earlier. A status missing from the map throws
    /// KeyNotFoundException.
    /// </summary>
    void SortAssistTask()
    {
        var order = new Dictionary<string, int>();
        order.Add("rewarded", 1);
        order.Add("none", 2);
        order.Add("accepted", 3);
        order.Add("completed", 4);
        m_personalTask.me.Sort((MissionData lhm, MissionData rhm) =>
        {
            var lho = order[lhm.status];
            var rho = order[rhm.status];
            if (lho == rho)
            {
                // Ties in the own list are broken by id, larger id first; the assist list has no
                // tie-break.
                return rhm.id - lhm.id;
            }
            return rho - lho;
        });
        m_personalTask.missionList.Sort((MissionData lhm, MissionData rhm) =>
        {
            var lho = order[lhm.status];
            var rho = order[rhm.status];
            return rho - lho;
        });
    }

    /// <summary>
    /// Counts activity thresholds that are reached but not yet claimed. For example, with activity
    /// 50, thresholds 20, 40 and 60, and 20 already claimed, only 40 counts, giving 1.
    /// </summary>
    public int BoxOpenableNum()
    {
        if (m_publicTask == null)
        {
            return 0;
        }
        int num = 0;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        GuildMissionServCfg guild_mission = servCfgProxy.Cfg.guild.guild_mission;
        foreach (var keyVo in guild_mission.@public.activity_list)
        {
            var activityVo = keyVo.Value;
            if (IsBoxRewarded(activityVo.activity))
            {
                continue;
            }
            if (m_publicTask.activity >= activityVo.activity)
            {
                num += 1;
            }
        }
        return num;
    }

    /// <summary>
    /// Counts missions in both lists that are completed but not yet rewarded, i.e. rewards still
    /// waiting to be claimed.
    /// </summary>
    public int GetPersonalRewardNum()
    {
        int num = 0;
        List<MissionData> missions = new List<MissionData>();
        if (m_personalTask == null)
        {
            return num;
        }
        missions.AddRange(m_personalTask.me);
        missions.AddRange(m_personalTask.missionList);
        foreach (var missionData in missions)
        {
            if (missionData.status == "completed")
            {
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// Own missions that are finished, whether or not their reward has been taken.
    /// </summary>
    public int GetPersonalOverMeTaskNum()
    {
        int num = 0;
        foreach (var missionData in m_personalTask.me)
        {
            if (missionData.status == "completed" || missionData.status == "rewarded")
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Own missions in any status other than "none", so accepted, completed and rewarded all count.
    /// </summary>
    public int GetPersonalSelfMeTaskNum()
    {
        int num = 0;
        foreach (var missionData in m_personalTask.me)
        {
            if (missionData.status != "none")
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Same as GetPersonalOverMeTaskNum, applied to the assist list.
    /// </summary>
    public int GetPersonalOverAssistTaskNum()
    {
        int num = 0;
        foreach (var missionData in m_personalTask.missionList)
        {
            if (missionData.status == "completed" || missionData.status == "rewarded")
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Same as GetPersonalSelfMeTaskNum, applied to the assist list.
    /// </summary>
    public int GetPersonSelfAssistTaskNum()
    {
        int num = 0;
        foreach (var missionData in m_personalTask.missionList)
        {
            if (missionData.status != "none")
            {
                num++;
            }
        }
        return num;
    }
}
