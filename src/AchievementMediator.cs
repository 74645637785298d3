/*
 * Connects AchievementView to achievement data through notifications. Player progress comes from
 * AchievementProxy, and level thresholds and rewards come from the server config in ServCfgProxy.
 * Both are written into AchievementItemView fields before InitView is called. Init resets the
 * scroll, draws cached data and requests fresh data; update redraws every entry; rewarded redraws
 * one entry after a delay; reward forwards a claim to the proxy. Rows come from
 * CreateAchievementItem, which returns the existing row for a known id, so refreshes update rows
 * instead of adding them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 成就视图中介，监听成就通知并刷新 AchievementView
/// </summary>
public class AchievementMediator : Mediator
{
    /// <summary>
    /// Registration key passed to the base Mediator.
    /// </summary>
    public const string NAME = "AchievementMediator";

    public AchievementMediator(AchievementView view) : base(NAME, view)
    {

    }

    /// <summary>
    /// The constructor only accepts an AchievementView, so this cast matches what was registered.
    /// </summary>
    private AchievementView View
    {
        get { return (AchievementView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// These strings must match exactly the ones sent by AchievementView, AchievementProxy and
    /// AchievementItemView.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("view_achievement_init");
        list.Add("view_achievement_rewarded");
        list.Add("view_achievement_reward");
        list.Add("view_achievement_update");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // While the view is inactive, every notification is dropped. The data still lands in the
        // proxy, and the next init redraws from it.
        if (!this.View.isActive())
        {
            return;
        }
        switch (noti.Name)
        {
            case "view_achievement_init":
                InitView();
                break;
            case "view_achievement_update":
                SetAchievementView(false);
                break;
            case "view_achievement_rewarded":
                UpdateAchievementView((KeyValuePair<int, AchievemenInfoVo>)noti.Body);
                break;
            case "view_achievement_reward":
                RewardAchievement((int)noti.Body);
                break;
        }
    }

    private void InitView()
    {
        // Cached proxy data is drawn first, and it may be empty or stale. The request's response
        // then sends "view_achievement_update", which redraws without resetting the scroll.
        SetAchievementView(true);
        var achievementProxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
        achievementProxy.SendAchievementInfo();
    }

    private void SetAchievementView(bool bResetScrollPosition)
    {
        if (bResetScrollPosition)
        {
            this.View.ResetAchievementItemPostion();
        }

        var achievementProxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
        var servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var cfg = servProxy.Cfg.Achievement;
        var achievements = achievementProxy.GetAchievements();

        // An entry whose id or level is missing from the config is logged and skipped, so it gets
        // no row.
        foreach (var pair in achievements)
        {
            var achievementId = pair.Key;
            var info = pair.Value;

            var achievementCfgVo = cfg.GetAchievement(achievementId);
            if (achievementCfgVo == null)
            {
                Debug.LogFormat("Achievement Error, achievement_id = {0}", achievementId);
                continue;
            }

            // Star and level start out equal, and level only changes in the maxed branch.
            var star = info.level;
            var level = star;
            var achievementLevelVo = achievementCfgVo.GetLevelInfo(level);
            if (achievementLevelVo == null)
            {
                Debug.LogFormat("Achievement Error, achievement_id = {0} achievement_level = {1}", achievementId, info.level);
                continue;
            }

            var itemView = this.View.CreateAchievementItem(achievementId);
            itemView.AchievementId = achievementId;
            itemView.Name = AchievementCfg.GetName(achievementId);
            itemView.RewardList = ObjectUtil.RewardCfgVo2RewardVo(achievementLevelVo.reward);
            itemView.FullStar = false;

            var curValue = info.GetLevelValue(level);
            var destValue = achievementLevelVo.value;
            // A maxed entry shows the last configured level (max_level - 1) at full progress.
            // Example: max_level 5 and level 5 show level 4's threshold, say 100, as 100/100 with
            // FullStar set. GetLevelInfo(star) must still return a value above, and its rewards
            // stay in RewardList.
            if (star >= achievementCfgVo.max_level)
            {
                itemView.FullStar = true;
                level = achievementCfgVo.max_level - 1;
                achievementLevelVo = achievementCfgVo.GetLevelInfo(level);
                destValue = achievementLevelVo.value;
                curValue = destValue;
            }

            // Id 11 takes its text from a per-level key, id*100+level (level 2 gives 1102). Every
            // other id uses its own id. Both are formatted with the threshold of the shown level.
            if (achievementId == 11)
            {
                var contentId = achievementId * 100 + level;
                itemView.Content = MultLanguageUtil.Format(AchievementCfg.GetContent(contentId), new object[] { achievementLevelVo.value });
            }
            else
            {
                itemView.Content = MultLanguageUtil.Format(AchievementCfg.GetContent(achievementId), new object[] { achievementLevelVo.value });
            }

            itemView.Star = star;
            itemView.CurValue = curValue;
            itemView.DestValue = destValue;
            itemView.InitView();
        }
    }

    /// <summary>
    /// Runs the same derivation as SetAchievementView for a single entry, but without the null
    /// checks. It expects the id in the config, a level entry for it, and a non-null info value
    /// from the proxy.
    /// </summary>
    private void UpdateAchievementView(KeyValuePair<int, AchievemenInfoVo> vo)
    {
        var achievementId = vo.Key;
        var info = vo.Value;

        var servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var cfg = servProxy.Cfg.Achievement;
        var achievementCfgVo = cfg.GetAchievement(achievementId);

        var star = info.level;
        var achievementLevelVo = achievementCfgVo.GetLevelInfo(star);

        // For an id already shown, this returns the existing row, so the update happens in place.
        var itemView = this.View.CreateAchievementItem(achievementId);
        itemView.AchievementId = achievementId;
        itemView.Name = AchievementCfg.GetName(achievementId);
        itemView.RewardList = ObjectUtil.RewardCfgVo2RewardVo(achievementLevelVo.reward);
        itemView.FullStar = false;

        var level = star;
        var curValue = info.GetLevelValue(star);
        var destValue = achievementLevelVo.value;
        if (star >= achievementCfgVo.max_level)
        {
            itemView.FullStar = true;
            level = achievementCfgVo.max_level - 1;
            achievementLevelVo = achievementCfgVo.GetLevelInfo(level);
            destValue = achievementLevelVo.value;
            curValue = destValue;
        }

        if (achievementId == 11)
        {
            var contentId = achievementId * 100 + level;
            itemView.Content = MultLanguageUtil.Format(AchievementCfg.GetContent(contentId), new object[] { achievementLevelVo.value });
        }
        else
        {
            itemView.Content = MultLanguageUtil.Format(AchievementCfg.GetContent(achievementId), new object[] { achievementLevelVo.value });
        }

        // 升星特效播放后再刷新视图
        PathUtil.GetParticleItem("Par_AchieveStar");

        // Name, RewardList and FullStar are assigned now but only drawn when InitView runs. The
        // star, progress and redraw wait for the 0.8 second interval to finish.
        var sequence = DOTween.Sequence();
        sequence.PrependInterval(0.8f);
        sequence.OnComplete(() =>
        {
            itemView.Star = star;
            itemView.CurValue = curValue;
            itemView.DestValue = destValue;
            itemView.InitView();
        });
    }

    /// <summary>
    /// The proxy answers with "view_achievement_rewarded", which leads to UpdateAchievementView.
    /// </summary>
    private void RewardAchievement(int achievement)
    {
        var achievementProxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
        achievementProxy.SendAchievementReward(achievement);
    }
}
