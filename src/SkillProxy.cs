/*
 * Caches the player's skill state from the server and sends the skill requests. SkillInfoReq or
 * OnRecv fills m_skillInfos, and the getters read it without null checks, so a response must
 * arrive first. A successful upgrade raises the level in the cache, and a successful use
 * increments usedNum. Upgrade, reset and use each send VIEW_SKILL_OPERATE, which SkillMediator
 * turns into a user refresh and a new skillInfo request; upgrade and reset also send the hall
 * update notification. CanUpgrade reports whether any skill's next level is affordable.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Hall;

public class SkillInfo
{
    public int typeId;
    public int level;
    public int usedNum;   // 已用次数赠送折扣用
}

public class SkillInfos
{
    public List<SkillInfo> skills;
    /// <summary>
    /// Read through GetNextResfreshDataline.
    /// </summary>
    public int nextRefreshDataline;
    public long costGem;
    public long remainCoin;

    public SkillInfos()
    {
        
    }
}

public class SkillInfosReq
{
    
}

public class SkillInfosRes
{
    public SkillInfos result;
}

public class SkillUpgradeReq
{
    public int typeId;
}

public class SkillUpgradeRes
{
 
}

public class SkillResetReq
{
}

public class SkillResetRes
{

}

public class SkillUseReq
{
    public int typeId;
}

public class SkillUseResult
{
    public int coin;
}


public class SkillUseRes
{
    public SkillUseResult result;
}


public class SkillProxy : Proxy
{
    public new static string NAME = "SkillProxy";
    public SkillProxy()
        : base(SkillProxy.NAME)
    {
    }

    /// <summary>
    /// Null until the first skill info response arrives.
    /// </summary>
    private SkillInfos m_skillInfos = null;
    /// <summary>
    /// The coin value from the last skillUse response, and 0 before any such response.
    /// </summary>
    private int m_coin;

    #region 接收技能信息协议
    public void OnRecv(SkillInfosRes res)
    {
        this.m_skillInfos = res.result;
    }
    #endregion

    #region 技能信息

    /// <summary>
    /// 请求获取技能信息
    /// </summary>
    public void SkillInfoReq()
    {
        NetHelper.Instance.Send<SkillInfosRes>("skillInfo", null, (SkillInfosRes res) =>
        {
            this.m_skillInfos = res.result;
            // The full list is redrawn first, then the upgrade panel.
            AppFacade.Instance.SendNotification(NotiConst.VIEW_SKILL_UPDATE_ALL_INFO);
            AppFacade.Instance.SendNotification(NotiConst.VIEW_SKILL_UPDATE_UPGRADE_INFO);
        });
    }

    #endregion

    #region 技能升级
    /// <summary>
    /// 请求技能升级
    /// </summary>
    /// <param name="typeId"></param>
    public void SkillUpgradeReq(int typeId)
    {
        var req = new SkillUpgradeReq();
        req.typeId = typeId;
        NetHelper.Instance.Send<SkillUpgradeRes>("skillUpgrade", req, (SkillUpgradeRes res) =>
        {
            // The level is raised locally before the notification, so views redrawn right away
            // show the new level before the full refresh.
            this.ChangeSkillLevel(typeId);

            AppFacade.Instance.SendNotification(NotiConst.VIEW_SKILL_OPERATE, SkillOperateType.Upgrade);
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    #endregion

    #region 技能 重置
    /// <summary>
    /// 请求技能重置
    /// </summary>
    public void SkillResetReq()
    {
        // Reset leaves the local cache unchanged and relies on the mediator's later skillInfo
        // request to reload it.
        NetHelper.Instance.Send<SkillResetRes>("skillReset", null, (SkillResetRes res) =>
        {
            AppFacade.Instance.SendNotification(NotiConst.VIEW_SKILL_OPERATE, SkillOperateType.Reset);
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });
    }

    #endregion

    #region 技能 消耗
    /// <summary>
    /// 请求技能消耗
    /// </summary>
    /// <param name="typeId"></param>
    public void SkillUseReq(int typeId)
    {
        var req = new SkillUseReq();
        req.typeId = typeId;
        NetHelper.Instance.Send<SkillUseRes>("skillUse", req, (SkillUseRes res) =>
        {
            // The coin is stored before the notification so that GetCoin returns the new value to
            // anything reacting to it.
            this.m_coin = res.result.coin;

            //赠送折扣
            ChangeSkillUsedNum(typeId);
            AppFacade.Instance.SendNotification(NotiConst.VIEW_SKILL_OPERATE, SkillOperateType.Use);
        });
    }

    #endregion

    #region 获取技能信息
    

    public List<SkillInfo> GetAllInfos()
    {
        return this.m_skillInfos.skills;
    }

    /// <summary>
    /// A linear search that returns the first entry with a matching typeId, or null if there is
    /// none.
    /// </summary>
    public SkillInfo GetInfo(int typeId)
    {
        foreach (var info in this.m_skillInfos.skills)
        {
            if (info.typeId == typeId)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// 下次能够消耗技能的时间
    /// </summary>
    /// <returns></returns>
    public int GetNextResfreshDataline()
    {
        return this.m_skillInfos.nextRefreshDataline;
    }

    /// <summary>
    /// 重置消耗的钻石
    /// </summary>
    /// <returns></returns>
    public long GetCostGem()
    {
        return this.m_skillInfos.costGem;
    }

    /// <summary>
    /// 免费重置
    /// </summary>
    /// <returns></returns>
    public long GetRemainCoin()
    {
        return this.m_skillInfos.remainCoin;
    }

    void ChangeSkillLevel(int typeId)
    {
        SkillInfo info = GetInfo(typeId);
        if (info != null)
        {
            info.level++;
        }
    }

    void ChangeSkillUsedNum(int typeId)
    {
        SkillInfo info = GetInfo(typeId);
        if (info != null)
        {
            info.usedNum++;
        }
    }

    public int GetCoin()
    {
        return m_coin;
    }

    /// <summary>
    /// Also returns true when the skill list is empty.
    /// </summary>
    public bool isAllZeroLv()
    {
        foreach (var skill in this.m_skillInfos.skills)
        {
            if (skill.level != 0)
            {
                return false;
            }
        }

        return true;
    }

    #endregion

    /// <summary>
    /// 是否能升级
    /// </summary>
    /// <returns></returns>
    public bool CanUpgrade()
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        UserProxy UserProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        foreach (SkillInfo curInfo in GetAllInfos())
        {
            // GetInfo returns the first entry with this typeId, which is curInfo itself unless
            // typeIds repeat.
            var nextInfo = GetInfo(curInfo.typeId);
            var level = nextInfo.level;

            // The config for the next level is used, and null means the skill is at max level, so
            // it is skipped.
            var skillCfg = servCfgProxy.Cfg.skill.GetSkill(curInfo.typeId, level + 1);
            if (skillCfg != null)
            {
                // Returns true at the first skill whose next level is affordable. For example, a
                // next level costing 100 coin and 1 point is affordable with 150 coin and 1 point.
                if (UserProxy.UserInfo.coin >= skillCfg.coin && UserProxy.UserInfo.skillPoint >= skillCfg.skill_point)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
