/*
 * Keeps the client's copy of daily task state: activity points, each task's progress, and which
 * activity-box rewards have been claimed. SendTaskInfo requests "missionInfo", and OnRecv replaces
 * all cached state before the view notifications fire. SendActivityBoxReward claims a box, then
 * records it locally and fires the same notifications. Task status is worked out on demand from
 * the cached TaskVo, the server mission config and the user's VIP flag. The counting methods build
 * on that status and on the box thresholds to produce hall badge numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskProxy : Proxy
{
    public static string NAME = "TaskProxy";
    private bool bInited = false;
    /// <summary>
    /// Activity points from the last missionInfo response, compared against each configured box
    /// threshold.
    /// </summary>
    private int m_activity = 0;
    List<TaskVo> m_taskList = new List<TaskVo>();
    /// <summary>
    /// Activity thresholds whose box has been claimed, filled from the server and extended locally
    /// after a successful claim.
    /// </summary>
    HashSet<int> m_rewaredActivity = new HashSet<int>();

    public TaskProxy() : base(NAME)
    {
    }

    ~TaskProxy()
    {
    }

    /// <summary>
    /// Replaces state wholesale rather than merging. Tasks are taken from the status dictionary's
    /// values in its enumeration order. int.Parse throws on a non-numeric entry, after the task
    /// list has already been replaced.
    /// </summary>
    public void OnRecv(TaskInfoRes res)
    {
        bInited = true;
        m_activity = res.result.activity;
        m_taskList.Clear();
        foreach (var a in res.result.status)
        {
            TaskVo v = a.Value;
            m_taskList.Add(v);
        }

        m_rewaredActivity.Clear();
        foreach (var taskid in res.result.rewardedActivity)
        {
            m_rewaredActivity.Add(int.Parse(taskid));
        }
    }

    public void SendTaskInfo()
    {
        NetHelper.Instance.Send<TaskInfoRes>("missionInfo", null, (TaskInfoRes res) =>
        {
            OnRecv(res);
            AppFacade.Instance.SendNotification("view_task_update_data");
            AppFacade.Instance.SendNotification("VIEW_HALL_TASK_TIPS_NUM");
        });
    }

    bool SetTaskComplete(int missionId)
    {
        foreach (var v in m_taskList)
        {
            if (v.id == missionId)
            {
                v.isDone = true;
                return true;
            }
        }
        return false;
    }

    public void SendTaskComplete(int missionId)
    {
    }

    public void SendActivityBoxReward(int activity)
    {
        TaskBoxRewardReq req = new TaskBoxRewardReq();
        req.activity = activity;
        NetHelper.Instance.Send<TaskBoxRewardRes>("missionReward", req, (TaskBoxRewardRes res) =>
        {
            // User info is refreshed first, and the obtained-items view opens only once that
            // refresh calls back.
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo(() =>
            {
                UIMgr.Instance.Show<ObtainItemView>(res.result);
            });

            // Recording the threshold here makes IsBoxRewarded true without another missionInfo
            // request.
            m_rewaredActivity.Add(activity);
            AppFacade.Instance.SendNotification("view_task_update_data");
            AppFacade.Instance.SendNotification("VIEW_HALL_TASK_TIPS_NUM");
        });
    }

    public List<TaskVo> GetTaskList()
    {
        return m_taskList;
    }

    public int GetActivityValue()
    {
        return m_activity;
    }

    public bool IsBoxRewarded(int activity)
    {
        if (m_rewaredActivity.Contains(activity))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts unclaimed boxes whose threshold is reached. For example, with 60 points and
    /// thresholds 20, 50 and 80 where 20 is claimed, only 50 counts, giving 1.
    /// </summary>
    public int BoxOpenableNum()
    {
        int num = 0;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        MissionServCfg missionCfg = servCfgProxy.Cfg.Mission;
        foreach (var v in missionCfg.activity_list)
        {
            MissionActivityCfgVo activity = v.Value;
            // if have open continue
            if (IsBoxRewarded(activity.activity))
            {
                continue;
            }

            if (m_activity >= activity.activity)
            {
                num += 1;
            }
        }

        return num;
    }

    /// <summary>
    /// Only enFinished counts, meaning tasks that reached their target but are not yet marked done.
    /// </summary>
    public int TaskRewardableNum()
    {
        int num = 0;
        List<TaskVo> list = GetTaskList();
        foreach(var task in list)
        {
            if(GetTaskStatus(task) == enTaskStatus.enFinished)
            {
                num += 1;
            }
        }
        return num;
    }

    public enTaskStatus GetTaskStatus(int missionId)
    {
        TaskVo taskInfo = GetTask(missionId);
        return GetTaskStatus(taskInfo);
    }

    /// <summary>
    /// Checks run in a fixed order: null, then done (rewarded), then missing config, then VIP lock,
    /// then progress. A claimed task is therefore never reported locked. Progress 5 against target
    /// 5 yields enFinished.
    /// </summary>
    public enTaskStatus GetTaskStatus(TaskVo taskInfo)
    {
        if (taskInfo == null)
        {
            return enTaskStatus.enUnfinished;
        }
        
        if (taskInfo.isDone)
        {
            return enTaskStatus.enRewarded;
        }

        ServCfgProxy servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        MissionCfgVo missionCfgVo = servCfg.Cfg.Mission.GetMission(taskInfo.id);
        if (missionCfgVo == null)
        {
            Debug.LogFormat("Task Error, Invalid task = {0}", taskInfo.id);
            return enTaskStatus.enUnfinished;
        }

        if (missionCfgVo.vip_only)
        {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            if (!userProxy.UserInfo.vip)
            {
                return enTaskStatus.enLock;
            }
        }

        if (taskInfo.value >= missionCfgVo.value)
        {
            return enTaskStatus.enFinished;
        }

        return enTaskStatus.enUnfinished;
    }

    /// <summary>
    /// Linear search that returns the first match, or null.
    /// </summary>
    public TaskVo GetTask(int missionId)
    {
        foreach (var v in m_taskList)
        {
            if (v.id == missionId)
            {
                return v;
            }
        }

        return null;
    }

    /// <summary>
    /// Keeps these ids in this order. Ids missing from the list, or locked, are dropped; every
    /// other status is kept.
    /// </summary>
    public List<TaskVo> GetResultTaskList()
    {
        List<TaskVo> ret = new List<TaskVo>();

        int[] ids = { 3, 4, 5, 6, 14 };
        foreach (var id in ids)
        {
            TaskVo taskVo = GetTask(id);
            if (taskVo == null)
            {
                continue;
            }

            enTaskStatus status = GetTaskStatus(taskVo);
            if (status == enTaskStatus.enLock)
            {
                continue;
            }
            ret.Add(taskVo);
        }

        return ret;
    }

    /// <summary>
    /// Adds the box count from the proxy registered under TaskProxy.NAME to the achievement count.
    /// TaskRewardableNum is not included.
    /// </summary>
    public int GetRewardNum()
    {
        int num = 0;

        TaskProxy taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
        num += taskProxy.BoxOpenableNum();

        AchievementProxy achievementProxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
        num += achievementProxy.AchievementRewardableNum();

        return num;
    }
}
