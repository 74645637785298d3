using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;

/// <summary>
/// The table's sticker and phrase panel, with a tab for each. Choosing a tab sends
/// VIEW_B2_TABLE_MESSAGE_TAB, and its mediator (registered as "ShowStickerMediator" while the
/// panel exists) sets the tab and builds its items; a sent sticker or phrase closes the panel.
/// </summary>
public class MessageView : UIView
{
    public enMessageTab Tab = enMessageTab.Emoji;

    private Toggle m_togEmoji;
    private Toggle m_togText;
    private Transform m_emojiContent;
    private Transform m_textContent;
    private Transform m_emojiTemplate;
    private Transform m_textTemplate;

    public MessageView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIPath = PathUtil.GetGameUIPath("UI_Message");
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_emojiContent = GoHelper.Get<Transform>(transform, "content_emoji");
        m_emojiTemplate = GetTemplate(m_emojiContent, "item_emoji");
        m_textContent = GoHelper.Get<Transform>(transform, "content_text");
        m_textTemplate = GetTemplate(m_textContent, "item_text");

        m_togEmoji = GoHelper.Get<Toggle>(transform, "tog_emoji");
        m_togEmoji.onValueChanged.AddListener((isOn) => OnClickTab(isOn, enMessageTab.Emoji));
        m_togText = GoHelper.Get<Toggle>(transform, "tog_text");
        m_togText.onValueChanged.AddListener((isOn) => OnClickTab(isOn, enMessageTab.Text));

        AppFacade.Instance.RegisterMediator(new MessageViewMediator(this));
    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, GoHelper.Get<Transform>(transform, "pan_content"), true);
        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_MESSAGE_TAB, Tab);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        AppFacade.Instance.RemoveMediator(MessageViewMediator.NAME);
    }

    /// <summary>
    /// Shows the tab's page and marks its toggle.
    /// </summary>
    public void SetDefaultView(enMessageTab tab)
    {
        m_emojiContent.gameObject.SetActive(tab == enMessageTab.Emoji);
        m_textContent.gameObject.SetActive(tab == enMessageTab.Text);
        m_togEmoji.isOn = tab == enMessageTab.Emoji;
        m_togText.isOn = tab == enMessageTab.Text;
    }

    public void CreateEmjoinItems(Dictionary<int, MessageEmojiVo> emojis)
    {
        GoHelper.ClearChild(m_emojiContent);
        foreach (MessageEmojiVo vo in emojis.Values)
        {
            MessageItemEmojiView item = GoHelper.CreateItem(m_emojiTemplate, m_emojiContent).gameObject.AddComponent<MessageItemEmojiView>();
            item.Vo = vo;
            item.InitView();
        }
    }

    /// <summary>
    /// Phrase ids without a row in the local phrase table are left out.
    /// </summary>
    public void CreateTextItems(List<int> textIds)
    {
        GoHelper.ClearChild(m_textContent);
        foreach (int id in textIds)
        {
            MessageTextVo vo = MessageTextCfg.GetItem(id);
            if (vo == null)
            {
                continue;
            }
            MessageItemTextView item = GoHelper.CreateItem(m_textTemplate, m_textContent).gameObject.AddComponent<MessageItemTextView>();
            item.Vo = vo;
            item.InitView();
        }
    }

    private void OnClickTab(bool isOn, enMessageTab tab)
    {
        // Marking the toggle of the tab already shown sends nothing.
        if (isOn && tab != Tab)
        {
            AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_MESSAGE_TAB, tab);
        }
    }

    /// <summary>
    /// The item template is moved out of its page, so clearing the page keeps it.
    /// </summary>
    private Transform GetTemplate(Transform content, string name)
    {
        Transform template = GoHelper.Get<Transform>(content, name);
        GoHelper.ParkTemplate(template, varBridge.ViewTemplateRoot);
        return template;
    }
}
