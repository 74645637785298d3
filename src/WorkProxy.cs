/*
 * A PureMVC proxy caches the per-type work list from the server and wraps the "coolie" network
 * requests. Info responses replace the list and store an offset between the server's dateline and
 * local server time, which the time queries add back when computing remaining seconds. Work and
 * company-reward responses trigger a fresh info request. Reward and upgrade responses patch the
 * cached list in place before notifying views.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;

public class WorkProxy : Proxy, IProxy
{
    public static new string NAME = "WorkProxy";

    /// <summary>
    /// Null until the first info response arrives. GetWorkingInfo returns null in that case, while
    /// the other lookups expect a response to have arrived first.
    /// </summary>
    List<WorkInfo> m_workInfos;
    /// <summary>
    /// Set to the server dateline minus local server time minus one; for example, dateline 1000
    /// with local time 990 gives 9. Adding it back to local time estimates the server clock.
    /// </summary>
    int m_adjustTime;

    public WorkProxy(): base(NAME)
    {
    }

    public void OnRecv(WorkInfoRes res)
    {
        m_workInfos = res.result.workinfos;
        // Performs the same list and offset update as the WorkInfoReq callback but sends no
        // notifications.
        m_adjustTime = res.result.dateline - TJTimeMgr.Instance.GetServerTime() - 1;
    }

    /// <summary>
    /// 工作信息请求
    /// </summary>
    public void WorkInfoReq()
    {
        NetHelper.Instance.Send<WorkInfoRes>("coolieInfo",
                                             null,
                                             (res) =>
        {
            m_workInfos = res.result.workinfos;
            m_adjustTime = res.result.dateline - TJTimeMgr.Instance.GetServerTime() - 1;
            // Both the work view and the hall are told to refresh once the cache has been
            // replaced.
            AppFacade.Instance.SendNotification("VIEW_WORK_UPDATE_ALL_INFO");
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        }, false);
    }

    public void WorkReq(WorkType typeId, int duration)
    {
        WorkReq req = new WorkReq();
        req.typeId = (int)typeId;
        req.duration = duration;
        Debug.Log(string.Format("WorkReq-> typeId->{0}; duration->{1}", typeId, req.duration));
        NetHelper.Instance.Send<WorkRes>("coolieWork",
                                         req,
                                         (res) =>
        {
            AppFacade.Instance.SendNotification("VIEW_WORK_RES");
            // The work response body is not read; the list is refetched instead to pick up the new
            // task state.
            WorkInfoReq();
        }, false);
    }

    public void WorkRewardReq(WorkType typeId)
    {
        WorkRewardReq req = new WorkRewardReq();
        req.typeId = (int)typeId;
        Debug.Log(string.Format("WorkRewardReq-> typeId->{0}", typeId));
        NetHelper.Instance.Send<WorkRewardRes>("coolieReward",
                                               req,
                                               (res) =>
        {
            // Clears the rewarded type's coolieInfo locally, so HasReward and the time queries
            // treat that type as idle.
            foreach (var workInfo in m_workInfos) {
                if (workInfo.typeId == req.typeId) {
                    workInfo.coolieInfo = null;
                    break;
                }
            }
            AppFacade.Instance.SendNotification("VIEW_WORK_REWARD");
            AppFacade.Instance.SendNotification("VIEW_WORK_UPDATE_ALL_INFO");
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");

            //展示奖励 ObtainItemView
            List<RewardVo> vo = new List<RewardVo>();
            RewardVo data = new RewardVo();
            data.quantity = res.result.coin;
            data.type = "currency";
            data.typeId = 1;
            vo.Add(data);
            UIMgr.Instance.Show<ObtainItemView>(vo, false);
        }, false);
    }

    public void CompanyUpgradeReq(WorkType typeId)
    {
        CompanyUpgradeReq req = new CompanyUpgradeReq();
        req.typeId = (int)typeId;
        Debug.Log(string.Format("CompanyUpgradeReq-> typeId->{0}", typeId));
        NetHelper.Instance.Send<CompanyUpgradeRes>("coolieCompanyUpgrade",
                                                   req,
                                                   (result) =>
        {
            // The cached company is updated before the view is notified, so WorkMediator reads the
            // new level.
            UpdateCompanyInfo(typeId, result.result.level, result.result.coinPool);
            AppFacade.Instance.SendNotification("VIEW_COMPANY_UPGRADE", (WorkType)typeId);
        }, false);
    }

    public void CompanyRewardReq(WorkType typeId)
    {
        CompanyRewardReq req = new CompanyRewardReq();
        req.typeId = (int)typeId;
        Debug.Log(string.Format("CompanyRewardReq-> typeId->{0}", typeId));
        NetHelper.Instance.Send<CompanyRewardRes>("coolieCompanyReward",
		                                          req,
		                                          (result) =>
		                                        {
                                                    AppFacade.Instance.SendNotification("VIEW_COMPANY_REWARD");
                                                    WorkInfoReq();
                                                        //展示奖励 ObtainItemView
                                                        List<RewardVo> vo = new List<RewardVo>();
		                                            RewardVo data = new RewardVo();
		                                            // The response result is the coin amount itself,
		                                            // shown as one currency reward.
		                                            data.quantity =result.result;
		                                            data.type = "currency";
		                                            data.typeId = 1;
		                                            vo.Add(data);
		                                            UIMgr.Instance.Show<ObtainItemView>(vo, false);
		                                        }, false);
    }

    public List<WorkInfo> GetWorkInfos()
    {
        return m_workInfos;
    }

    public WorkInfo GetWorkInfo(WorkType typeId)
    {
        int type = (int)typeId;
        foreach (var workInfo in m_workInfos) {
            if (workInfo.typeId == type) {
                return workInfo;
            }
        }
        return null;
    }

    public int GetEventCoin(WorkType typeId)
    {
        int coin = 0;
        WorkInfo tempWorkInfo = GetWorkInfo(typeId);
        // Sums coins over every event of the type's current coolieInfo. The type must exist and
        // have a coolieInfo with an events list.
        foreach (var events in tempWorkInfo.coolieInfo.events) {
            coin += events.coin;
        }
        return coin;
    }

    public int GetWorkLeftTime(WorkType typeId)
    {
        int type = (int)typeId;
        foreach (var workInfo in m_workInfos) {
            var coolieInfo = workInfo.coolieInfo;
            // A task counts only while start plus expires is later than its lastUpdateDateline.
            // For example, start 1000, expires 600, local time 1500 and offset 9 give 1600 - (1500
            // + 9 + 1) = 90 seconds.
            if (workInfo.typeId == type && coolieInfo != null && coolieInfo.startDateline + coolieInfo.expires > coolieInfo.lastUpdateDateline) {
                int endTime = coolieInfo.startDateline + coolieInfo.expires;
                int time = endTime - (TJTimeMgr.Instance.GetServerTime() + m_adjustTime + 1);
                return time;
            }
        }
        // Returns 0 when the type is missing, idle, or no longer before its last update.
        return 0;
    }

    public void UpdateCompanyInfo(WorkType typeId, int newLevel, long newCoinPool)
    {
        WorkInfo info = GetWorkInfo(typeId);
        if (info != null) {
            info.company.level = newLevel;
            info.company.coinPool = newCoinPool;
        }
    }

    public WorkInfo GetWorkingInfo()
    {
        if (null == m_workInfos) {
            return null;
        }
        foreach (var workInfo in m_workInfos) {
            var coolieInfo = workInfo.coolieInfo;
            if (coolieInfo != null && coolieInfo.startDateline + coolieInfo.expires > coolieInfo.lastUpdateDateline) {
                int endTime = coolieInfo.startDateline + coolieInfo.expires;
                // This omits GetWorkLeftTime's extra second, and a task counts as working only if
                // time is left.
                int time = endTime - (TJTimeMgr.Instance.GetServerTime() + m_adjustTime);
                if (time > 0) {
                    return workInfo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A reward is pending when any type has a coolieInfo whose time has run out, or whose start
    /// plus expires is not later than its last update.
    /// </summary>
    public bool HasReward()
    {
        foreach (var workInfo in m_workInfos) {
            var coolieInfo = workInfo.coolieInfo;
            if (coolieInfo != null) {
                if (coolieInfo.startDateline + coolieInfo.expires > coolieInfo.lastUpdateDateline) {
                    int endTime = coolieInfo.startDateline + coolieInfo.expires;
                    int time = endTime - (TJTimeMgr.Instance.GetServerTime() + m_adjustTime);
                    if (time <= 0) {
                        return true;
                    }
                } else {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HasNextCompanyCfgInfo(WorkType type, int lv)
    {
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        CoolieServVo cfg = servCfgProxy.Cfg.coolie.GetCoolieCfgInfo(type);
        if (cfg != null) {
            // Looks for a company config entry at exactly level lv; a missing type config yields
            // false.
            foreach (var it in cfg.company) {
                if (it.Value.level == lv) {
                    return true;
                }
            }
        }
        return false;
    }

    public void EndAllWorkReq()
    {
        // Sends a reward request for each type that is still working by the same test
        // GetWorkingInfo uses. Each response then sends its own notifications.
        foreach (var workInfo in m_workInfos) {
            var coolieInfo = workInfo.coolieInfo;
            if (coolieInfo != null && coolieInfo.startDateline + coolieInfo.expires > coolieInfo.lastUpdateDateline) {
                int endTime = coolieInfo.startDateline + coolieInfo.expires;
                int time = endTime - (TJTimeMgr.Instance.GetServerTime() + m_adjustTime);
                if (time > 0) {
                    WorkRewardReq((WorkType)workInfo.typeId);
                }
            }
        }
    }
}
