using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hall chat window with its world, guild and friend tabs. The world tab shows the public
/// channel with the announcements, the guild tab the guild channel. The friend tab lists the
/// friends and the strangers chatted with (ChatFile) and shows the private history with the one
/// picked. What is typed goes out on the current tab's channel through ChatMediator.
/// </summary>
public class ChatView : UIView
{
    private Toggle[] m_togTabs;
    private Transform m_messageContent;
    private Transform m_messageTemplate;
    private Transform m_systemTemplate;
    private Transform m_friendNode;
    private Transform m_friendContent;
    private Transform m_friendTemplate;
    private Text m_txtPrivateName;
    private InputField m_input;

    private enChatTab m_curTab = enChatTab.None;
    private BriefUserInfoVo m_curProfile;

    public ChatView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Chat2";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("command_chat", typeof(ChatViewCommand));
        AppFacade.Instance.RegisterCommand("command_chat_destory", typeof(ChatViewDestoryCommand));
    }

    public override void Awake(GameObject go)
    {
        // The mediator is registered first, so the init notification of Active reaches it.
        AppFacade.Instance.SendNotification("command_chat", this);
        base.Awake(go);
        BindWidgets();
    }

    private void BindWidgets()
    {
        // The toggles follow enChatTab: World, Guild, Friend.
        string[] togNames = { "tog_world", "tog_guild", "tog_friend" };
        m_togTabs = new Toggle[togNames.Length];
        for (int i = 0; i < togNames.Length; i++)
        {
            enChatTab tab = (enChatTab)i;
            m_togTabs[i] = GoHelper.Get<Toggle>(transform, togNames[i]);
            m_togTabs[i].onValueChanged.AddListener(isOn =>
            {
                if (isOn && tab != m_curTab)
                {
                    MgrHelper.Sound.PlayOnClick();
                    SelectTab(tab);
                }
            });
        }

        m_messageContent = GoHelper.Get<Transform>(transform, "content_message");
        m_messageTemplate = GoHelper.Get<Transform>(m_messageContent, "item_chat");
        m_systemTemplate = GoHelper.Get<Transform>(m_messageContent, "item_system");
        m_friendNode = GoHelper.Get<Transform>(transform, "node_friend");
        m_friendContent = GoHelper.Get<Transform>(m_friendNode, "content_friend");
        m_friendTemplate = GoHelper.Get<Transform>(m_friendContent, "item_friend");
        // Templates leave the lists, so clearing a list keeps them.
        foreach (Transform template in new Transform[] { m_messageTemplate, m_systemTemplate, m_friendTemplate })
        {
            GoHelper.ParkTemplate(template, varBridge.ViewTemplateRoot);
        }

        m_txtPrivateName = GoHelper.Get<Text>(transform, "txt_private_name");
        m_input = GoHelper.Get<InputField>(transform, "input_chat");
        GoHelper.Get<TButton>(transform, "btn_send").onClick.AddListener(OnClickSend);
    }

    public override void Active()
    {
        base.Active();
        AppFacade.Instance.SendNotification("view_chat_init_vIew");
    }

    public override void Hide()
    {
        base.Hide();
        AppFacade.Instance.SendNotification("command_chat_destory");
        UIMgr.Instance.DestroyUI(this);
    }

    /// <summary>
    /// Opens the tab the window was shown with, the world tab by default.
    /// </summary>
    public void InitView()
    {
        m_curTab = enChatTab.None;
        SelectTab(Data is enChatTab && (enChatTab)Data != enChatTab.None ? (enChatTab)Data : enChatTab.World);
    }

    private void SelectTab(enChatTab tab)
    {
        m_curTab = tab;
        for (int i = 0; i < m_togTabs.Length; i++)
        {
            m_togTabs[i].isOn = i == (int)tab;
        }
        m_friendNode.gameObject.SetActive(tab == enChatTab.Friend);
        if (tab == enChatTab.World)
        {
            AppFacade.Instance.SendNotification("view_chat_public_tog");
        }
        else if (tab == enChatTab.Guild)
        {
            AppFacade.Instance.SendNotification("view_chat_guild_tog");
        }
        else
        {
            ShowFriendList(null);
            ShowPrivate();
        }
    }

    public void ClearMessage()
    {
        GoHelper.ClearChild(m_messageContent);
    }

    /// <summary>
    /// Adds the message when it belongs to what the window shows, which counts as read.
    /// </summary>
    public void UpdateItemMessage(ChatNoticeInfo info, bool isMe)
    {
        ChatProxy chatProxy = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
        enChatChannel channel = chatProxy.GetChannel(info.res.channel);
        if (m_curTab == enChatTab.World && (channel == enChatChannel.Public || channel == enChatChannel.Announcement))
        {
            chatProxy.PublicMsgCache.isRead = true;
        }
        else if (m_curTab == enChatTab.Guild && channel == enChatChannel.Guild)
        {
            chatProxy.GuilidMsgCache.isRead = true;
        }
        else if (m_curTab == enChatTab.Friend && channel == enChatChannel.Private && m_curProfile != null
            && (isMe || info.res.userProfile.uid == m_curProfile.uid))
        {
            chatProxy.SetPlayerPrivateIsRead(m_curProfile.uid);
        }
        else
        {
            return;
        }

        // Announcements carry no sender: their line has no avatar.
        if (info.res.userProfile == null)
        {
            Transform item = GoHelper.CreateItem(m_systemTemplate, m_messageContent);
            UIHelper.SetText(GoHelper.Get<Text>(item, "txt_content"), info.res.text);
        }
        else
        {
            GoHelper.CreateItem(m_messageTemplate, m_messageContent).gameObject.AddComponent<ChatItemView>().Init(info, isMe);
        }
    }

    /// <summary>
    /// Lists the friends, then the strangers chatted with; a row opens the private chat.
    /// </summary>
    public void ShowFriendList(ChatNoticeInfo info)
    {
        if (m_curTab != enChatTab.Friend)
        {
            return;
        }
        GoHelper.ClearChild(m_friendContent);
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        List<BriefUserInfoVo> players = new List<BriefUserInfoVo>(friendProxy.GetFriendList());
        players.AddRange(ChatFile.GetStrangeList());
        foreach (BriefUserInfoVo player in players)
        {
            BriefUserInfoVo profile = player;
            Transform item = GoHelper.CreateItem(m_friendTemplate, m_friendContent);
            UIHelper.SetText(GoHelper.Get<Text>(item, "txt_name"), profile.name);
            GoHelper.Get<Transform>(item, "img_online").gameObject.SetActive(profile.isOnline);
            GoHelper.Get<TButton>(item, "btn_chat").onClick.AddListener(() => ChatPrivate(profile));
        }
    }

    public void ChangeFriendState(int uid)
    {
        ShowFriendList(null);
    }

    /// <summary>
    /// Opens the private chat with the player on the friend tab.
    /// </summary>
    public void ChatPrivate(BriefUserInfoVo profile)
    {
        m_curProfile = profile;
        if (m_curTab != enChatTab.Friend)
        {
            SelectTab(enChatTab.Friend);
        }
        else
        {
            ShowPrivate();
        }
    }

    /// <summary>
    /// A stranger of the private chat is kept in the friend tab's list.
    /// </summary>
    public void SaveStrange()
    {
        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        if (m_curProfile != null && !friendProxy.IsFriend(m_curProfile.uid))
        {
            ChatFile.AddStrange(m_curProfile);
            ShowFriendList(null);
        }
    }

    public int GetCurUid()
    {
        return m_curProfile == null ? 0 : m_curProfile.uid;
    }

    public void LeaveGuildNotice()
    {
        if (m_curTab == enChatTab.Guild)
        {
            SelectTab(enChatTab.World);
        }
    }

    /// <summary>
    /// Puts a text ready to send on the world tab.
    /// </summary>
    public void SetWorldContent(string str)
    {
        if (m_curTab != enChatTab.World)
        {
            SelectTab(enChatTab.World);
        }
        m_input.text = str;
    }

    /// <summary>
    /// The history with the private chat's player, from ChatFile.
    /// </summary>
    private void ShowPrivate()
    {
        ClearMessage();
        UIHelper.SetText(m_txtPrivateName, m_curProfile == null ? string.Empty : m_curProfile.name);
        if (m_curProfile == null)
        {
            return;
        }

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        BriefUserInfoVo me = new BriefUserInfoVo();
        me.uid = userProxy.UserInfo.uid;
        me.name = userProxy.UserInfo.name;
        me.role = userProxy.UserInfo.role;
        foreach (ChatRecord record in ChatFile.GetRecords(m_curProfile.uid))
        {
            ChatNoticeInfo info = new ChatNoticeInfo();
            info.dateline = record.time;
            info.res = new ChatNoticeRes();
            info.res.channel = "private";
            info.res.messageType = record.messageType;
            info.res.text = record.text;
            info.res.emojiId = record.emojiId;
            info.res.userProfile = record.uid == me.uid ? me : m_curProfile;
            UpdateItemMessage(info, record.uid == me.uid);
        }
    }

    private void OnClickSend()
    {
        string text = m_input.text.Trim();
        if (text == string.Empty)
        {
            return;
        }

        MessageItem message = new MessageItem();
        message.uid = GetCurUid();
        message.text = text;
        if (m_curTab == enChatTab.World)
        {
            AppFacade.Instance.SendNotification("view_chat_send_public_msg_req", message);
        }
        else if (m_curTab == enChatTab.Guild)
        {
            AppFacade.Instance.SendNotification("view_chat_send_guild_msg_req", message);
        }
        else if (m_curProfile != null)
        {
            AppFacade.Instance.SendNotification("view_chat_send_private_msg_req", message);
        }
        else
        {
            return;
        }
        m_input.text = string.Empty;
    }
}
