/*
 * Connects ChatView to the chat notifications through PureMVC. Send requests go to ChatProxy on
 * the public, guild or private channel, with an emoji taking precedence over text. Switching to
 * the public or guild tab clears the view and replays that channel's cached messages. Each
 * incoming message is added to the view with a flag telling whether the current user sent it. A
 * private message then either marks the open conversation as read or refreshes the friend list.
 * Every notification is dropped while the view is inactive.
 */
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ChatMediator : Mediator, IMediator
{
    public new const string NAME = "ChatMediator";
    /// <summary>
    /// Server time of the latest send on each channel; overwritten on every send.
    /// </summary>
    private int m_prePublicTime;
    private int m_prePrivateTime;
    private int m_preGuildTime;

    public ChatMediator(ChatView mainView) : base(NAME, mainView) { }

    private ChatView View
    {
        get { return (ChatView)ViewComponent; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> lstRet = new List<string>();
        lstRet.Add("view_chat_data_update");
        lstRet.Add("view_chat_init_vIew");
        lstRet.Add("view_chat_send_public_msg_req");
        lstRet.Add("view_chat_send_guild_msg_req");
        lstRet.Add("view_chat_send_private_msg_req");
        lstRet.Add("view_chat_notice_message");
        lstRet.Add("view_chat_guild_tog");
        lstRet.Add("view_chat_public_tog");
        lstRet.Add("view_chat_change_friend_state");
        lstRet.Add("view_chat_private");
        lstRet.Add("view_chat_private_success");
        lstRet.Add("view_chat_friend_update_list");
        lstRet.Add("view_guild_leave");

        return lstRet;
    }

    public override void HandleNotification(INotification noti)
    {
        // Messages that arrive while the view is hidden are not added to it. Public and guild ones
        // stay in ChatProxy's caches and are shown again when a tab notification replays them.
        if (View.isActive() == false)
            return;

        switch (noti.Name)
        {
            case "view_chat_data_update":
            // The odd capitalization must match the sender's string exactly, or the notification
            // is never received.
            case "view_chat_init_vIew":
                InitView();
                break;
            case "view_chat_send_public_msg_req":
                // Send bodies are cast directly, so a body of another type throws here;
                // OnMessage's "as" cast yields null instead.
                SendPublicMessage((MessageItem)noti.Body);
                break;
            case "view_chat_send_guild_msg_req":
                SendGuildMessage((MessageItem)noti.Body);
                break;
            case "view_chat_send_private_msg_req":
                SendPrivateMessage((MessageItem)noti.Body);
                break;
            case "view_chat_notice_message":
                OnMessage(noti.Body as ChatNoticeInfo);
                break;
            case "view_chat_public_tog":
                OnPublicMessage();
                break;
            case "view_chat_guild_tog":
                OnGuildMessage();
                break;
            case "view_chat_change_friend_state":
                View.ChangeFriendState((int)noti.Body);
                break;
            case "view_chat_private":
                View.ChatPrivate((BriefUserInfoVo)noti.Body);
                break;
            case "view_chat_private_success":
                View.SaveStrange();
                break;
            case "view_chat_friend_update_list":
                // Null means refresh the list without a triggering message.
                View.ShowFriendList(null);
                break;
            case "view_guild_leave":
                View.LeaveGuildNotice();
                break;
        }
    }

    public bool IsActive()
    {
        return View.isActive();
    }

    private void InitView()
    {
        View.InitView();
    }

    private void SendPublicMessage(MessageItem message)
    {
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        var servCfgProxy = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME)) as ServCfgProxy;
        var secondDif = TJTimeMgr.Instance.GetServerTime() - m_prePublicTime;

        m_prePublicTime = TJTimeMgr.Instance.GetServerTime();
        var chatProxy = (AppFacade.Instance.RetrieveProxy(ChatProxy.NAME)) as ChatProxy;
        if (chatProxy != null)
        {
            // A nonzero emojiId sends an emoji and ignores any text. uid 0 marks a non-private
            // channel.
            if (message.emojiId != 0)
            {
                chatProxy.SendMessage(0, enChatChannel.Public, enChatType.Emoji, string.Empty, message.emojiId);
            }
            else
            {
                chatProxy.SendMessage(0, enChatChannel.Public, enChatType.Text, message.text, 0);
            }
        }
    }

    private void SendPrivateMessage(MessageItem message)
    {
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        var servCfgProxy = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME)) as ServCfgProxy;
        var secondDif = TJTimeMgr.Instance.GetServerTime() - m_prePrivateTime;

        m_prePrivateTime = TJTimeMgr.Instance.GetServerTime();
        var chatProxy = (AppFacade.Instance.RetrieveProxy(ChatProxy.NAME)) as ChatProxy;
        if (chatProxy != null)
        {
            if (message.emojiId != 0)
            {
                // message.uid is the private partner; ChatProxy remembers it so the server's echo
                // of this message can be filed under that partner.
                chatProxy.SendMessage(message.uid, enChatChannel.Private, enChatType.Emoji, string.Empty, message.emojiId);
            }
            else
            {
                chatProxy.SendMessage(message.uid, enChatChannel.Private, enChatType.Text, message.text, 0);
            }
        }
    }

    private void SendGuildMessage(MessageItem message)
    {
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        var servCfgProxy = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME)) as ServCfgProxy;
        var secondDif = TJTimeMgr.Instance.GetServerTime() - m_preGuildTime;

        m_preGuildTime = TJTimeMgr.Instance.GetServerTime();
        var chatProxy = (AppFacade.Instance.RetrieveProxy(ChatProxy.NAME)) as ChatProxy;
        if (chatProxy != null)
        {
            if (message.emojiId != 0)
            {
                chatProxy.SendMessage(0, enChatChannel.Guild, enChatType.Emoji, string.Empty, message.emojiId);
            }
            else
            {
                chatProxy.SendMessage(0, enChatChannel.Guild, enChatType.Text, message.text, 0);
            }
        }
    }

    private void OnMessage(ChatNoticeInfo info)
    {
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        if (userProxy != null)
        {
            var isMe = false;
            // Messages without a sender profile, such as system ones, always count as not from the
            // current user.
            if (info.res != null && info.res.userProfile != null)
            {
                isMe = userProxy.UserInfo.uid == info.res.userProfile.uid ? true : false;
            }
            View.UpdateItemMessage(info, isMe);
            var chatProxy = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
            var channel = chatProxy.GetChannel(info.res.channel);
            if (channel == enChatChannel.Private)
            {
                // Your own echoed private message means the open conversation is current, so its
                // unread mark for View.GetCurUid() is removed. Anyone else's message is passed to
                // ShowFriendList to refresh the list.
                if (isMe)
                {
                    chatProxy.SetPlayerPrivateIsRead(View.GetCurUid());
                }
                else
                {
                    View.ShowFriendList(info);
                }
            }
        }
    }

    private void OnPublicMessage()
    {
        var chatProxy = (AppFacade.Instance.RetrieveProxy(ChatProxy.NAME)) as ChatProxy;
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        if (userProxy != null && chatProxy != null)
        {
            // Rebuilds the list from scratch in cache arrival order, so switching tabs back and
            // forth shows no duplicates.
            View.ClearMessage();
            foreach (var item in chatProxy.PublicMsgCache.noticeList)
            {
                var isMe = false;
                if (item.res.userProfile != null)
                {
                    isMe = userProxy.UserInfo.uid == item.res.userProfile.uid ? true : false;
                }

                var isFree = userProxy.UserInfo.coin > 10 ? true : false;
                View.UpdateItemMessage(item, isMe);
            }
        }
    }

    private void OnGuildMessage()
    {
        var chatProxy = (AppFacade.Instance.RetrieveProxy(ChatProxy.NAME)) as ChatProxy;
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        if (userProxy != null && chatProxy != null)
        {
            View.ClearMessage();
            // Same replay as the public tab, reading the guild cache.
            foreach (var item in chatProxy.GuilidMsgCache.noticeList)
            {
                var isMe = false;
                if (item.res.userProfile != null)
                {
                    isMe = userProxy.UserInfo.uid == item.res.userProfile.uid ? true : false;
                }

                var isFree = userProxy.UserInfo.coin > 10 ? true : false;
                View.UpdateItemMessage(item, isMe);
            }
        }
    }

    /// <summary>
    /// Passes the string straight to the view.
    /// </summary>
    public void SetWorldContent(string str)
    {
        View.SetWorldContent(str);
    }
}
