/*
 * Holds the player's achievement progress keyed by numeric id. It is filled from the
 * "achievementInfo" response and patched after each "achievementReward" response. Each response
 * callback updates the dictionary first and then sends notifications, so listeners read the new
 * state. The server's "achievement_N" keys are turned into int ids. AchievementRewardableNum
 * combines this state with the server config to count entries that can be claimed.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Progress values, one property per level from 0 to 5.
/// </summary>
public class AchievementInfoLevelVo
{
    public int level_0 { get; set; }
    public int level_1 { get; set; }
    public int level_2 { get; set; }
    public int level_3 { get; set; }
    public int level_4 { get; set; }
    public int level_5 { get; set; }
}

public class AchievemenInfoVo
{
    public AchievementInfoLevelVo value { get; set; }
    public int level { get; set; }
    /// <summary>
    /// Levels 1 to 5 map to their own property. Any other value, such as 0, a negative number or 7,
    /// falls back to level_0.
    /// </summary>
    public int GetLevelValue(int lv)
    {
        if (lv == 5)
        {
            return value.level_5;
        }
        else if (lv == 4)
        {
            return value.level_4;
        }
        else if (lv == 3)
        {
            return value.level_3;
        }
        else if (lv == 2)
        {
            return value.level_2;
        }
        else if (lv == 1)
        {
            return value.level_1;
        }
        return value.level_0;
    }
}

[System.Serializable]
public class AchievementInfoResult
{
    /// <summary>
    /// Keys take the form "achievement_&lt;id&gt;".
    /// </summary>
    public Dictionary<string, AchievemenInfoVo> status { get; set; }
    public AchievemenInfoVo GetAchievementInfoVo(int achievementId)
    {
        // Builds the same key form and returns null when the id is absent.
        var key = string.Format("achievement_{0}", achievementId);
        if (status.ContainsKey(key))
        {
            return status[key];
        }
        return null;
    }
}

[System.Serializable]
public class AchievementInfoRes
{
    public AchievementInfoResult result { get; set; }
}

[System.Serializable]
public class AchievementRewardReq
{
    public int id { get; set; }
}

[System.Serializable]
public class AchievementRewardResult
{
    public AchievementRewardResult() { reward = new List<RewardVo>(); }
    public List<RewardVo> reward { get; set; }
    public int level { get; set; }
}

[System.Serializable]
public class AchievementRewardRes
{
    /// <summary>
    /// Starts with a result object holding an empty reward list.
    /// </summary>
    public AchievementRewardRes() { result = new AchievementRewardResult(); }
    public AchievementRewardResult result { get; set; }
}

/// <summary>
/// 成就代理，协议 Req Res 注意接收的返回
/// </summary>
public class AchievementProxy : Proxy
{
    public static string NAME = "AchievementProxy";

    /// <summary>
    /// GetAchievements returns this same dictionary, so callers see later changes and can also
    /// change it.
    /// </summary>
    private Dictionary<int, AchievemenInfoVo> m_achievement = new Dictionary<int, AchievemenInfoVo>();
    public AchievementProxy() : base(NAME)
    {

    }

    public Dictionary<int, AchievemenInfoVo> GetAchievements()
    {
        return this.m_achievement;
    }

    /// <summary>
    /// Only existing ids are updated. An unknown id returns null, and that null is passed on as the
    /// Value of the rewarded notification.
    /// </summary>
    public AchievemenInfoVo SetAchievementLevel(int achievementId, int level)
    {
        if (m_achievement.ContainsKey(achievementId))
        {
            m_achievement[achievementId].level = level;
            return m_achievement[achievementId];
        }
        return null;
    }

    public void OnRecv(AchievementInfoRes res)
    {
        // Clearing first means any id missing from the new response disappears from the view's
        // data.
        this.m_achievement.Clear();

        var status = res.result.status;
        var match = @"[\d]+";
        foreach (var pair in status)
        {
            // Takes the first run of digits, so "achievement_12" gives 12. Two keys with the same
            // digits make Dictionary.Add throw.
            var m = Regex.Match(pair.Key, match);

            var achievementId = int.Parse(m.Value);

            this.m_achievement.Add(achievementId, pair.Value);
        }
    }

    public void SendAchievementInfo()
    {
        // The request has no body. The callback stores the data before notifying, and it sends
        // "view_task_update_data" as well.
        NetHelper.Instance.Send<AchievementInfoRes>(
            "achievementInfo",
            null,
            (res) =>
            {
                // 异步数据处理
                OnRecv(res);

                // 通知View数据更新
                AppFacade.Instance.SendNotification("view_achievement_update");

                // 国庆任务统一使用一个通知
                AppFacade.Instance.SendNotification("view_task_update_data");
            }
        );

    }


    /// <summary>
    /// On response, ObtainItemView appears only after SendMeImportantInfo calls back. The stored
    /// level becomes the returned level plus one (2 becomes 3), and the rewarded notification then
    /// carries the updated entry. Two more notifications follow.
    /// </summary>
    public void SendAchievementReward(int achievementId)
    {
        var req = new AchievementRewardReq();
        req.id = achievementId;
        NetHelper.Instance.Send<AchievementRewardRes>(
            "achievementReward",
            req,
            (res) =>
            {
                // 更新当前成就的奖励等级
                var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                userProxy.SendMeImportantInfo(() =>
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<ObtainItemView>(res.result.reward);
                });

                var achievementInfo = SetAchievementLevel(achievementId, res.result.level + 1);
                // 通知View数据已更新
                var kv = new KeyValuePair<int, AchievemenInfoVo>(achievementId, achievementInfo);
                AppFacade.Instance.SendNotification("view_achievement_rewarded", kv);

                AppFacade.Instance.SendNotification("VIEW_HALL_TASK_TIPS_NUM");
                AppFacade.Instance.SendNotification("view_task_tips_num");
            }
        );
    }

    /// <summary>
    /// 是否有可领取成就数
    /// </summary>
    public int AchievementRewardableNum()
    {
        // Counts entries below max_level whose progress at the current level reaches that level's
        // threshold. Example: level 1 with progress 40 and threshold 30 counts. Missing config
        // entries are logged and skipped.
        var num = 0;
        var servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var cfg = servProxy.Cfg.Achievement;

        foreach (var pair in this.m_achievement)
        {
            var achievementId = pair.Key;
            var info = pair.Value;

            var achievementCfgVo = cfg.GetAchievement(achievementId);
            if (achievementCfgVo == null)
            {
                Debug.LogFormat("Achievement Error, achievement_id = {0}", achievementId);
                continue;
            }
            if (info.level >= achievementCfgVo.max_level)
            {
                continue;
            }
            var lv = info.GetLevelValue(info.level);

            var achievementLevelVo = achievementCfgVo.GetLevelInfo(info.level);
            if (achievementLevelVo == null)
            {
                Debug.LogFormat("Achievement Error, achievement_id = {0} achievement_level = {1}", achievementId, info.level);
                continue;
            }

            var destLv = achievementLevelVo.value;
            if (lv >= destLv)
            {
                num++;
            }
        }
        return num;
    }
}
