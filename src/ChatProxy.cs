using UnityEngine;
using System;
using System.Collections.Generic;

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
