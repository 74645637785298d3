/*
 * Controls the guild task window through named notifications and acts only while the window is
 * active. Init and update notifications rebuild whichever tab is current. The public tab gets a
 * sorted task list plus activity boxes, whose states come from the proxy's activity value and
 * claimed boxes. The personal tab gets the player's own missions followed by assistable ones, each
 * row built by GuildAssistTaskItemView. A click on a claimable box comes back here as a
 * notification with the box threshold and is sent on as a reward request with the guild id.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Collections;

public class GuildTaskMediator : Mediator, IMediator
{
    //Mediator
    public new const string NAME = "GuildTaskMediator";

    public GuildTaskMediator(GuildTaskView mainView)
        : base(NAME, mainView)
    {
    }

    GuildTaskView View
    {
        // Casts the view component passed to the constructor, so that component must be a
        // GuildTaskView.
        get { return (GuildTaskView)m_viewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// 最好写在Facade里
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        // The base result is discarded; only the ten names added below reach this mediator.
        base.ListNotificationInterests();
        IList<string> list = new List<string>();

        //初始化数据
        list.Add("view_guild_task_init_data");
        list.Add("view_guild_task_update_data");

        //Tab切换
        list.Add("view_guild_task_tab_task");
        list.Add("view_guild_assist_task_tab_task");

        //Button事件
        list.Add("view_guild_tab");
        list.Add("view_guild_task_open_activity_reward");
        list.Add("view_guild_task_tips_num");

        list.Add("view_guild_task_accept");
        list.Add("view_guild_task_assist");
        list.Add("view_guild_task_giveup");

        return list;
    }

    /// <summary>
    /// 
    /// Facade会把从view掉{AppFacade.Instance.SendNotification}发出来事件，派发到各个Mediator
    /// Mediator 会根据 HandleNotification的判断 来处理事件，Noti.Name 是事件的名字 
    /// </summary>
    /// <param name="noti"></param>
    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the window is inactive are dropped, not queued.
        if (!View.isActive())
        {
            return;
        }
        base.HandleNotification(noti);
        switch (noti.Name)
        {
            case "view_guild_task_init_data":
                InitData();
                break;

            case "view_guild_task_update_data":
                SetData();
                break;

            //任务tab
            case "view_guild_task_tab_task":
                SetTaskView(true);
                break;

            //协助任务tab
            case "view_guild_assist_task_tab_task":
                SetPersonalView(true);
                break;

            //Tab按钮
            case "view_guild_tab":
                // The body must be an enGuildTaskTab here and an int threshold for the activity
                // reward case; any other body type throws at the cast.
                View.OnToggle((enGuildTaskTab)noti.Body);
                break;

            //领取奖励
            case "view_guild_task_open_activity_reward":
                // The body is the box threshold sent by GuildTaskActivityBoxItemView when a
                // reached, unclaimed box is clicked.
                RewardActivityBox((int)noti.Body);
                break;

            //接取任务
            case "view_guild_task_accept":
                break;

            //协助任务
            case "view_guild_task_assist":
                break;

            //放弃协助
            case "view_guild_task_giveup":
                break;

            case "view_guild_task_tips_num":
                View.DealWithTips();
                break;

        }
    }

    private void InitData()
    {
        // 发一个通知，让TitleMediator把公会积分现转换为货币值并更新公会积分货币
        AppFacade.Instance.SendNotification("VIEW_INIT_COIN_GEN");
        //初始化
        if (View.Tab == enGuildTaskTab.enTask)
        {
            SetTaskView(true);
        }
        else if (View.Tab == enGuildTaskTab.enAssistTask)
        {
            SetPersonalView(true);
        }

        // Only InitData makes this call. Because IsFirstOpenOfDay records the time it is called,
        // only the first init of a local day passes true.
        View.SetFirstShowActive(IsFirstOpenOfDay());
        //红点逻辑
        View.DealWithTips();
    }

    /// <summary>
    /// Rebuilds the current tab the same way InitData does, but skips the coin notification and the
    /// first-open check, so the daily record is left untouched.
    /// </summary>
    private void SetData()
    {
        if (View.Tab == enGuildTaskTab.enTask)
        {
            SetTaskView(false);
        }
        else if (View.Tab == enGuildTaskTab.enAssistTask)
        {
            SetPersonalView(false);
        }
        //红点逻辑
        View.DealWithTips();
    }

    /// <summary>
    /// Returns true at most once per local calendar day. A stored time from the same day returns
    /// false; otherwise the current server time is saved, so the next call that day returns false.
    /// A stored value of 0 skips the comparison and counts as a first open.
    /// </summary>
    private bool IsFirstOpenOfDay()
    {
        int lastTime = SettingUtil.GetLastOpenTaskTime();
        if (lastTime != 0)
        {
            System.DateTime preDate = TimeHelper.GetLocalDateTimeFromUtc(lastTime);
            System.DateTime nowDate = System.DateTime.Now;
            // For example, a time stored at 23:50 yesterday compared with 00:10 now gives a
            // different DayOfYear, so the method returns true and overwrites the stored time.
            if (preDate.Year == nowDate.Year && preDate.Month == nowDate.Month && preDate.DayOfYear == nowDate.DayOfYear)
            {
                return false;
            }
        }

        int serverTime = TJTimeMgr.Instance.GetServerTime();
        SettingUtil.SetLastOpenTaskTime(serverTime);
        return true;
    }

    private void SetTaskView(bool resetSrollPosition)
    {
        // 将顶部的按钮设定到任务状态
        View.Tab = enGuildTaskTab.enTask;

        // 创建任务项
        CreateTaskItemList();

        // 修改活跃度宝箱
        UpdateTaskBox();
    }

    private void CreateTaskItemList()
    {
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy);
        var servCfgProxy = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy);
        var configMgr = servCfgProxy.Cfg.guild.guild_mission;

        var vip = userProxy.UserInfo.vip;
        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        var taskList = guildTaskProxy.GetPublicTaskList();
        // Orders tasks by status value ascending, then by id ascending within the same status. For
        // example, status 0 with id 5, status 0 with id 2 and status 1 with id 1 come out as ids
        // 2, 5, 1.
        taskList.Sort((a, b) =>
        {
            var statusA = guildTaskProxy.GetTaskStatus(a);
            var statusB = guildTaskProxy.GetTaskStatus(b);
            if (statusA == statusB)
            {
                return a.id - b.id;
            }
            return statusA - statusB;
        });

        View.InitTaskPan(taskList);
    }

    private void UpdateTaskBox()
    {
        var servCfgProxy = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy);
        var configMgr = servCfgProxy.Cfg.guild.guild_mission;
        // 获取已经完成的任务项
        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        var activityValue = guildTaskProxy.GetActivityValue();
        // The bar uses a fixed maximum of 100, independent of the box thresholds in config.
        var activityMaxValue = 100;
        View.SetActivityProgress(activityValue, activityMaxValue);

        var activityCfgs = new List<GuildPublicActivityVo>();
        foreach (var kvPair in configMgr.GetActivity())
        {
            activityCfgs.Add(kvPair.Value);
        }

        // 按照活动需求值升序排序
        activityCfgs.Sort((a, b)=> {
            // Sorts thresholds ascending, so view slot i gets the i-th smallest threshold.
            if (a.activity < b.activity)
            {
                return -1;
            }
            return 1;
        });

        // 遍历活动项并设置宝箱状态
        for (int i = 0; i < activityCfgs.Count; ++i)
        {
            var cfg = activityCfgs[i];
            // A missing reward list is only logged; the box is still built and receives the null
            // list.
            if (cfg.reward == null)
            {
                Debug.LogErrorFormat("Lost activity reward, activity = {0}", cfg.activity);
            }

            // 宝箱状态默认为锁定
            enActivityBoxType activityBoxType = enActivityBoxType.None;

            // 奖励是否已经领取
            var boxRewarded = guildTaskProxy.IsBoxRewarded(cfg.activity);
            // Claimed takes priority over reached. With activity 60 and thresholds 20 (claimed),
            // 50 and 80, the boxes become Geted, Done and Undone.
            if (boxRewarded)
            {
                // 已领取相应奖励
                activityBoxType = enActivityBoxType.Geted;
            }
            // 任务活跃度达成
            else if (activityValue >= cfg.activity)
            {
                activityBoxType = enActivityBoxType.Done;
            }
            else
            {
                activityBoxType = enActivityBoxType.Undone;
            }

            var item = View.GetActivityBoxItem(i);
            // 更新宝箱状态
            var iconName = TaskCfg.GetTaskActivityBoxIcon(cfg.activity);
            Sprite iconSprite = AtlasUtil.GetTaskIcon(iconName);
            item.InitView(cfg.activity, activityBoxType, iconSprite, cfg.reward);
        }
    }

    private void SetPersonalView(bool bResetScrollPosition)
    {

        // Rows from the previous build are cleared before the tab is rebuilt.
        View.ClearAssistTaskItem();
        // 将顶部的按钮设定到协助任务状态
        View.Tab = enGuildTaskTab.enAssistTask;

        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        var servCfgProxy = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy);
        var configMgr = servCfgProxy.Cfg.guild.guild_mission;

        var meList = guildTaskProxy.GetMeTaskList();
        // When there are no own missions, the empty panel is shown and the assist list is skipped
        // as well, even if it has entries.
        if (meList.Count == 0)
        {
            View.SetNothingPanVisible(true);
            return;
        }
        View.SetNothingPanVisible(false);

        for (int i = 0; i < meList.Count; ++i)
        {
            var missionData = meList[i];
            var achievement = missionData.id;
            // Each row is created and keyed by the mission entry id, which also becomes the row's
            // Id.
            var item = View.CreateAchievementItem(achievement);
            item.Id = achievement;
            item.IsMeTask = true;
            item.InitView();
        }
        // The counter shows the proxy's finished own-task count against the accept limit.
        View.SetMyTaskNum(guildTaskProxy.GetPersonalOverMeTaskNum(), configMgr.personal.acceptMissionLimit);
        var assistList = guildTaskProxy.GetAssistTaskList();
        // The assist heading and rows appear only when there is at least one assistable mission.
        // The heading shows finished assists against the assist limit.
        if (assistList.Count == 0)
        {
            return;
        }
        View.AddAssistTitleItem(guildTaskProxy.GetPersonalOverAssistTaskNum(), configMgr.personal.assistMissionLimit);

        for (int i = 0; i < assistList.Count; ++i)
        {
            var missionData = assistList[i];
            var achievement = missionData.id;
            var item = View.CreateAchievementItem(achievement);
            item.Id = achievement;
            item.IsMeTask = false;
            item.InitView();
        }
    }

    /// <summary>
    /// 为成就列表项生成排序值
    /// 值越小，排序越靠前
    /// </summary>
    /// <param name="achievement"></param>
    /// <param name="achievementMap"></param>
    /// <returns></returns>
    private int GetAchievementSortValue(int achievement, Dictionary<int, AchievemenInfoVo> achievementMap, AchievementServCfg configMgr)
    {
        //没有的话证明未激活，也算没达成
        if (!achievementMap.ContainsKey(achievement))
        {
            // A missing server entry, missing config and missing level data all return 999999.
            return 999999;
        }

        int achievementID = achievement;
        AchievemenInfoVo serverAchievementInfo = achievementMap[achievement];
        AchievementCfgVo clientAchievementInfo = configMgr.GetAchievement(achievementID);

        //配置找不到
        if (clientAchievementInfo == null)
        {
            Debug.LogFormat("Achievement Error, achievement_id = {0}", achievementID);
            return 999999;
        }
        // The level from the server selects both the config target and the server value compared
        // below.
        int nextLevel = serverAchievementInfo.level;
        AchievementLevelCfgVo nextClientLevelInfo = clientAchievementInfo.GetLevelInfo(nextLevel);
        if (nextClientLevelInfo == null)
        {
            Debug.LogFormat("Achievement Error, achievement_id = {0} achievement_level = {1}", achievementID, serverAchievementInfo.level);
            return 999999;
        }

        // Value bands for id 7: a reached level gives 7, an unreached level gives 107, and a fully
        // completed achievement gives 1007. Reached entries sort before unreached ones, and
        // completed entries come last, as long as ids stay below 100.
        if (nextLevel >= clientAchievementInfo.max_level)
        {
            // 已完成
            return 1000 + achievementID;
        }

        var serverValue = serverAchievementInfo.GetLevelValue(nextLevel);
        var clientValue = nextClientLevelInfo.value;
        //达成了
        if (serverValue >= clientValue)
        {
            return achievementID;
        }

        // 未达成
        return achievementID + 100;
    }

    /// <summary>
    /// Looks up the box config by its threshold and logs when no entry exists.
    /// </summary>
    private void OpenBoxPreview(KeyValuePair<int, bool> boxState)
    {
        int activity = boxState.Key;
        bool done = boxState.Value;

        var servCfgProxy = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy);
        var configMgr = servCfgProxy.Cfg.Mission;
        var cfgVo = configMgr.GetActivityBox(activity);
        if (cfgVo == null)
        {
            Debug.LogFormat("Box Preview Error, Invalid activiy = {0}", activity);
            return;
        }
    }

    private void RewardActivityBox(int activity)
    {
        var guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        // Sends the claim for the given threshold together with the current guild id.
        guildTaskProxy.SendActivityBoxReward(guildProxy.Gid, activity);
    }

    private void RewardAchievement(int achievement)
    {
        var achievementProxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
        // Sends the claim for a single achievement through the achievement proxy.
        achievementProxy.SendAchievementReward(achievement);
    }

    private void SendInfoUpdate()
    {
        var taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
        // Asks the task proxy to send its task info request.
        taskProxy.SendTaskInfo();
    }
}
