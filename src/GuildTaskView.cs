/*
 * Runs a guild task screen with two tabs. The task tab shows an activity progress bar, four reward
 * boxes and a recycled scrolling list of public tasks. The assist tab builds rows from hidden
 * templates and opens a small detail panel that lists the helpers on a task. Awake sends
 * "view_guild_task" with this view so the command registered in the constructor can attach a
 * mediator, and then looks up every widget, so the setters below depend on Awake having run.
 * Active asks GuildTaskProxy for public and personal mission info for the current guild id and
 * then refreshes the tab tip badges.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using DG.Tweening;

public class GuildTaskView : UIView
{
    /// <summary>
    /// Set to enTask during Awake; the toggle handlers below never update it.
    /// </summary>
    public enGuildTaskTab Tab;

    UnityEngine.UI.Toggle m_togTask;
    UnityEngine.UI.Toggle m_togAssist;

    UnityEngine.UI.Image m_activityProgress;
    TMPro.TextMeshProUGUI m_txtActivityProgress;
    /// <summary>
    /// Four box wrappers built in InitAwakeTask, indexed in the order of the names listed there;
    /// GetActivityBoxItem bounds-checks against this array.
    /// </summary>
    GuildTaskActivityBoxItemView[] m_activityBox;
    Transform m_taskContent;
    /// <summary>
    /// Recycling list on content_task; InitTaskPan replaces its initItemView callback each time it
    /// runs.
    /// </summary>
    ScrollDynamicContent m_taskDynamic;

    Transform m_panHelp;
    UnityEngine.UI.Text m_txtPublishName;
    Transform m_playerContent;
    Transform m_playerTemplate;

    Text m_txtMyTask;
    Transform m_assistPan;
    ScrollRect m_assistScroll;
    Transform m_assistContent;
    Transform m_assistTemplate;
    Transform m_assistTitleTemplate;

    Transform m_panNothing;
    Transform m_firstShow;

    UnityEngine.UI.Image m_taskTip;
    UnityEngine.UI.Image m_assistTip;

    public GuildTaskView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_GuildTask";
        UIPath = PathUtil.GetUIPath(UIName);
        // The command must be registered here, before Awake sends "view_guild_task", or no
        // mediator would be created for this view.
        AppFacade.Instance.RegisterCommand("view_guild_task", typeof(GuildTaskViewCommand));
    }

    public void SetFirstShowActive(bool val)
    {
        if (m_firstShow != null)
        {
            m_firstShow.gameObject.SetActive(val);
        }

        // Each true call starts its own 2.4 second sequence that calls back with false, so
        // node_show hides when the earliest pending timer finishes.
        if (val)
        {
            var sq = DOTween.Sequence();
            sq.AppendInterval(2.4f);
            sq.OnComplete(() =>
            {
                this.SetFirstShowActive(false);
            });
        }
    }

    public void SetActivityProgress(int curValue, int maxValue)
    {
        if (m_activityProgress != null)
        {
            // The bar fill is the plain ratio, for example 30 of 120 gives 0.25 and the label
            // "30/120"; both updates are skipped when the image is missing.
            m_activityProgress.fillAmount = ((float)curValue / (float)maxValue);
            UIHelper.SetText(m_txtActivityProgress, string.Format("{0}/{1}", curValue, maxValue));
        }
    }

    public void ClearAssistTaskItem()
    {
        // Removes every title and task row; the templates survive because InitAwakeAssist moved
        // them out of this content.
        GoHelper.ClearChild(m_assistContent);
    }

    public void InitTaskPan(List<GuildTaskVo> taskList)
    {
        GuildTaskProxy proxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        ServCfgProxy scfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        GuildMissionServCfg guildTaskServCfg = scfgProxy.Cfg.guild.guild_mission;

        // The callback captures taskList, so rows rendered later read whatever that list holds at
        // that time. A bad index or a task id with no mission config logs and returns, leaving the
        // recycled row showing its previous data.
        m_taskDynamic.initItemView = (int nIndex, Transform item) =>
        {
            if (nIndex < 0 || nIndex >= taskList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            GuildTaskVo taskVo = taskList[nIndex];
            enGuildTaskStatus taskStatus = proxy.GetTaskStatus(taskVo);
            GuildPublicMissionVo cfgVo = guildTaskServCfg.GetMission(taskVo.id);
            if (cfgVo == null)
            {
                Debug.LogFormat("Task Error, Invalid task_id = {0}", taskVo.id);
                return;
            }

            // Recycled rows keep their component, so BindWidgets runs only the first time a row
            // object is used.
            GuildTaskItemView taskItem = item.GetComponent<GuildTaskItemView>();
            if (taskItem == null)
            {
                taskItem = item.gameObject.AddComponent<GuildTaskItemView>();
                taskItem.BindWidgets();
            }

            taskItem.TaskId = taskVo.id;
            taskItem.Activity = cfgVo.activity;
            taskItem.curValue = taskVo.value;
            taskItem.destValue = cfgVo.value;
            taskItem.TastStatus = taskStatus;
            taskItem.Name = GuildMissionCfg.GetPublicTaskName(taskVo.id);        // 任务名字
            taskItem.InitView();
        };
        // Init is called after the callback is installed, because rows are filled through it.
        m_taskDynamic.Init(taskList.Count);
    }

    public GuildTaskActivityBoxItemView GetActivityBoxItem(int nIndex)
    {
        if (nIndex < 0 || nIndex >= m_activityBox.Length)
        {
            Debug.LogErrorFormat("CreateActivityBoxItem Error, index = {0}", nIndex);
            return null;
        }
        return m_activityBox[nIndex];
    }

    /// <summary>
    /// Clones the hidden task template under the assist content and activates it. The help button
    /// opens the detail panel for the captured id, and the returned component is left for the
    /// caller to fill.
    /// </summary>
    public GuildAssistTaskItemView CreateAchievementItem(int aId)
    {
        Transform theTemplate = null;
        int id = aId;

        theTemplate = GameObject.Instantiate<Transform>(m_assistTemplate);
        theTemplate.SetParent(m_assistContent);
        theTemplate.gameObject.SetActive(true);
        // SetParent keeps the world transform by default, so the scale is reset to one afterwards.
        theTemplate.localScale = Vector3.one;

        Button btnHelp = GoHelper.Get<Button>(theTemplate, "img_helper_info1");

        GuildAssistTaskItemView itemView = theTemplate.gameObject.AddComponent<GuildAssistTaskItemView>();
        btnHelp.onClick.AddListener(() =>
        {
            this.ShowPanHelp(id);
        });
        itemView.BindWidgets();
        return itemView;
    }

    public void AddAssistTitleItem(int completeNum, int total)
    {
        Transform theTemplate = GameObject.Instantiate<Transform>(m_assistTitleTemplate);
        Text txtComplete = GoHelper.Get<Text>(theTemplate, "txt_refresh");

        theTemplate.SetParent(m_assistContent);
        theTemplate.gameObject.SetActive(true);
        theTemplate.localScale = Vector3.one;

        // The row's label is the localized "txt_guild_assist_task" string formatted with
        // completeNum and total.
        LanguageVo langVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_assist_task"), completeNum, total);
        UIHelper.SetText(txtComplete, langVo);
    }

    public void SetMyTaskNum(int completeNum, int total)
    {
        LanguageVo langVo = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_guild_my_task"), completeNum, total);
        UIHelper.SetText(m_txtMyTask, langVo);
    }

    /// <summary>
    /// The empty-state node and the assist list are always shown exclusively: true shows the empty
    /// node and hides the list.
    /// </summary>
    public void SetNothingPanVisible(bool isActive)
    {
        m_panNothing.gameObject.SetActive(isActive);
        m_assistPan.gameObject.SetActive(!isActive);
    }

    /// <summary>
    /// Setting isOn to true fires that toggle's handler, which switches panels and sends the tab
    /// notification; other tab values are ignored.
    /// </summary>
    public void OnToggle(enGuildTaskTab tab)
    {
        if (tab == enGuildTaskTab.enTask)
        {
            m_togTask.isOn = true;
        }
        else if (tab == enGuildTaskTab.enAssistTask)
        {
            m_togAssist.isOn = true;
        }
    }

    /// <summary>
    /// Fills the detail panel from GuildTaskProxy's assist task: the host name, then one cloned
    /// text row per assistant. The old rows are cleared first, and the panel is then moved and
    /// resized.
    /// </summary>
    void ShowPanHelp(int id)
    {
        m_panHelp.gameObject.SetActive(true);
        GuildTaskProxy proxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        MissionData misData = proxy.GetAssistTask(id);

        GoHelper.ClearChild(m_playerContent);

        UIHelper.SetText(m_txtPublishName, misData.host.name);

        foreach (var player in misData.assistants)
        {
            Transform txtPlayer = GameObject.Instantiate<Transform>(m_playerTemplate);
            Text txtName = txtPlayer.GetComponent<Text>();
            UIHelper.SetText(txtName, player.name);
            txtPlayer.gameObject.SetActive(true);
            txtPlayer.SetParent(m_playerContent);
            // The position and scale are reset after SetParent because parenting keeps the world
            // transform.
            txtPlayer.localPosition = Vector3.zero;
            txtPlayer.localScale = Vector3.one;
        }

        this.AdaptPanHelpPos(misData.assistants.Count);
    }

    void AdaptPanHelpPos(int playerNum)
    {
        // Places bg_protection at the pointer, converted to world space through the popup root's
        // UICamera.
        Camera camera = GoHelper.Get<Camera>(UIRoot.Instance.popupRoot, "UICamera");
        Transform bg = GoHelper.Get<Transform>(m_panHelp, "bg_protection");
        RectTransform rRect = bg.GetComponent<RectTransform>();
        Vector3 mousePos = Input.mousePosition;
        Vector3 worldPos = camera.ScreenToWorldPoint(mousePos);
        rRect.position = worldPos;
        // The height grows by 30 per extra player from a base of 190: one player gives 190, four
        // give 280, zero gives 160.
        rRect.sizeDelta = new Vector2(rRect.sizeDelta.x, 190 + (playerNum - 1) * 30);
    }

    #region interface callback
    public override void Awake(GameObject go)
    {
        base.Awake(go);

        // Adds the safe-area adapter, then sends the notification so the mediator is registered,
        // then looks up widgets. The toggles are set up last because turning the task tab on may
        // fire a handler that shows panels the assist setup has just hidden.
        go.AddComponent<ScreenSafeAreaAdapter>();

        AppFacade.Instance.SendNotification("view_guild_task", this);

        this.InitAwakeTask();
        this.InitAwakeAssist();
        this.InitAwakeToggle();
    }

    private void InitAwakeToggle()
    {
        // toggle的初始化, each tab showing its panel and turning the other tab off
        Transform panTask = GoHelper.Get<Transform>(transform, "pan_task");
        Transform panAssist = GoHelper.Get<Transform>(transform, "pan_assist_task");
        m_togTask = GoHelper.Get<Toggle>(transform, "tog_task");
        m_togTask.onValueChanged.AddListener((bool bOn) =>
        {
            if (bOn)
            {
                panTask.gameObject.SetActive(true);
                panAssist.gameObject.SetActive(false);
                // Clearing the other toggle keeps only one tab on; its handler receives false and
                // does nothing.
                m_togAssist.isOn = false;
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("view_guild_task_tab_task");
            }
        });

        m_togAssist = GoHelper.Get<Toggle>(transform, "tog_assist");
        m_togAssist.onValueChanged.AddListener((bool bOn) =>
        {
            if (bOn)
            {
                panAssist.gameObject.SetActive(true);
                panTask.gameObject.SetActive(false);
                m_togTask.isOn = false;
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("view_guild_assist_task_tab_task");
            }
        });
        this.Tab = enGuildTaskTab.enTask;
        // Setting isOn to true fires the handler only if the toggle was off, showing the task
        // panel, playing the click sound and sending "view_guild_task_tab_task".
        m_togTask.isOn = true;

        m_firstShow = GoHelper.Get<Transform>(transform, "node_show");

        // Each badge image is looked up as a child of its own toggle.
        m_taskTip = GoHelper.Get<Image>(m_togTask, "img_tips");
        m_assistTip = GoHelper.Get<Image>(m_togAssist, "img_tips");
    }

    private void InitAwakeTask()
    {
        m_activityProgress = GoHelper.Get<Image>(transform, "img_load");
        m_txtActivityProgress = GoHelper.Get<TextMeshProUGUI>(transform, "txt_load_num");

        // The order of these names fixes the box indices: 0 is img_bg_reward and 3 is
        // img_bg_reward4.
        string[] boxes = { "img_bg_reward", "img_bg_reward2", "img_bg_reward3", "img_bg_reward4" };
        m_activityBox = new GuildTaskActivityBoxItemView[boxes.Length];
        for (int i = 0; i < boxes.Length; i++)
        {
            Transform trfBox = GoHelper.Get<Transform>(transform, boxes[i]);
            // A wrapper is created even when the lookup failed, so the array always holds four
            // entries and a missing box is only logged.
            GuildTaskActivityBoxItemView task = new GuildTaskActivityBoxItemView();
            task.transform = trfBox;
            task.Initwidget();
            m_activityBox[i] = task;

            if (trfBox == null)
            {
                Debug.LogErrorFormat("Invalid box : {0}", boxes[i]);
            }
        }

        // 任务滚动条
        Transform panTask = GoHelper.Get<Transform>(transform, "pan_task");
        m_taskContent = GoHelper.Get<Transform>(panTask, "content_task");
        m_taskDynamic = m_taskContent.GetComponent<ScrollDynamicContent>();

        // 协助详情
        m_panHelp = GoHelper.Get<Transform>(transform, "img_helper_info");
        m_txtPublishName = GoHelper.Get<Text>(m_panHelp, "txt_publish_player");
        m_playerContent = GoHelper.Get<Transform>(m_panHelp, "content_player");
        m_playerTemplate = GoHelper.Get<Transform>(m_playerContent, "txt_player");
        // Moving the player template out of content_player and hiding it keeps it safe from the
        // ClearChild call in ShowPanHelp.
        m_playerTemplate.SetParent(UIRoot.Instance.root);
        m_playerTemplate.gameObject.SetActive(false);
        TButton btnClose = GoHelper.Get<TButton>(m_panHelp, "btn_protection_close");
        btnClose.onClick.AddListener(() =>
        {
            m_panHelp.gameObject.SetActive(false);
        });
        // The panel starts hidden and only ShowPanHelp opens it.
        m_panHelp.gameObject.SetActive(false);
    }

    private void InitAwakeAssist()
    {
        // 协助滚动条
        Transform panAssist = GoHelper.Get<Transform>(transform, "pan_assist_task");

        m_assistPan = GoHelper.Get<Transform>(panAssist, "node_task");
        m_txtMyTask = GoHelper.Get<Text>(transform, "txt_task");
        m_assistScroll = GoHelper.Get<ScrollRect>(panAssist, "sv_task");
        m_assistContent = GoHelper.Get<Transform>(m_assistScroll, "content_task");
        m_assistTemplate = GoHelper.Get<Transform>(m_assistContent, "item_task");
        m_assistTitleTemplate = GoHelper.Get<Transform>(m_assistContent, "item_assist");
        m_panNothing = GoHelper.Get<Transform>(panAssist, "node_nothing");

        m_assistTemplate.gameObject.SetActive(false);
        // The templates are moved to the template root before ClearChild, which then removes only
        // the rows placed in content at design time.
        m_assistTemplate.SetParent(varBridge.ViewTemplateRoot);
        m_assistTitleTemplate.gameObject.SetActive(false);
        m_assistTitleTemplate.SetParent(varBridge.ViewTemplateRoot);
        GoHelper.ClearChild(m_assistContent);

        // All three assist nodes start hidden until SetNothingPanVisible picks the list or the
        // empty state.
        panAssist.gameObject.SetActive(false);
        m_assistPan.gameObject.SetActive(false);
        m_panNothing.gameObject.SetActive(false);
    }

    public void DealWithTips()
    {
        // 第一页是否可领取（宝箱可开或个人奖励可领取）
        GuildTaskProxy taskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        int boxExist = taskProxy.BoxOpenableNum();

        AchievementProxy proxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
        int proxyNum = taskProxy.GetPersonalRewardNum();

        // Unity's bool conversion is false for a missing or destroyed image, and both badges are
        // skipped in that case. The task badge shows when any box can be opened, and the assist
        // badge when a personal reward can be claimed.
        if ((bool)m_taskTip)
        {
            m_taskTip.gameObject.SetActive(boxExist > 0);
            m_assistTip.gameObject.SetActive(proxyNum > 0);
        }

        // 第二页
        if (proxyNum > 0)
        {
            // A normalized position of (0, 1) scrolls the assist list to its top-left.
            m_assistScroll.normalizedPosition = new Vector2(0, 1);
        }
    }

    public override void Active()
    {
        base.Active();

        GuildProxy proxyGuild = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildTaskProxy proxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        proxy.GuildMissionPublicInfoReq(proxyGuild.Gid);
        proxy.GuildMissionPersonInfoReq(proxyGuild.Gid, null);

        // The badges reflect the proxy state at the moment Active runs.
        this.DealWithTips();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
    }
    #endregion
}
