/*
 * Renders one row of the guild personal-mission list and turns its button clicks into requests on
 * the guild task proxy. BindWidgets must run before InitView, because it finds every child widget
 * that InitView writes to and attaches the click handlers. Id and IsMeTask must also be set before
 * InitView. InitView reads the mission by Id, fills the icon, title, progress and reward text,
 * then shows the one control that matches the mission status and whether the row is the player's
 * own task or one they can assist. Each request handler sends the current guild id together with
 * Id.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class GuildAssistTaskItemView : MonoBehaviour
{
    /// <summary>
    /// Picks the controls for the first two statuses: accept and in-progress for the player's own
    /// task, assist and give-up otherwise. Completed and rewarded look the same either way.
    /// </summary>
    public bool IsMeTask;
    /// <summary>
    /// Mission entry id, used both to look up the mission data and as the id sent with every
    /// request.
    /// </summary>
    public int Id;

    private Image m_icon;
    private TextMeshProUGUI m_txtTitle;
    private TextMeshProUGUI m_txtReward;
    private Text m_txtMeProcess;
    private Button m_btnTaskProcess;
    private Text m_txtAssistProcess;
    private Button m_btnAccept;
    private Button m_btnProcess;
    private Button m_btnGiveup;
    private Button m_btnAssist;
    private Button m_btnReward;
    private Image m_imgAlready;

    public void InitView()
    {
        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var configMgr = servCfgProxy.Cfg.guild.guild_mission;

        // Own rows and assist rows both read their data through GetAssistTask, so Id must be an
        // entry the proxy holds. Its missionId then selects the static config.
        MissionData missionData = guildTaskProxy.GetAssistTask(Id);
        // The config supplies the progress targets: value is the denominator of the own-progress
        // text, and assistPlayerNum + 1 is the denominator of the assist text. For example,
        // assistPlayerNum 2 with progress 1 shows "1/3".
        GuildPersonalMissionVo missionConfig = configMgr.GetPersonalMision(missionData.missionId);

        // icon
        m_icon.sprite = AtlasUtil.GetCommonImage(GuildMissionCfg.GetPersonalTaskIcon(missionData.missionId));

        var _title = GuildMissionCfg.GetPersonalTaskName(missionData.missionId);
        UIHelper.SetText(m_txtTitle, _title);

        // 我的进度
        UIHelper.SetText(m_txtMeProcess, string.Format("{0}/{1}", missionData.value, missionConfig.value));
        // 协助进度
        UIHelper.SetText(
           m_txtAssistProcess,
           string.Format("{0}/{1}", missionData.progress, missionConfig.assistPlayerNum + 1)
        );

        // The reward text starts from the localized header and grows once per reward entry: the
        // item name, then an asterisk and the quantity in green. Two entries therefore add two
        // name and quantity pairs, in config order.
        var _txtReward = I18nCfg.GetI18n("txt_guild_task_reward");
        foreach (var rewardCfg in missionConfig.reward)
        {
            ItemGeneralVo itemGeneralVo = ItemUtil.GetItemGeneralVo(rewardCfg);
            _txtReward = MultLanguageUtil.Append(_txtReward, itemGeneralVo.Name);
            _txtReward = MultLanguageUtil.AppendStr(_txtReward, "<color=#18ff00>*" + rewardCfg.quantity + "<size=25> </color> ");
        }
        UIHelper.SetText(m_txtReward, _txtReward);

        // 默认状态
        m_btnAccept.gameObject.SetActive(false);
        // Every status control is hidden first, so at most one stays visible after the status
        // check, even when InitView runs again on the same row.
        m_btnProcess.gameObject.SetActive(false);
        m_btnAssist.gameObject.SetActive(false);
        m_btnGiveup.gameObject.SetActive(false);
        m_btnReward.gameObject.SetActive(false);
        m_imgAlready.gameObject.SetActive(false);

        // Status is expected to be none, accepted, completed or rewarded. Any other string logs an
        // error and leaves every control hidden.
        string status = missionData.status;
        if (IsMeTask)
        {
            // 任务, 可以接取
            if (status == "none")
            {
                m_btnAccept.gameObject.SetActive(true);
            }
            // 任务进行中
            else if (status == "accepted")
            {
                m_btnProcess.gameObject.SetActive(true);
            }

            // 任务完成, 可以领取
            else if (status == "completed")
            {
                m_btnReward.gameObject.SetActive(true);
            }
            // 任务领取完成
            else if (status == "rewarded")
            {
                m_imgAlready.gameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("状态错误");
            }

        }
        else
        {
            // 状态： None
            // UI: 可协助
            if (status == "none")
            {
                m_btnAssist.gameObject.SetActive(true);
            }
            // 状态： InProgress
            // UI: 自己可放弃
            else if (status == "accepted")
            {
                m_btnGiveup.gameObject.SetActive(true);
            }
            // 状态: Completed
            // UI: 自己可领取
            else if (status == "completed")
            {
                m_btnReward.gameObject.SetActive(true);
            }
            // 状态: Rewarded
            // UI: 自己领取结束
            else if (status == "rewarded")
            {
                m_imgAlready.gameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("状态错误");
            }
        }
    }

    /// <summary>
    /// Looks up each widget by child name under this transform. It must run once per row, because
    /// each call adds the click handlers again.
    /// </summary>
    public void BindWidgets()
    {
        m_icon = GoHelper.Get<Image>(transform, "img_guild_icon");

        m_txtTitle = GoHelper.Get<TextMeshProUGUI>(transform, "txt_box_1");
        m_txtReward = GoHelper.Get<TextMeshProUGUI>(transform, "txt_box_2");
        // 我的进度
        m_txtMeProcess = GoHelper.Get<Text>(transform, "txt_number1");

        m_btnTaskProcess = GoHelper.Get<Button>(transform, "img_helper_info1");

        // 协助进度
        m_txtAssistProcess = GoHelper.Get<Text>(transform, "txt_number");

        // 接取任务
        m_btnAccept = GoHelper.Get<Button>(transform, "btn_accept_task");

        // 任务进行中
        m_btnProcess = GoHelper.Get<Button>(transform, "btn_processing_task");

        // 协助任务
        m_btnAssist = GoHelper.Get<Button>(transform, "btn_assist_task");
        // 放弃协助
        m_btnGiveup = GoHelper.Get<Button>(transform, "btn_giveup_task");

        // 领取奖励
        m_btnReward = GoHelper.Get<Button>(transform, "btn_receive_award");

        // 已完成
        m_imgAlready = GoHelper.Get<Image>(transform, "img_already");

        // event
        m_btnAccept.onClick.AddListener(OnClickBtnAccept);
        m_btnProcess.onClick.AddListener(OnClickBtnProcess);
        m_btnAssist.onClick.AddListener(OnClickBtnAssist);
        m_btnGiveup.onClick.AddListener(OnClickBtnGiveup);
        m_btnReward.onClick.AddListener(OnClickBtnReward);
    }

    void OnClickBtnAccept()
    {
        var guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var configMgr = servCfgProxy.Cfg.guild.guild_mission;

        // Blocks the accept request locally once the player's own task count reaches the config
        // limit. For example, with a limit of 3 and a count of 3 it shows the limit tip and sends
        // nothing.
        var taskNum = guildTaskProxy.GetPersonalSelfMeTaskNum();
        if (taskNum >= configMgr.personal.acceptMissionLimit)
        {
            TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_guild_accept_task_limit"));
            return;
        }

        guildTaskProxy.GuildMissionPersonalAccept(guildProxy.Gid, Id);
    }

    void OnClickBtnProcess()
    {
        // Only shows a tip; no request is sent while the task is in progress.
        TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_guild_task_processing"));
    }

    /// <summary>
    /// The assist, give-up and reward handlers fetch both proxies on each click and pass the
    /// guild's Gid together with this row's Id.
    /// </summary>
    void OnClickBtnAssist()
    {
        var guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;

        // 协助任务
        guildTaskProxy.GuildMissionPersonalAssistReq(guildProxy.Gid, Id);
    }

    void OnClickBtnGiveup()
    {
        var guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;

        // 放弃协助
        guildTaskProxy.GuildMissionPersonalGiveUpReq(guildProxy.Gid, Id);
    }

    void OnClickBtnReward()
    {
        var guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        var guildTaskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;

        // 领取奖励
        guildTaskProxy.GuildMissionPersonalRewardReq(guildProxy.Gid, Id);
    }
}
