/*
 * Queues scrolling-banner messages from the server and hands them to the banner view one at a
 * time. The constructor registers two handlers. systemMessage_s payloads are queued as they
 * arrive. announceMessage_s payloads become a one-parameter message of type announcement, and are
 * also cached in ChatProxy and broadcast to the hall and chat views. Queuing a message shows
 * MarqueeView when its mediator is missing or inactive. The view then pulls messages back through
 * GetMessage, whose choice depends on the game state.
 */
using System.Collections.Generic;
using UnityEngine;
using Hall;

//系统消息
public class MessageParam
{
    public string type;
    public int type_id;
    public int quantity;
    public string text;
}

public class SystemMessage
{
    public int messageId;
    public List<MessageParam> @params;

    public SystemMessage ()
    {
        @params = new List<MessageParam>();
    }
    /// <summary>
    /// Copies the id and builds a new list holding the same MessageParam objects. Changing the
    /// copy's list leaves the queued original alone, but the parameters themselves are shared.
    /// </summary>
    public SystemMessage(SystemMessage message)
    {
        messageId = message.messageId;
        @params = new List<MessageParam>();
        @params.AddRange(message.@params);
    }
}

public class AnnounceMessageInfo
{
    public string cn;
    public string hk;
    public string tw;
    public string en;
}

public class AnnounceMessage
{
    public LanguageVo content;
}

public class MarqueeProxy : Proxy
{
    public static string NAME = "MarqueeProxy";
    List<SystemMessage> m_systemMessage = new List<SystemMessage>();

    public MarqueeProxy() : base(NAME)
    {
        RegisterMessage();
    }

    public SystemMessage GetMessage(enGameState gameState)
    {
        if (m_systemMessage.Count == 0)
        {
            return null;
        }
        // In the hall, messages leave in arrival order. In a game, only the earliest message whose
        // first parameter has type announcement is taken, and others stay queued. Null means
        // nothing fits.
        if (gameState == enGameState.Hall)
        {
            var message = m_systemMessage[0];
            var newMessage = new SystemMessage(message);
            m_systemMessage.RemoveAt(0);
            return newMessage;
        }
        else if (gameState == enGameState.Game)
        {
            foreach (var message in m_systemMessage)
            {
                List<MessageParam> listParams = message.@params;
                if (listParams.Count > 0 && listParams[0].type == "announcement")
                {
                    var newMessage = new SystemMessage(message);
                    // The removal is followed at once by a return, so the enumeration never
                    // resumes after the list changes.
                    m_systemMessage.Remove(message);
                    return newMessage;
                }
            }
        }
        return null;
    }
    public void AddSystemMessage(SystemMessage message)
    {
        // A message whose first parameter has empty text is dropped; a message with no parameters
        // is still queued.
        if (message.@params.Count > 0 && message.@params[0].text == string.Empty)
        {
            return;
        }
        m_systemMessage.Add(message);

        var mediator = AppFacade.Instance.RetrieveMediator(MarqueeMediator.NAME) as MarqueeMediator;
        // The view is shown only when no marquee mediator is registered or its view is inactive. A
        // banner that is already running simply picks the new message from the queue.
        if (mediator == null || mediator.IsActive() == false)
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MarqueeView>();
        }
    }

    private void RegisterMessage()
    {
        NetHelper.Instance.Register("systemMessage_s", OnSystemMessage);
        NetHelper.Instance.Register("announceMessage_s", OnAnnounceMessage);
    }

    private void OnSystemMessage(NetMsg msg)
    {
        SystemMessage message = JsonUtil.DeserializeJsonToObject<SystemMessage>(msg.res.payload);
        AddSystemMessage(message);
    }

    private void OnAnnounceMessage(NetMsg msg)
    {
        var info = JsonUtil.DeserializeJsonToObject<AnnounceMessage>(msg.res.payload);
        // The announcement is wrapped as a system message whose first parameter has type
        // announcement, so GetMessage lets it through during a game. The server time is used as
        // its messageId.
        var message = new SystemMessage();
        var param = new MessageParam();
        param.type = "announcement";
        param.text = MultLanguageUtil.Get(info.content);
        message.messageId = TJTimeMgr.Instance.GetServerTime();
        message.@params.Add(param);
        AddSystemMessage(message);

        //缓存公告
        var proxy = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
        var noticeInfo = new ChatNoticeInfo();
        noticeInfo.dateline = TJTimeMgr.Instance.GetServerTime();
        noticeInfo.res = new ChatNoticeRes();
        noticeInfo.res.channel = "announcement";
        noticeInfo.res.messageType = "text";
        noticeInfo.res.text = MultLanguageUtil.Get(info.content);
        proxy.AddPublicMsgCache(noticeInfo);

        //发送消息
        AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        //公告消息更新
        AppFacade.Instance.SendNotification("view_chat_notice_message", noticeInfo);

        //系统聊天框更新公告
        NotiMsgVo newMsg = new NotiMsgVo();
        newMsg.name = I18nCfg.GetI18nWithLang("txt_sys");
        newMsg.message = MultLanguageUtil.Get(info.content); ;
        AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_CHAT_MESSAGE, newMsg);

        //更新BOON角标
        AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_BOON_TIPS_NUM);
    }
}
