using UnityEngine;
using System;
using System.Collections.Generic;
using Hall;

using PureMVC.Patterns;
using PureMVC.Interfaces;


public class ChatMsgReq
{
    /// <summary>
    /// Kept as a string even though it holds a numeric id.
    /// </summary>
    public string uid { get; set; }             //玩家userid,如果系统消息，userid =0；如果公共消息，游戏服务器只是转播，userid=1000000；如果私人发送，为对方的id
    public string channel { get; set; }         //频道（protocol定义)	10000:系统,10001:世界,10002:公会,10003:私人
    public string messageType { get; set; }     //消息类型
    public string text { get; set; }            //文本
    public int emojiId { get; set; }            //表情
}

public class ChatMsgResult
{
    /// <summary>
    /// Only "OK" means the message was accepted.
    /// </summary>
    public string result;         //"OK"发送成功   /"INVALID_TEXT"非法字符  
    public int dateline;
}

public class ChatMsgRes
{
    public ChatMsgResult result { get; set; }
}

public class ChatNoticeRes
{
    public string channel { get; set; }              //频道（protocol定义)	10000:系统,10001:世界,10002:公会,10003:私人
    public string messageType { get; set; }          //消息类型		
    public string text { get; set; }                 //文本
    public int emojiId { get; set; }                 //表情
    public BriefUserInfoVo userProfile { get; set; } //发送人信息
}

public class ChatNoticeInfo
{
    /// <summary>
    /// Server time, fed to TimeHelper.Timestamp2ChatTime for display.
    /// </summary>
    public int dateline { get; set; }               //发送时间 服务器时间
    public ChatNoticeRes res { get; set; }          //返回消息
}

public class ChatSettingInfoResult
{
    public bool ignoreGuildTips;
    public bool ignoreFriendTips;
    public bool ignoreStrangerTips;
    public bool forbidStrangerMessage;
}

[Serializable]
public class ChatSettingInfoRes
{
    public ChatSettingInfoResult result; 
}

[Serializable]
public class ChatSettingChangeReq
{
    public bool ignoreGuildTips;
    public bool ignoreFriendTips;
    public bool ignoreStrangerTips;
    public bool forbidStrangerMessage;

}

[Serializable]
public class ChatSettingChangeRes
{

}

public class ChatNoticeList
{
    /// <summary>
    /// Starts as true, so a new empty list shows no unread mark until a message marks it otherwise.
    /// </summary>
    public bool isRead;                     //是否已读消息(增加未读消息标记）
    public List<ChatNoticeInfo> noticeList; //历史消息
    public ChatNoticeList()
    {
        isRead = true;
        noticeList = new List<ChatNoticeInfo>();
    }
}

/// <summary>
/// Hall chat: the recent messages of the public and guild channels, the players whose private
/// messages wait to be read, the player's chat settings, and the requests. The server sends each
/// message to the channel's online players, the sender included, as the push chatMessage_s.
/// Private messages go to ChatFile's history under the other player's uid.
/// </summary>
public class ChatProxy : Proxy
{
    public new const string NAME = "ChatProxy";

    public ChatNoticeList PublicMsgCache { get; private set; }

    public ChatNoticeList GuilidMsgCache { get; private set; }

    public ChatSettingInfoResult Setting { get; private set; }

    private List<int> m_privateUnread = new List<int>();

    // The private chat's player of the last message sent: the sender's own message comes back
    // without it.
    private int m_privateUid;

    public ChatProxy() : base(NAME)
    {
        PublicMsgCache = new ChatNoticeList();
        GuilidMsgCache = new ChatNoticeList();
        NetHelper.Instance.Register("chatMessage_s", OnChatMessage);
    }

    /// <summary>
    /// Channels travel as the lower-case names of enChatChannel: "announcement", "public",
    /// "private", "guild".
    /// </summary>
    public enChatChannel GetChannel(string channel)
    {
        enChatChannel value;
        return Enum.TryParse(channel, true, out value) ? value : enChatChannel.None;
    }

    public void AddPublicMsgCache(ChatNoticeInfo info)
    {
        PublicMsgCache.noticeList.Add(info);
        PublicMsgCache.isRead = false;
    }

    public void ClearGuildCache()
    {
        GuilidMsgCache = new ChatNoticeList();
    }

    /// <summary>
    /// A player whose private messages wait to be read, 0 for none.
    /// </summary>
    public int GetAnyPlayerIdMsg2Read()
    {
        return m_privateUnread.Count > 0 ? m_privateUnread[0] : 0;
    }

    public void SetPlayerPrivateIsRead(int uid)
    {
        m_privateUnread.Remove(uid);
    }

    #region 协议

    /// <summary>
    /// uid is the private chat's player, 0 on the other channels. A text the server refuses shows
    /// its error.
    /// </summary>
    public void SendMessage(int uid, enChatChannel channel, enChatType type, string text, int emojiId)
    {
        ChatMsgReq req = new ChatMsgReq();
        req.uid = uid.ToString();
        req.channel = channel.ToString().ToLower();
        req.messageType = type.ToString().ToLower();
        req.text = text;
        req.emojiId = emojiId;
        if (channel == enChatChannel.Private)
        {
            m_privateUid = uid;
        }
        NetHelper.Instance.Send<ChatMsgRes>("chatSendMessage", req, res =>
        {
            if (res.result.result != "OK")
            {
                TipsNoticeView.Instance.ShowTipsRed(ErrorCodeCfg.GetErrorCodeWithLang(res.result.result));
            }
        });
    }

    public void SendSettingInfo()
    {
        NetHelper.Instance.Send<ChatSettingInfoRes>("chatSettingInfo", null, res =>
        {
            Setting = res.result;
        });
    }

    private void OnChatMessage(NetMsg msg)
    {
        ChatNoticeInfo info = new ChatNoticeInfo();
        info.dateline = TJTimeMgr.Instance.GetServerTime();
        info.res = JsonUtil.DeserializeJsonToObject<ChatNoticeRes>(msg.res.payload);
        switch (GetChannel(info.res.channel))
        {
            case enChatChannel.Public:
                AddPublicMsgCache(info);
                NotiMsgVo notiMsg = new NotiMsgVo();
                notiMsg.name = info.res.userProfile.name;
                notiMsg.message = info.res.text;
                AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_CHAT_MESSAGE, notiMsg);
                break;
            case enChatChannel.Guild:
                GuilidMsgCache.noticeList.Add(info);
                GuilidMsgCache.isRead = false;
                break;
            case enChatChannel.Private:
                AddPrivateRecord(info);
                break;
        }
        AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_UPDATE_INFO);
        AppFacade.Instance.SendNotification(NotiConst.VIEW_CHAT_NOTICE_MESSAGE, info);
    }

    #endregion

    /// <summary>
    /// A stranger's message keeps the stranger in the chat window's list.
    /// </summary>
    private void AddPrivateRecord(ChatNoticeInfo info)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        BriefUserInfoVo sender = info.res.userProfile;
        bool isMe = sender.uid == userProxy.UserInfo.uid;
        int uid = isMe ? m_privateUid : sender.uid;

        ChatRecord record = new ChatRecord();
        record.uid = sender.uid;
        record.text = info.res.text ?? string.Empty;
        record.emojiId = info.res.emojiId;
        record.time = info.dateline;
        ChatFile.AddRecord(uid, record);

        if (!isMe)
        {
            FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
            if (!friendProxy.IsFriend(uid))
            {
                ChatFile.AddStrange(sender);
            }
            if (!m_privateUnread.Contains(uid))
            {
                m_privateUnread.Add(uid);
            }
        }
    }
}
