/*
 * Builds the task screen with a daily-task tab and an achievement tab, and exposes public helpers
 * to fill it. Awake passes the view in the view_task notification so that TaskViewCommand
 * registers a TaskMediator. It then binds the activity boxes, the task item templates, the
 * achievement list and the tab toggles. Tab switches and activation are reported as notifications.
 * The progress bar, task rows, boxes and achievement rows are filled through public methods;
 * achievement rows are filled one at a time by a callback given to ScrollDynamicContent.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TaskView : UIView
{
    /// <summary>
    /// Current tab. It is set to the daily tab during Awake, and the toggle handlers in this class
    /// do not change it.
    /// </summary>
    public enTaskTab Tab;

    private Image m_activityProgress;
    private TextMeshProUGUI m_txtActivityProgress;
    private TaskActivityBoxItemView[] m_activityBox;
    
    private Transform m_taskContent;
    private Transform m_taskNormalTemplate;
    private Transform m_taskVipTemplate;
    private Transform m_taskLockTemplate;

    private ScrollRect m_achievementScroll;
    private Transform m_achievementContent;
    private ScrollDynamicContent m_achievementDynamic;

    private Transform m_firstShow;

    private Image m_taskTip;
    private Image m_achieveTip;

    public TaskView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_Task";
        UIPath = PathUtil.GetUIPath(UIName);
        // The command that creates the mediator is registered in the constructor, so it exists
        // before Awake sends view_task.
        AppFacade.Instance.RegisterCommand("view_task", typeof(TaskViewCommand));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();

        // The mediator is registered here, before the Init calls below bind the widgets.
        AppFacade.Instance.SendNotification("view_task", this);

        InitAwakeTask();
        InitAwakeAchievement();
        InitAwakeToggle();
    }
    
    private void InitAwakeToggle()
    {
        var daily = GoHelper.Get<Toggle>(transform, "tog_daily", false);
        // Each handler acts only when its toggle turns on, so one tab switch produces one click
        // sound and one notification rather than one per toggle.
        daily.onValueChanged.AddListener((bool bOn) => {
            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("view_task_tab_daily_task");
            }
        });

        var achievement = GoHelper.Get<Toggle>(transform, "tog_achievement", false);
        achievement.onValueChanged.AddListener((bool bOn) => {
            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("view_task_tab_achievement");
            }
        });

        // The initial state is set after the listeners are attached, so a change of isOn here can
        // itself fire the daily handler.
        Tab = enTaskTab.enDailyTask;
        daily.isOn = true;
        achievement.isOn = false;

        m_firstShow = GoHelper.Get<Transform>(transform, "node_show", false);
        
        // Each tab's tip image is found under its own toggle.
        m_taskTip = GoHelper.Get<Image>(daily, "img_tips");
        m_achieveTip = GoHelper.Get<Image>(achievement, "img_tips");
    }

    /// <summary>
    /// Shows a tab's tip when its proxy reports at least one claimable item. For example, 0
    /// openable boxes and 2 rewardable achievements show only the achievement tip.
    /// </summary>
    public void DealWithTips()
    {
        var ins = AppFacade.Instance;
        TaskProxy proxy = (TaskProxy) ins.RetrieveProxy(TaskProxy.NAME);
        int nBoxOpenableCount = proxy.BoxOpenableNum();
        
        AchievementProxy achievementProxy = (AchievementProxy) ins.RetrieveProxy(AchievementProxy.NAME);
        int nAchievementRewardableCount = achievementProxy.AchievementRewardableNum();

        // Both tips are gated on m_taskTip, which Unity's bool conversion treats as false when it
        // is missing or destroyed.
        if (m_taskTip)
        {
            m_taskTip.gameObject.SetActive(nBoxOpenableCount > 0 ? true : false);
            m_achieveTip.gameObject.SetActive(nAchievementRewardableCount > 0 ? true : false);
        }

        if (nAchievementRewardableCount > 0)
        {
            // A vertical normalized position of 1 scrolls the achievement list to its top.
            m_achievementScroll.normalizedPosition = new Vector2(0, 1);
        }
    }

    public void SetFirstShowActive(bool val)
    {
        if (m_firstShow != null)
        {
            m_firstShow.gameObject.SetActive(val);
        }

        // Showing the node schedules a 2.4 second DOTween sequence that hides it again. The false
        // call schedules nothing, which ends the recursion.
        if (val)
        {
            var s = DOTween.Sequence();
            s.AppendInterval(2.4f);
            s.OnComplete(() =>
            {
                SetFirstShowActive(false);
            });
        }
    }

    private void InitAwakeTask()
    {
        m_activityProgress = GoHelper.Get<Image>(transform, "img_load", false);
        m_txtActivityProgress = GoHelper.Get<TextMeshProUGUI>(transform, "txt_load_num", false);

        // init box list
        string[] boxs = {
            "img_bg_reward", "img_bg_reward2", "img_bg_reward3", "img_bg_reward4", "img_bg_reward5"
        };
        // The five box nodes are read in order, so index i in GetActivityBoxItem is the i-th name
        // in boxs.
        m_activityBox = new TaskActivityBoxItemView[boxs.Length];
        for (int i = 0; i < boxs.Length; i++)
        {
            Transform item = GoHelper.Get<Transform>(transform, boxs[i], false);
            TaskActivityBoxItemView boxItem = new TaskActivityBoxItemView();
            boxItem.transform = item;
            boxItem.Initwidget();
            m_activityBox[i] = boxItem;
            if (item == null)
            {
                Debug.LogErrorFormat("Invalid box : {0}", boxs[i]);
            }
        }

        // scroll
        m_taskContent = GoHelper.Get<Transform>(transform, "content_task", false);
        m_taskNormalTemplate = GoHelper.Get<Transform>(m_taskContent, "item_task", false);
        m_taskVipTemplate = GoHelper.Get<Transform>(m_taskContent, "item_task_vip", false);
        m_taskLockTemplate = GoHelper.Get<Transform>(m_taskContent, "item_task_vipnull", false);

        // The templates are hidden and moved under the shared template root before the content is
        // cleared. They are then not among the removed children and stay available for
        // Instantiate.
        m_taskNormalTemplate.gameObject.SetActive(false);
        m_taskNormalTemplate.SetParent(varBridge.ViewTemplateRoot);

        m_taskVipTemplate.gameObject.SetActive(false);
        m_taskVipTemplate.SetParent(varBridge.ViewTemplateRoot);

        m_taskLockTemplate.gameObject.SetActive(false);
        m_taskLockTemplate.SetParent(varBridge.ViewTemplateRoot);

        GoHelper.ClearChild(m_taskContent);
    }

    private void InitAwakeAchievement()
    {
        var node_achievement = GoHelper.Get<Transform>(transform, "node_achievement", false);
        m_achievementScroll = GoHelper.Get<ScrollRect>(node_achievement, "sv_achienement", false);
        m_achievementContent = GoHelper.Get<Transform>(m_achievementScroll, "content_achievement");
        // Achievement rows are filled through this ScrollDynamicContent, which InitAchievementPan
        // configures.
        m_achievementDynamic = m_achievementContent.GetComponent<ScrollDynamicContent>();

        // The achievement node starts hidden because the daily tab is selected first.
        node_achievement.gameObject.SetActive(false);
    }

    public override void Active()
    {
        base.Active();

        // Activation asks for task data by notification and requests achievement info. It then
        // updates the tips from the counts the proxies hold at this moment.
        AppFacade.Instance.SendNotification("view_task_init_data");
        
        var ins = AppFacade.Instance;
        AchievementProxy achievementProxy = (AchievementProxy) ins.RetrieveProxy(AchievementProxy.NAME);
        achievementProxy.SendAchievementInfo();

        DealWithTips();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetActivityProgress(int curValue, int maxValue)
    {
        if (m_activityProgress != null)
        {
            // The fill is the ratio of the two values; for example, 30 of 120 gives 0.25 and the
            // label 30/120.
            m_activityProgress.fillAmount = (float)curValue / (float)maxValue;
            UIHelper.SetText(m_txtActivityProgress, string.Format("{0}/{1}", curValue, maxValue));
        }
    }

    public void ClearTaskItem()
    {
        GoHelper.ClearChild(m_taskContent);
    }

    public Transform CreateTaskItem()
    {
        // Clones are activated and parented to the content. SetParent keeps world scale by
        // default, so localScale is reset to one.
        var ins = Transform.Instantiate(m_taskNormalTemplate);
        ins.gameObject.SetActive(true);
        ins.SetParent(m_taskContent);
        ins.localScale = Vector3.one;

        return ins;
    }

    public Transform CreateTaskVipItem()
    {
        // Same steps as CreateTaskItem, using the VIP template.
        var ins = Transform.Instantiate(m_taskVipTemplate);
        ins.gameObject.SetActive(true);
        ins.SetParent(m_taskContent);
        ins.localScale = Vector3.one;
        return ins;
    }

    public Transform CreateTaskLockItem()
    {
        // Same steps as CreateTaskItem, using m_taskLockTemplate.
        var ins = Transform.Instantiate(m_taskLockTemplate);
        ins.gameObject.SetActive(true);
        ins.SetParent(m_taskContent);
        ins.localScale = Vector3.one;
        return ins;
    }

    public TaskActivityBoxItemView GetActivityBoxItem(int nIndex)
    {
        // Valid indexes are 0 to 4, one per box; any other index logs an error and returns null.
        if (nIndex < 0 || nIndex >= m_activityBox.Length)
        {
            Debug.LogErrorFormat("CreateActivityBoxItem Error, index = {0}", nIndex);
            return null;
        }

        return m_activityBox[nIndex];
    }

    public void InitAchievementPan(List<int> achievementList)
    {
        var ins = AppFacade.Instance;

        AchievementProxy achievementProxy = (AchievementProxy) ins.RetrieveProxy(AchievementProxy.NAME);
        ServCfgProxy configProxy = (ServCfgProxy)ins.RetrieveProxy(ServCfgProxy.NAME);

        AchievementServCfg configMgr = configProxy.Cfg.Achievement;

        var achievementMap = achievementProxy.GetAchievements();
        // The callback receives a row index and the row's transform. An AchievementItemView is
        // added and bound the first time a transform is seen, and reused after that.
        m_achievementDynamic.initItemView = ((int nIndex, Transform item) =>
        {
            // Indexes outside achievementList are logged and the row is left as it was.
            if (nIndex < 0 || nIndex >= achievementList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            AchievementItemView achievementItem = item.GetComponent<AchievementItemView>();
            if (achievementItem == null)
            {
                achievementItem = item.gameObject.AddComponent<AchievementItemView>();
                achievementItem.BindWidgets();
            }

            int id = achievementList[nIndex];
            AchievemenInfoVo vo = achievementMap[id];
            AchievementCfgVo cfg = configMgr.GetAchievement(id);
            if (cfg == null)
            {
                Debug.LogFormat("Achievement Error, achievement_id = {0}", id);
                return;
            }

            int curStar = vo.level;
            // The current star level also serves as the index of the next level's config, capped at
            // the last level.
            int index = curStar >= cfg.max_level ? cfg.max_level - 1 : curStar;
            AchievementLevelCfgVo levelCfg = cfg.GetLevelInfo(index);
            if (levelCfg == null)
            {
                Debug.LogFormat("Achievement Error, achievement_id = {0} achievement_level = {1}", id, vo.level);
                return;
            }
            
            achievementItem.AchievementId = id;
            achievementItem.Name = AchievementCfg.GetName(id);
            
            achievementItem.FullStar = false;
            int curValue = vo.GetLevelValue(index);
            int destValue = levelCfg.value;
            // At max level the row shows the last level as complete. With max_level 5 and level 5,
            // index 4 is used, FullStar is set and CurValue equals DestValue. With level 3, index
            // 3 is shown with the progress the record holds for that level.
            if (curStar >= cfg.max_level)
            {
                achievementItem.FullStar = true;
                index = cfg.max_level - 1;
                levelCfg = cfg.GetLevelInfo(index);
                destValue = levelCfg.value;
                curValue = destValue;
            }
            achievementItem.RewardList = ObjectUtil.RewardCfgVo2RewardVo(levelCfg.reward);
            // Achievement 11 looks up its text per level with key id*100+index, so index 2 gives
            // 1102. All other achievements use one text keyed by id, and both forms insert the
            // level's target value.
            if (id == 11)
            {
                int lvKey = id * 100 + index;
                achievementItem.Content = MultLanguageUtil.Format(AchievementCfg.GetContent(lvKey), new object[]{levelCfg.value});
            }
            else
            {
                achievementItem.Content = MultLanguageUtil.Format(AchievementCfg.GetContent(id), new object[]{levelCfg.value});
            }
            achievementItem.Star = curStar;
            achievementItem.CurValue = curValue;
            achievementItem.DestValue = destValue;

            achievementItem.InitView();
        });

        // The callback is assigned before Init so that rows laid out by Init are filled through
        // it; Init takes the number of rows.
        m_achievementDynamic.Init(achievementList.Count);
    }

    public AchievementItemView UpdateAchievementItem(int achievementId)
    {
        if(m_achievementDict.ContainsKey(achievementId))
        {
            AchievementItemView item = m_achievementDict[achievementId];
            Transform gameObject = item.transform;
            return item;
        }
        return null;
    }

    private Dictionary<int, AchievementItemView> m_achievementDict = new Dictionary<int, AchievementItemView>();
}
