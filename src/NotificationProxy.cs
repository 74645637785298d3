/*
 * Proxy that receives server push messages on "notification_s" and turns each one into local
 * actions. The JSON payload is deserialized once and passed in turn to the user, task, guild and
 * friend handlers. Each handler switches on the message name and ignores names it does not list.
 * After the handlers run, the parsed message is broadcast to views as VIEW_HALL_NOTIFICATION,
 * whether or not any handler matched.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationProxy : Proxy
{
    public NotificationProxy() : base(NAME)
    {
        // The handler is registered in the constructor, so messages start arriving as soon as the
        // proxy is created.
        this.RegisterMessage();
    }

    ~NotificationProxy()
    {
        this.RemoveMessage();
    }	

    void OnNotification(NetMsg msg)
    {
        // The handlers below read msg.data fields that depend on the message name.
        NotificationRes rsp = JsonUtil.DeserializeJsonToObject<NotificationRes>(msg.res.payload);
		
		this.NotiUserInfo(rsp);
		this.NotiTask(rsp);
		this.NotiGuild(rsp);
		this.NotiFriend(rsp);
		
		// Views receive the message only after the proxies have been updated or have sent their
		// requests.
		AppFacade.Instance.SendNotification("VIEW_HALL_NOTIFICATION", rsp);
    }
	
	void NotiTask(NotificationRes msg)
	{
		switch(msg.name)
		{
		   // A completed mission and a new activity both trigger the same task-info request.
		   case "MISSION_COMPLETE":
		   case "ACTIVITY_NEW":
				TaskProxy taskProxy = AppFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
				taskProxy.SendTaskInfo();
				break;
		   case "ACHIEVEMENT_COMPLETE":
                AchievementProxy achievementProxy = AppFacade.Instance.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
				achievementProxy.SendAchievementInfo();
				break;
		}
	}
	
	void NotiUserInfo(NotificationRes msg)
	{
		// The user proxy is retrieved for every message, even those this handler does not match.
		UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
		switch(msg.name)
		{
			case "TITLE_UPDATE":
                userProxy.SendMeImportantInfo();
				break;
			case "MONTH_CARD_ACTIVATED":
                // The new end time is stored directly on the cached user info before the hall is
                // told to refresh.
                userProxy.UserInfo.monthCardEndDateline = msg.data.endDateline;
				AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
				break;
			case "MAIL_NEW":
				MailProxy mailProxy = AppFacade.Instance.RetrieveProxy(MailProxy.NAME) as MailProxy;
				mailProxy.SendGetMailList();
				Debug.Log("你有新的邮件~~~~");
				break;
			case "EVENT_COMPLETE"://活动消息
                int eventId = msg.data.eventId;
				break;
			case "LEVEL_UPGRADE":
				int newLevel = msg.data.level;
				// The level-up popup is queued with the new level rather than shown at once.
				PopWindowMgr.Instance.OnPustViewQueue<LevelUpView>(newLevel);
				break;
			case "ROLE_UPDATE"://变身消息
				var taskProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
				// Unlike the other cases, this one guards against a missing proxy or user info
				// before writing the role.
				if(taskProxy != null && taskProxy.UserInfo != null)
				{
					taskProxy.UserInfo.role = msg.data.role;
					AppFacade.Instance.SendNotification("VIEW_ROLE_UPDATE");
					AppFacade.Instance.SendNotification("VIEW_GET_ROLE_DATA");
				}
				break;
		}		
	}
	
	void NotiGuild(NotificationRes msg)
	{
		GuildProxy guildProxy = AppFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
		switch(msg.name)
		{
			case "GUILD_MEMBER_REQUEST"://有人请求加入公会
				break;
			case "GUILD_CHANGE_ROLE"://有人改变了身份
                // A role change refreshes both the member list and the user's own guild info.
                guildProxy.SendMembers(null);
				guildProxy.SendUserInfo();
				break;
			case "guild_answer_s"://有人通过了公会的邀请
				guildProxy.SendUserInfo();
				guildProxy.ClearApplyList();
				AppFacade.Instance.SendNotification("view_guild_close_guild_ui");
				break;
			case "GUILD_KICK"://我被踢出了公会
				guildProxy.ClearInfo();
				guildProxy.ClearApplyList();
				AppFacade.Instance.SendNotification("view_guild_close_guild_ui");	
				AppFacade.Instance.SendNotification("view_guild_leave");
				break;
			case "GUILD_DISMISS"://公会已解散
				// Dismissal clears the guild info but not the apply list, unlike a kick.
				guildProxy.ClearInfo();
				AppFacade.Instance.SendNotification("view_guild_close_guild_ui");	
				AppFacade.Instance.SendNotification("view_guild_leave");
				break;
		}
	}
	
	void NotiFriend(NotificationRes msg)
	{
		FriendProxy proxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
		switch(msg.name)
		{
			case "FRIEND_REQUEST"://有人发送了好友请求
				// A friend request refreshes the friend info from the server instead of adding
				// anyone locally.
				proxy.SendInfo(null);
				break;
			case "FRIEND_NEW"://有人成为了你的好友
				break;
		}
	}
	
	/// <summary>
	/// This method builds a friend entry from push data, filling absent stats with zero or empty
	/// values and stamping it online at server time.
	/// </summary>
	void AddNewFriend(NotificationData data)
	{
		FriendProxy proxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
		SocialMediator mediator = AppFacade.Instance.RetrieveMediator("SocialMediator") as SocialMediator;
		BriefUserInfoVo vo = new BriefUserInfoVo();
		vo.coin = 0;
		vo.country = string.Empty;
		vo.exp = 0;
		vo.gameStat = new GameStatVo();
		vo.giftPoint = 0;
		vo.guildName = string.Empty;
		vo.isOnline = true;
		vo.lastDateline = TJTimeMgr.Instance.GetServerTime();
		vo.level = data.level;
		vo.name = data.name;
		vo.role = data.role;
		vo.title = data.title;
		vo.treasure = new List<UserTreasure>();
		vo.trophy = 0;
		vo.uid = data.uid;
		// Any positive vip level maps to true; for example, vip 3 gives true and vip 0 gives
		// false.
		vo.vip = data.vip > 0;
		proxy.AddFriend(vo);
		mediator.UpdateFriend();
	}

    void RegisterMessage()
    {
        NetHelper.Instance.Register("notification_s", this.OnNotification);
    }

    void RemoveMessage()
    {}

    public static string NAME = "NotificationProxy";
}
