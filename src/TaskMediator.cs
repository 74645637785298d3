/*
 * Drives the task window's two tabs, daily tasks and achievements, from PureMVC notifications.
 * HandleNotification ignores everything while the view is inactive, then routes init, update and
 * tab notifications into rebuilds that read the task, achievement, user and server config proxies.
 * Daily task rows are components added to objects the view creates; the mediator copies data into
 * their fields and then calls InitView to bind labels and the button. Activity boxes are plain
 * wrappers, fetched from the view by index, whose state comes from claimed status and current
 * activity. Claim and refresh notifications only forward to proxy send methods.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Row component for a daily task that is not locked; the mediator fills every public field first,
/// and InitView reads them to set the icon, name, progress, activity and button.
/// </summary>
public class DailyTaskItemView : MonoBehaviour
{
    // task id
    public int TaskId;
    public string Icon = string.Empty;
    public LanguageVo Name = new LanguageVo();
    public int Activity;
    public bool VipOnly;
    public int curValue;
    public int destValue;
    public List<RewardVo> RewardList;
    /// <summary>
    /// enRewarded swaps the go button for the claimed marker; any other status keeps the button
    /// live.
    /// </summary>
    public enTaskStatus TastStatus = enTaskStatus.enUnfinished;

    public void InitView()
    {
        var icon = GoHelper.Get<Image>(transform, "img_icon");
        icon.sprite = AtlasUtil.GetTaskIcon(Icon);

        var action = GoHelper.Get<TextMeshProUGUI>(transform, "txt_explan");
        UIHelper.SetText(action, Name);

        var progress = GoHelper.Get<TextMeshProUGUI>(transform, "txt_num");
        // Progress shows as current over target, e.g. curValue 3 and destValue 5 give "3/5".
        UIHelper.SetText(progress, string.Format("{0}/{1}", curValue, destValue));

        var txt_active = GoHelper.Get<TextMeshProUGUI>(transform, "txt_active");
        UIHelper.SetText(txt_active, string.Format("{0}", Activity));

        var already_get = GoHelper.Get<Transform>(transform, "img_already");
        var btnGo = GoHelper.Get<Button>(transform, "btn_go");
        if (TastStatus == enTaskStatus.enRewarded)
        {
            already_get.gameObject.SetActive(true);
            btnGo.gameObject.SetActive(false);
        }
        else
        {
            already_get.gameObject.SetActive(false);
            btnGo.gameObject.SetActive(true);
            // Clearing first keeps a repeated InitView on the same row from stacking click
            // handlers.
            btnGo.onClick.RemoveAllListeners();
            btnGo.onClick.AddListener(() => {
                Debug.LogFormat("On Click {0}", Name);
                // The handler reads the fields when clicked; it checks lock status first, then
                // routes by task id: 1 to monthly sign-in, 8, 11 and 13 to the boon view, 9 to the
                // bag, 10 and 12 to the store purchase tab, and any other id to quick play.
                if (TastStatus == enTaskStatus.enLock)
                {
                    UIMgr.Instance.Show<VipView>();
                }
                else if (TaskId == 1) // 首次打开游戏
                {
                    UIMgr.Instance.Show<MonthSignInView>();
                } 
                else if (TaskId == 8 || TaskId == 11 || TaskId == 13) // 任意比赛参加比赛 获得升级奖励 获得破产奖励
                {
                    // 直接打开奖励界面
                    UIMgr.Instance.Show<BoonView>();
                }
                else if (TaskId == 9) // 拥有VIP道具
                {
                    UIMgr.Instance.Show<BagView>();
                }
                else if (TaskId == 10 || TaskId == 12) // 购买金币 / 钻石
                {
                    UIMgr.Instance.Show<StoreView>(enStoreTab.Purchase, false);
                }
                else
                {
                    AppFacade.Instance.SendNotification("VIEW_HALL_QUICK_PLAY");
                }
                // The task window closes after every route, so the target view is shown on its
                // own.
                UIMgr.Instance.Close<TaskView>();
            });
        }
    }

    
}

/// <summary>
/// Row component for a locked daily task; it shows the same fields, but its button always opens the
/// VIP view whatever the task id.
/// </summary>
public class DailyTaskLockItemView : MonoBehaviour
{
    public string Icon = string.Empty;
    public LanguageVo Name;
    public int TaskId;
    public int Activity;
    public bool VipOnly;
    public int curValue;
    public int destValue;
    public List<RewardVo> RewardList;
    public enTaskStatus TastStatus = enTaskStatus.enUnfinished;

    public void InitView()
    {
        var icon = GoHelper.Get<Image>(transform, "img_icon");
        icon.sprite = AtlasUtil.GetTaskIcon(Icon);

        var action = GoHelper.Get<TextMeshProUGUI>(transform, "txt_explan");
        UIHelper.SetText(action, Name);

        var progress = GoHelper.Get<TextMeshProUGUI>(transform, "txt_num");
        UIHelper.SetText(progress, string.Format("{0}/{1}", curValue, destValue));

        var txt_active = GoHelper.Get<TextMeshProUGUI>(transform, "txt_active");
        UIHelper.SetText(txt_active, string.Format("{0}", Activity));

        var btnGo = GoHelper.Get<Button>(transform, "btn_go");
        btnGo.onClick.AddListener(()=> {
            Debug.Log("Go To Vip View");
            UIMgr.Instance.Show<VipView>();
        });
    }


}

/// <summary>
/// Plain wrapper around one activity box transform; transform must be assigned and Initwidget
/// called before InitView, because InitView uses m_btn with no null check.
/// </summary>
public class TaskActivityBoxItemView
{
    public Transform transform; // 缓存部分数据
    /// <summary>
    /// Animator state names: On plays for claimable boxes, Off for claimed and unreached ones.
    /// </summary>
    private const string Anim_Const_On = "Anim_Task_getbox";
    private const string Anim_Const_Off = "Anim_Task_getbox_normal";
    private Animator m_anim = null;
    private Image m_icon = null;
    private Transform m_already = null;
    private Button m_btn = null;

    public void Initwidget()
    {
        m_btn = transform.GetComponent<Button>();
        m_anim = transform.GetComponent<Animator>();
        m_icon = GoHelper.Get<Image>(transform, "img_reward");
        m_already = GoHelper.Get<Transform>(transform, "img_already");
    }
    public void InitView(int activity, enActivityBoxType type, Sprite iconSprite, List<RewardCfgVo> reward)
    {
        if (m_icon != null)
        {
            m_icon.sprite = iconSprite;
        }

        // Each of the three states sets animation, claimed marker and button;
        // enActivityBoxType.None falls through and leaves the box as it was.
        if (type == enActivityBoxType.Geted)
        {
            Play(Anim_Const_Off);
            SetAlready(true);
            m_btn.interactable = true;
            m_btn.onClick.RemoveAllListeners();
            m_btn.onClick.AddListener(
                () => { UIMgr.Instance.Show<RewardPreviewView>(reward, false); }
            );
        }
        else if (type == enActivityBoxType.Done)
        {
            // A claimable box sends view_task_open_activity_reward with its threshold, which the
            // mediator turns into a claim request through the task proxy.
            Play(Anim_Const_On);
            SetAlready(false);
            m_btn.interactable = true;
            m_btn.onClick.RemoveAllListeners();
            m_btn.onClick.AddListener(
                () => { AppFacade.Instance.SendNotification("view_task_open_activity_reward", activity); }
            );
        }
        else if (type == enActivityBoxType.Undone)
        {
            m_btn.interactable = false;
            // An unreached box looks like a claimed one without the marker, and clicking it only
            // previews the rewards.
            Play(Anim_Const_Off);
            SetAlready(false);
            m_btn.interactable = true;
            m_btn.onClick.RemoveAllListeners();
            m_btn.onClick.AddListener(
                () => { UIMgr.Instance.Show<RewardPreviewView>(reward, false); }
            );
        }
    }

    private void Play(string anim)
    {
        if (m_anim != null)
        {
            m_anim.Play(anim);
        }
    }

    private void SetAlready(bool val)
    {
        // The Unity object truth test also skips a child that has been destroyed.
        if (m_already)
        {
            m_already.gameObject.SetActive(val);
        }
    }
}

/// <summary>
/// Registered under NAME; View casts the component passed to the constructor back to TaskView.
/// </summary>
public class TaskMediator : Mediator, IMediator
{
    public const String NAME = "TaskMediator";
    private static Dictionary<string, int> AchievementLevel = new Dictionary<string, int>();
    private TaskView View { get { return (TaskView)ViewComponent; } }
        

    public TaskMediator(TaskView mainView) : base(NAME, mainView) { }

    public override void OnRegister()
	{
        base.OnRegister();
    }

	public override IList<string> ListNotificationInterests()
	{
		base.ListNotificationInterests();
		// Only names in this list reach HandleNotification; a name missing here is never delivered
		// even if a case exists for it.
		IList<string> notifications = new List<string>
        {
            "view_task_init_data",
            "view_task_update_data",
            "view_task_tab_daily_task",
            "view_task_tab_achievement",
            "view_task_reward_daily_task",
            "view_task_open_activity_reward",
            "view_task_preview_box_reward",
            "view_achievement_reward",
            "view_task_send_info_update",
            "view_task_show_task_effect",
            "view_task_tips_num",
            "view_achievement_rewarded",
        };
        return notifications;  
    }
    
    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the window is hidden are dropped, not queued; the window
        // catches up through view_task_init_data when shown.
        if(!View.isActive())
            return;
        base.HandleNotification(noti);

        switch (noti.Name)
        {
            case "view_task_init_data":
                InitData();
                break;
            case "view_task_update_data":
                SetData();
                break;
            case "view_task_tab_daily_task":
                SetDailyTaskView(true);
                break;
            case "view_task_tab_achievement":
                SetAchievementView(true);
                break;
            case "view_achievement_rewarded":
                SetAchievementView(false);
                break;
            case "view_task_reward_daily_task":
                break;
            case "view_task_preview_box_reward":
                {
                    // The body must be a boxed KeyValuePair of activity threshold and claimed
                    // flag, or the cast throws InvalidCastException.
                    var box_state = (KeyValuePair<int, bool>)noti.Body;

                    OpenBoxPreview(box_state);
                    break;
                }
            case "view_task_open_activity_reward":
                {
                    // Here, and for the achievement case, the body must be a boxed int.
                    var activity = (int)noti.Body;
                    RewardActivityBox(activity);
                    break;
                }
            case "view_achievement_reward":
                { 
                    var achievement = (int)noti.Body;
                    RewardAchievement(achievement);
                    break;
                }
            case "view_task_send_info_update":
                {
                    SendInfoUpdate();
                    break;
                }
            case "view_task_show_task_effect":
                {
                    break;
                }
            case "view_task_tips_num":
                {
                    View.DealWithTips();
                    break;
                }
        }
    }
    
    /// <summary>
    /// Full rebuild when the window opens: it sends VIEW_INIT_COIN_GEN, rebuilds whichever tab is
    /// current, then shows or hides the first-open-of-day marker.
    /// </summary>
    private void InitData()
    {
        AppFacade.Instance.SendNotification("VIEW_INIT_COIN_GEN");
        if (View.Tab == enTaskTab.enDailyTask)
        {
            SetDailyTaskView(true);
        }
        else if(View.Tab == enTaskTab.enAchievement)
        {
            SetAchievementView(true);
        }
        // IsFirstOpenOfDay also stores the current time, so the marker shows only on the first
        // open of each local day.
        View.SetFirstShowActive(IsFirstOpenOfDay());
    }

    /// <summary>
    /// Refresh after data changes: it rebuilds the current tab, then recomputes the tips through
    /// the view.
    /// </summary>
    private void SetData()
    {
        if (View.Tab == enTaskTab.enDailyTask)
        {
            SetDailyTaskView(false);
        }
        else if (View.Tab == enTaskTab.enAchievement)
        {
            SetAchievementView(false);
        }
        View.DealWithTips();
    }

    /// <summary>
    /// A stored time of 0 counts as never opened. Otherwise the stored UTC time is turned into
    /// local time and compared with today's local date. Example: stored 23:00 yesterday, now 09:00,
    /// so the days differ; the method stores the server time and returns true. A second open at
    /// 10:00 returns false.
    /// </summary>
    private bool IsFirstOpenOfDay()
    {
        int time = SettingUtil.GetLastOpenTaskTime();
        if (time != 0)
        {
            DateTime dt = TimeHelper.GetLocalDateTimeFromUtc(time);

            // 获取当前年月日进行对比
            DateTime cur_dt = DateTime.Now;
            if (dt.Year == cur_dt.Year && dt.Month == cur_dt.Month && dt.DayOfYear == cur_dt.DayOfYear)
            {
                return false;
            }
        }
        SettingUtil.SetLastOpenTaskTime(TJTimeMgr.Instance.GetServerTime());
        return true;
    }

    private void SetDailyTaskView(bool resetSrollPosition)
    {
        // Setting the tab first makes later view_task_update_data refreshes rebuild this tab.
        View.Tab = enTaskTab.enDailyTask;
        CreateTaskItemList();
        UpdateTaskBox();
    }

    private void CreateTaskItemList()
    {
        // Every rebuild clears the old rows and makes all rows again from current proxy data.
        View.ClearTaskItem();
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        MissionServCfg config = cfgProxy.Cfg.Mission;
        bool vip = userProxy.UserInfo.vip;
        var taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
        var taskList = taskProxy.GetTaskList();
        // Tasks sort by enTaskStatus numeric value, ascending, and ties sort by id. Example: two
        // tasks of equal status with ids 3 and 7 give 3 - 7 = -4, so task 3 comes first.
        taskList.Sort((TaskVo a, TaskVo b) => {
            enTaskStatus status_x = taskProxy.GetTaskStatus(a);
            enTaskStatus status_y = taskProxy.GetTaskStatus(b);
            if (status_x == status_y)
            {
                return a.id - b.id;
            }
            return (int)status_x - (int)status_y;
        });
        foreach (var vo in taskList)
        {
            enTaskStatus status = taskProxy.GetTaskStatus(vo);
            var TaskConfig = config.GetMission(vo.id);
            // A task with no server config is logged and gets no row.
            if (TaskConfig == null)
            {
                Debug.LogFormat("Task Error, Invalid task_id = {0}", vo.id);
                continue;
            }

            // Locked tasks use the lock row; the others pick the VIP or normal template from
            // vip_only.
            if (status == enTaskStatus.enLock)
            {
                var item = View.CreateTaskLockItem();
                var itemView = GoHelper.Add<DailyTaskLockItemView>(item);

                // data buffer
                itemView.TaskId = vo.id;
                itemView.Icon = TaskCfg.GetTaskIcon(vo.id);
                itemView.Activity = TaskConfig.activity;
                itemView.VipOnly = TaskConfig.vip_only;
                itemView.curValue = vo.value;
                itemView.destValue = TaskConfig.value;
                // Reward config entries are converted per row, so each row holds its own reward
                // list.
                itemView.RewardList = ObjectUtil.RewardCfgVo2RewardVo(TaskConfig.reward);
                itemView.TastStatus = status;
                itemView.Name = TaskCfg.GetTaskName(vo.id);
                itemView.InitView();
            }
            else
            {
                var item = TaskConfig.vip_only ? View.CreateTaskVipItem() : View.CreateTaskItem();
                var itemView = GoHelper.Add<DailyTaskItemView>(item);

                // data buffer
                itemView.TaskId = vo.id;
                itemView.Icon = TaskCfg.GetTaskIcon(vo.id);
                itemView.Activity = TaskConfig.activity;
                itemView.VipOnly = TaskConfig.vip_only;
                itemView.curValue = vo.value;
                itemView.destValue = TaskConfig.value;
                itemView.RewardList = ObjectUtil.RewardCfgVo2RewardVo(TaskConfig.reward);
                itemView.TastStatus = status;
                itemView.Name = TaskCfg.GetTaskName(vo.id);
                itemView.InitView();
            }
        }
    }

    /// <summary>
    /// Sets the activity bar against a fixed maximum of 100, then sets up one box slot per
    /// configured box.
    /// </summary>
    private void UpdateTaskBox()
    {
        var cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        MissionServCfg config = cfgProxy.Cfg.Mission;

        var taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
        int activityValue = taskProxy.GetActivityValue();
        int activityMax = 100;
        View.SetActivityProgress(activityValue, activityMax);
        
        // Sort Activity Box List
        var box_sort_list = new List<MissionActivityCfgVo>();
        foreach (var box in config.activity_list)
        {
            box_sort_list.Add(box.Value);
        }
        // Boxes sort by ascending threshold, so slot 0 gets the lowest threshold.
        box_sort_list.Sort((MissionActivityCfgVo a, MissionActivityCfgVo b) =>
        {
            if (a.activity < b.activity)
                return -1;
            return 1;
        });

        for (int index =0; index < box_sort_list.Count; index++)
        {
            var box = box_sort_list[index];
            // A box with no reward is logged but still shown, and its preview gets a null list.
            if (box.reward == null)
            {
                Debug.LogErrorFormat("Lost activity reward, activity = {0}", box.activity);
            }
            enActivityBoxType boxType = enActivityBoxType.None;
            // Claimed status wins over reached. Example: with activity 60 and thresholds 30
            // (claimed), 50 and 80, the boxes come out as Geted, Done and Undone.
            bool rewarded = taskProxy.IsBoxRewarded(box.activity);
            if (rewarded)
            {
                boxType = enActivityBoxType.Geted;
            } else if (activityValue >= box.activity)
            {
                boxType = enActivityBoxType.Done;
            }
            else
            {
                boxType = enActivityBoxType.Undone;
            }
            // The view must provide one slot for each configured box, in this sorted order.
            var boxItem = View.GetActivityBoxItem(index);
            string iconName = TaskCfg.GetTaskActivityBoxIcon(box.activity);
            Sprite sprite = AtlasUtil.GetTaskIcon(iconName);
            boxItem.InitView(box.activity, boxType, sprite, box.reward);
        }
    }

    /// <summary>
    /// Takes the achievement ids from the proxy's map, sorts them with GetAchievementSortValue and
    /// hands the ordered ids to the view to build the panel.
    /// </summary>
    private void SetAchievementView(bool bResetScrollPosition)
    {
        View.Tab = enTaskTab.enAchievement;
        var achievementProxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
        var cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var configMgr = cfgProxy.Cfg.Achievement;
        var achievementMap = achievementProxy.GetAchievements();

        List<int> achievementList = new List<int>(achievementMap.Keys);

        achievementList.Sort((lhm, rhm) => {
            int lhm_value = GetAchievementSortValue(lhm, achievementMap, configMgr);
            int rhm_value = GetAchievementSortValue(rhm, achievementMap, configMgr);
            return lhm_value - rhm_value;
        });

        View.InitAchievementPan(achievementList);
    }

    /// <summary>
    /// Ranks in bands: reward ready gives id, in progress gives id + 100, max level gives 1000 +
    /// id, and any missing data gives 999999, which sorts last. Example: id 11 gives 11 if its
    /// current level value is reached, 111 if not, and 1011 at max level. The bands stay apart only
    /// while ids are below 100.
    /// </summary>
    private int GetAchievementSortValue(int achievement, Dictionary<int, AchievemenInfoVo> achievementMap, AchievementServCfg configMgr)
    {
        if (achievementMap.ContainsKey(achievement) == false)
        {
            return 999999;
        }

        int achievement_id = achievement;
        var vo = achievementMap[achievement];
        var achievementConfig = configMgr.GetAchievement(achievement_id);
        if (achievementConfig == null)
        {
            Debug.LogFormat("Achievement Error, achievement_id = {0}", achievement_id);
            return 999999;
        }
        int achievement_level = vo.level;
        int CurLevel = achievement_level;
        var infoConfig = achievementConfig.GetLevelInfo(CurLevel);
        if (infoConfig == null)
        {
            Debug.LogFormat("Achievement Error, achievement_id = {0} achievement_level = {1}", achievement_id, vo.level);
            return 999999;
        }
        // The max-level check comes after the level lookup, so a maxed achievement still needs
        // level info for its stored level or it sorts as an error.
        if (achievement_level >= achievementConfig.max_level)
        {
            return 1000 + achievement_id;
        }

        int value_cur = vo.GetLevelValue(CurLevel);
        int value_dest = infoConfig.value;
        if (value_cur >= value_dest)
        {
            return achievement_id;
        }
        return achievement_id + 100;
    }

    /// <summary>
    /// Fills one achievement row from an id and info pair. At max level it shows level max_level -
    /// 1 with progress full and FullStar set. Example: max_level 5 and level 5 give CurLevel 4, and
    /// current and target both equal level 4's value.
    /// </summary>
    private void UpdateAchievementView(KeyValuePair<int, AchievemenInfoVo> vo)
    {
        int achievement_id = vo.Key;
        AchievemenInfoVo info = vo.Value;

        var cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        AchievementServCfg config = cfgProxy.Cfg.Achievement;

        var achievementConfig = config.GetAchievement(achievement_id);

        int achievement_level = info.level;
        // Unlike the sort helper, this path has no null checks, so the achievement and its level
        // info must exist in config.
        var infoConfig = achievementConfig.GetLevelInfo(achievement_level);

        AchievementItemView itemView = View.UpdateAchievementItem(achievement_id);
        
        itemView.AchievementId = achievement_id;
        itemView.Name = AchievementCfg.GetName(achievement_id);

        itemView.FullStar = false;
        int CurLevel = achievement_level;
        int value_cur = info.GetLevelValue(achievement_level);
        int value_dest = infoConfig.value;
        if (achievement_level >= achievementConfig.max_level)
        {
            itemView.FullStar = true;
            CurLevel = achievementConfig.max_level - 1;
            infoConfig = achievementConfig.GetLevelInfo(CurLevel);
            value_dest = infoConfig.value;
            value_cur = value_dest;
        }
        itemView.RewardList = ObjectUtil.RewardCfgVo2RewardVo(infoConfig.reward);

        if (achievement_id == AchievementConst.NewPlayerID)
        {
            // The new player achievement has text for each level, keyed id * 100 + level; e.g.
            // level 2 gives 11 * 100 + 2 = 1102. Other achievements use one text keyed by id.
            int content_id = achievement_id * 100 + CurLevel;
            itemView.Content = MultLanguageUtil.Format(AchievementCfg.GetContent(content_id), new object[] { infoConfig.value });
        }
        else
        {
            itemView.Content = MultLanguageUtil.Format(AchievementCfg.GetContent(achievement_id), new object[] { infoConfig.value });
        }

        // Star keeps the raw stored level, not CurLevel, so a maxed row shows max_level stars.
        itemView.Star = achievement_level;
        itemView.CurValue = value_cur;
        itemView.DestValue = value_dest;
        itemView.InitView();
    }

    private void OpenBoxPreview(KeyValuePair<int, bool> boxState)
    {
        int activity = boxState.Key;
        bool rewarded = boxState.Value;

        var cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        MissionServCfg config = cfgProxy.Cfg.Mission;
        var box = config.GetActivityBox(activity);
        if (box == null)
        {
            Debug.LogFormat("Box Preview Error, Invalid activiy = {0}", activity);
            return;
        }
    }

    /// <summary>
    /// Reached from a claimable box button; the claim goes to the task proxy as a request.
    /// </summary>
    private void RewardActivityBox(int activity)
    {
        var taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
        taskProxy.SendActivityBoxReward(activity);
    }

    /// <summary>
    /// The achievement id comes from the view_achievement_reward notification body.
    /// </summary>
    private void RewardAchievement(int achievement)
    {
        var achievementProxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
        achievementProxy.SendAchievementReward(achievement);
    }

    /// <summary>
    /// Asks the task proxy to fetch task info again from the server.
    /// </summary>
    private void SendInfoUpdate()
    {
        var taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
        taskProxy.SendTaskInfo();
    }
}
