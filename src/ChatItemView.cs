/*
 * Builds one row of the chat list from a ChatNoticeInfo. It colors the sender's name for self,
 * another player or the system, then fills the bubble with text or an animated Spine sticker. For
 * text, it sizes the bubble into one of three height bands. The row's total height is stored for
 * GetHeight, so Init must run before the list reads it to stack rows. Clicking the avatar calls
 * FriendProxy.SendInfo and opens the sender's info panel for other players.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class ChatItemView : MonoBehaviour 
{
    /// <summary>
    /// Bubble height plus a fixed 50; set only by Init.
    /// </summary>
    private int m_height;
    private Image       m_imgAvator;          //玩家头像
    private Text        m_txtName;            //玩家名字
    private Transform   m_tile;               //称号
    private Text        m_content;            //聊天文本
    private Transform   m_imgContent;         //聊天表情
    private Transform   m_imgBg;              //聊天背景框
    private Image       m_bg;                 //聊天背景框

    public void Init(ChatNoticeInfo info, bool isMe)
    {
        string strPlayName = string.Empty;
        // Own messages and other players' messages use two different colors; a message with no
        // profile is labeled with the localized system text in a third color.
        if(isMe)
        {
            strPlayName = string.Format("<color=#118b2b>{0}</color>", info.res.userProfile.name);
        }
        else if(info.res.userProfile != null)
        {
            strPlayName = string.Format("<color=#074d6e>{0}</color>", info.res.userProfile.name);
        }
        else
        {
            strPlayName = string.Format("<color=#ca4700>{0}</color>", I18nCfg.GetI18n("txt_sys"));
        }

        //gameobject
        var btnAvatar = GoHelper.Get<Button>(transform, "img_bg_avatar", false);
        m_imgBg = GoHelper.Get<Transform>(transform, "bg_chat_content", false);
        m_imgAvator = GoHelper.Get<Image>(transform, "img_avatar", false);
        m_txtName = GoHelper.Get<Text>(transform, "txt_play_name", false);
        m_tile = GoHelper.Get<Transform>(transform, "title", false);
        m_bg = GoHelper.Get<Image>(transform, "bg_chat_content", false);
        m_content = GoHelper.Get<Text>(transform, "txt_chat_content", false);
        m_imgContent = GoHelper.Get<Transform>(transform, "sticker", false);

        var strTimestamp = TimeHelper.Timestamp2ChatTime(info.dateline);

        //文本信息
        if(info.res.messageType == "text")
        {
            var str = string.Format("<color=#0d71a0>{0}</color>", info.res.text.Trim());
            UIHelper.SetText(m_content, str);

            // Measured after SetText, so it reflects the actual colored, trimmed message.
            var length = m_content.preferredWidth;
            var height = 61;
            var maxLength = 450;
            var maxLength1 = 850;
            // Three bands by natural width: under or at 450, a single line at that width, text
            // height 30, bubble 61. Between 450 and 850, clamped to 450 with text height 60 and
            // bubble 80. At 850 or above, clamped to 450 with text height 90 and bubble 117.
            // Example: width 600 gives a 475×80 bubble and a row height of 130.
            if (length > maxLength && length < maxLength1)
            {
                length = maxLength;
                m_content.rectTransform.sizeDelta = new Vector2(length, 60);
                height = 80;
            }
            else if (length >= maxLength1)
            {
                length = maxLength;
                m_content.rectTransform.sizeDelta = new Vector2(length, 90);
                height = 117;
            }
            else
            {
                m_content.rectTransform.sizeDelta = new Vector2(length, 30);
            }

            // The 25 extra pixels of width are added in every band.
            m_bg.rectTransform.sizeDelta = new Vector2(length+25, height);
            m_height = height;
        }
        else
        {
            // Clears any sticker left from an earlier Init on this item, so stickers don't pile
            // up.
            GoHelper.ClearChild(m_imgContent);

            var rectTransform = m_imgBg.GetComponent<RectTransform>();
            var emojiId = info.res.emojiId;
            var path = StickerUtil.GetStickerAsset(emojiId);
            var actionName = MessageEmojiCfg.GetAnim(emojiId);

            var go = PathUtil.GetStickerItem(path);
            go.transform.SetParent(m_imgContent);
            go.transform.localPosition = UnityEngine.Vector3.zero;
            // Stickers 13 and 14 are drawn at 0.6 scale in a taller 153 bubble; all others use 0.4
            // and 137.
            if(emojiId == 13 || emojiId == 14)
            {
                m_height = 153;
                go.transform.localScale = new UnityEngine.Vector3(0.6f, 0.6f, 1f);
                rectTransform.sizeDelta = new UnityEngine.Vector2(189, m_height);
            }
            else
            {
                go.transform.localScale = new UnityEngine.Vector3(0.4f, 0.4f, 1f);
                rectTransform.sizeDelta = new UnityEngine.Vector2(189, 137);
                m_height = 137;
            }
            var skeletonGraphic = go.gameObject.GetComponent<SkeletonGraphic>();
            // Loops the configured animation on track 0.
            skeletonGraphic.AnimationState.SetAnimation(0, actionName, true);
        }

        // Example: single-line text gives 61 + 50 = 111.
        m_height += 50;

        var chatProxy = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
        var channel = chatProxy.GetChannel(info.res.channel);

        // Without an avatar button the method ends here, so the avatar sprite, name and title are
        // left unset.
        if (btnAvatar == null)
            return;
        // Clearing first keeps repeated Init calls on a reused row from stacking click handlers.
        btnAvatar.onClick.RemoveAllListeners();
        btnAvatar.onClick.AddListener(() => 
        {
            var friendProxy = (AppFacade.Instance.RetrieveProxy(FriendProxy.NAME)) as FriendProxy;
            friendProxy.SendInfo(() => 
            {
                var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
                // Own and system messages do nothing on click, though SendInfo still runs.
                if (info.res.userProfile != null && userProxy.UserInfo.uid != info.res.userProfile.uid)
                {
                    UIMgr.Instance.Show<OtherPlayerInfoView>(info.res.userProfile.uid, false); 
                }
            });
        });
        if (info.res.userProfile != null)
            m_imgAvator.sprite = AtlasUtil.GetAvatar(info.res.userProfile.role);
        UIHelper.SetText(m_txtName, strPlayName);
        // Removes any title children; none are added back here.
        GoHelper.ClearChild(m_tile);
    }

    public int GetHeight()
    {
        return m_height;
    }
}
