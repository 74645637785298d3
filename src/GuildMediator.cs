/*
 * Mediator that routes guild notifications into GuildView and opens or closes related windows.
 * HandleNotification drops every notification while the view is inactive, so anything sent before
 * it opens is lost and InitView must arrive after activation. InitView chooses between the
 * join-list panel for a player without a guild and the guild info panel. The info panel also
 * triggers member, application and mission requests, whose replies come back as callbacks or later
 * notifications. The task red dot is recomputed from GuildTaskProxy both at init and on each
 * task-tips notification.
 */
using System.Collections.Generic;
using Hall;

/// <summary>
/// 公会界面的中介者
/// </summary>
public class GuildMediator : Mediator, IMediator
{
    public new const string NAME = "GuildMediator";
    //
    // cache viewComponent
    private GuildView View { get { return (GuildView)ViewComponent; } }

    public GuildMediator(GuildView view) : base(NAME, view)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        // Each name here must match a case in HandleNotification; the hall update entry is a
        // literal string, so it has to equal its case label exactly.
        IList<string> list = new List<string>();
        list.Add(NotiConst.VIEW_GUILD_INIT_VIEW);
        list.Add(NotiConst.VIEW_GUILD_LIST);
        list.Add(NotiConst.VIEW_GUILD_NOTICE_UPDATE);
        list.Add(NotiConst.VIEW_GUILD_CLOSE_GUILD_UI);
        list.Add(NotiConst.VIEW_GUILD_MEMBER_SET_DATE);
        list.Add(NotiConst.VIEW_GUILD_BUILD_INVEST);
        list.Add(NotiConst.VIEW_GUILD_UPDATE_INFO);
        list.Add(NotiConst.VIEW_GUILD_BUILD_LEVEL_UP);
        list.Add("ui_VIEW_HALL_UPDATE_INFO");
        list.Add(NotiConst.VIEW_GUILD_TASK_TIPS_NUM);
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Checked before the switch, so no case runs while the view is hidden.
        if (View.isActive() == false)
            return;
        switch (noti.Name)
        {
            case NotiConst.VIEW_GUILD_INIT_VIEW:
                InitView();
                break;
            case NotiConst.VIEW_GUILD_LIST:
                ShowGuildList(noti.Body as List<GuildInfoProfile>);
                break;
            case NotiConst.VIEW_GUILD_NOTICE_UPDATE:
                View.SetGuildNotice(noti.Body as LanguageVo);
                break;
            case NotiConst.VIEW_GUILD_CLOSE_GUILD_UI:
                CloseView();
                break;
            case NotiConst.VIEW_GUILD_MEMBER_SET_DATE:
                // Closes the member settings window and reopens the member list.
                SingletonMonoBehaviour<UIMgr>.Instance.Close<GuildMemberSetView>();
                SingletonMonoBehaviour<UIMgr>.Instance.Show<GuildMemberView>();
                break;
            case NotiConst.VIEW_GUILD_BUILD_INVEST:
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<GuildBuildInfoView>((BuildInfo)noti.Body);
                    break;
                }
            case NotiConst.VIEW_GUILD_UPDATE_INFO:
                View.ShowGuildInfoPan();
                break;
            case NotiConst.VIEW_GUILD_BUILD_LEVEL_UP:
                View.ShowBuildUpgradeEff((int)noti.Body);
                break;
            case "ui_VIEW_HALL_UPDATE_INFO":
                ChatProxy chatOpt = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
                // The chat red dot is shown while the guild message cache is not marked read.
                this.View.SetGuildChatTipsActive(!chatOpt.GuilidMsgCache.isRead);
                break;
            case NotiConst.VIEW_GUILD_TASK_TIPS_NUM:
                DealWithTaskTips();
                break;
        }
    }

    private void InitView()
    {
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildTaskProxy taskOpt = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;

        // A Gid of 0 means the player belongs to no guild.
        if (guildOpt.Gid == 0)
        {
            this.View.ShowGuildJoinListPan();
        }
        else
        {
            ChatProxy chatOpt = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
            this.View.ShowGuildInfoPan();
            this.View.SetGuildChatTipsActive(!chatOpt.GuilidMsgCache.isRead);
            
            this.View.ActiveUpdate();

            // ShowMember waits for the member reply rather than drawing whatever data is already
            // held.
            guildOpt.SendMembers(() =>
            {
                this.View.ShowMember();
            });
            // The application list is requested only for roles that GuildUtil allows to approve
            // joins.
            if (GuildUtil.CanApproveJoin(guildOpt.UserInfoResult.role))
            {
                guildOpt.SendListRequests();
            }
            taskOpt.GuildMissionPublicInfoReq(guildOpt.Gid);
            taskOpt.GuildMissionPersonInfoReq(guildOpt.Gid, null);
            // Computed now from what the task proxy already holds; the mission requests above can
            // change it later through VIEW_GUILD_TASK_TIPS_NUM.
            DealWithTaskTips();
        }
    }

    private void ShowGuildList(List<GuildInfoProfile> list)
    {
        GuildProxy guildOpt = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        // The same list notification feeds two panels: the join list when the player has no guild,
        // otherwise the guild list panel.
        if (guildOpt.Gid == 0)
        {
            this.View.UpdateGuildJoinList(list);
        }
        else
        {
            this.View.ShowGuildListPan(list);
        }
    }

    private void CloseView()
    {
        this.View.Hide();
        ChatProxy chatOpt = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
        // Clears the guild chat cache held by ChatProxy whenever the guild view closes.
        chatOpt.ClearGuildCache();
    }

    private void DealWithTaskTips()
    {
        //tips 红点
        GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
        GuildTaskProxy taskProxy = AppFacade.Instance.RetrieveProxy(GuildTaskProxy.NAME) as GuildTaskProxy;
        // Openable boxes plus personal rewards; for example 0 boxes and 2 rewards give 2, which
        // turns the dot on, and only a total of 0 turns it off.
        int count = taskProxy.BoxOpenableNum();
        count += taskProxy.GetPersonalRewardNum();
        this.View.SetTaskTipsActive(count > 0);
    }
}
