/*
 * Drives the main lobby screen: on Awake it finds the widgets in the loaded prefab by name, wires
 * each button to open another view, and keeps the red-dot images that AddBtnEvent returns so that
 * later Set* calls can toggle them. The Awake notification hands this instance to the command
 * registered in the constructor, and that command is what later calls the public setters. Active
 * reads the entrance type from Data, broadcasts the hall notifications with the first-open flag,
 * and then refreshes the cup, work, role and bubble areas. Chat notices go through RollMessage,
 * which measures them, and then CreateAllMessage, which lays them out. Work progress is polled
 * through a looping DOTween sequence and timed through TimerHelper components.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HallView : UIView
{
    /// <summary>
    /// Entrance type taken from Data in Active. It is reset to type_none on every Active,
    /// OnBackground and Hide, so it only lasts for one foreground stay.
    /// </summary>
    public GameConst.EntranceType entranceType = GameConst.EntranceType.type_none;

    /// <summary>
    /// Starts true and is cleared at the end of Active, so only the first activation reports true
    /// to the notifications and the bubble view, unless SetFirstOpenState sets it again.
    /// </summary>
    bool m_bFirstOpen = true;
    private Transform m_nodeTop;
    private Transform m_nodeRole;
    private Transform m_nodeMore;
    private Transform m_nodeChat;
    private TMPro.TextMeshProUGUI m_level;
    private Text m_name;
    private CircleImage m_avatar;
    private Image m_exp;
    private Transform m_titleContainer;
    private Image m_vip;
    private TMPro.TextMeshProUGUI m_txtStengthNum;
    private ScrollNum m_scrollGem;
    private ScrollNum m_scrollCoin;
    private Animator m_animGem;
    private Animator m_animCoin;
    private Button uiGemBtn;
    private Button uiCoinBtn;
    private Button uiSettingBtn;
    private Button uiSevenLoginBtn;
    private Button m_moneyTreeBtn;
    private Button uiMindAutumnBtn;

    /// <summary>
    /// Red-dot images returned by AddBtnEvent, or found under a button, in Awake. Setters show or
    /// hide them, and any of them may be null when the prefab lacks an "img_tips" child.
    /// </summary>
    private Image m_activityMask;
    private Image m_rankMask;
    private Image m_laborMask;
    private Image m_mailMask;
    private Image m_bagMask;
    private Image m_taskMask;
    private Image m_socialMask;
    private Image m_skillMask;
    private Image m_roleMask;
    private Image m_treasureMask;
    private Image m_workMask;
    private Image m_changeMask;
    private Image m_moreMask;
    private Image m_sevenLoginMask;
    private Image m_boonMask;
    private Animator m_boonAnim;
    private Image m_moneyTreeMask;
    private Animator m_moneyTreeAnim;
    private Image m_midautumnMask;

    private Transform m_panBtn1;
    private Transform m_panBtn2;
    private Transform m_chatContent;
    private Transform m_chatItemTemplate1;
    private Transform m_chatItemTemplate2;
    private Image m_imgChatArrow;
    private Image m_imgChatTips;
    /// <summary>
    /// Local y of the announcement template inside the chat content. It is recorded before the
    /// template is moved out and is used as the base height when the notices overflow the content.
    /// </summary>
    private float m_chatItemPosY;
    private Transform m_nodeSysNotice;

    private BubbleView m_bubbleView;
    private TButton m_btnDailyBuff;

    private Transform m_saleNode;
    private Transform m_moonGirlNode;

    private Transform m_work;
    private TMPro.TextMeshProUGUI m_txtWorkTime;
    private TMPro.TextMeshProUGUI m_txtWorkCoin;
    /// <summary>
    /// Endless DOTween sequence used only for its update callback. It is null whenever no work poll
    /// is running, and ActiveUpdate and UpdateTime rely on that to start and stop it.
    /// </summary>
    private Sequence m_seq;
    /// <summary>
    /// Remaining work seconds at the last server request. UpdateTime compares minute components
    /// against it, so a new request goes out only when the minute digit changes.
    /// </summary>
    private int m_preLeftTime = 0;

    private Image m_imgCupHot;
    private Image m_imgCup;
    private Text m_txtChampion;
    private Text m_txtChampionName;
    private TButton m_btnCup;
    private TMPro.TextMeshProUGUI m_txtCup;

    /// <summary>
    /// Hall is a normal view that hides the other views. Registering the command here, before Awake
    /// sends "COMMAND_HALL", ensures the notification has a handler to receive this view.
    /// </summary>
    public HallView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "ui_hall";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("COMMAND_HALL", typeof(HallViewCommand));
    }

    public void SetFirstOpenState(bool isFirst)
    {
        m_bFirstOpen = isFirst;
    }

    public void SendDailyBuffTransfrom()
    {
    }

    /// <summary>
    /// A null sprite hides the daily buff button. Otherwise the button is shown and its own Image
    /// takes the sprite. Nothing happens before Awake has found the button.
    /// </summary>
    public void SetDailyBuff(Sprite sprite)
    {
        if (m_btnDailyBuff != null)
        {
            if (sprite == null)
            {
                m_btnDailyBuff.gameObject.SetActive(false);
            }
            else
            {
                m_btnDailyBuff.gameObject.SetActive(true);
                var img = m_btnDailyBuff.transform.GetComponent<Image>();
                if (img != null) img.sprite = sprite;
            }
        }
    }

    /// <summary>
    /// The work tip node is visible exactly when the proxy reports a current job. The countdown and
    /// coin text are set only when that job's remaining time is non-zero, so a finished job leaves
    /// the node shown with stale text until some later refresh.
    /// </summary>
    public void DealWithWorkInfo()
    {
        var workProxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;
        var work = workProxy.GetWorkingInfo();
        m_work.gameObject.SetActive(work != null);
        if (work != null && workProxy.GetWorkLeftTime((WorkType)work.typeId) != 0)
        {
            // Starts the polling sequence. It is a no-op if one is already running.
            ActiveUpdate();

            WorkType typeId = (WorkType)work.typeId;
            var cfgTime = workProxy.GetWorkLeftTime(typeId);
            // Displayed coins are the job's own coin plus the proxy's event bonus for that work
            // type, e.g. 50 + 20 shows "70".
            var eventCoin = work.coolieInfo.coin + workProxy.GetEventCoin(typeId);
            UIHelper.SetText(m_txtWorkCoin, eventCoin.ToString());

            // The TimerHelper is attached once and reused, so repeated calls restart the same
            // timer instead of stacking new components.
            var timerHelper = m_txtWorkTime.GetComponent<TimerHelper>();
            if (timerHelper == null)
            {
                timerHelper = m_txtWorkTime.gameObject.AddComponent<TimerHelper>();
            }
            timerHelper.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
            timerHelper.SetBegin(cfgTime, true);
            // When the countdown ends, the tip node is hidden without asking the proxy again.
            timerHelper.OverCallback = () =>
            {
                m_work.gameObject.SetActive(false);
            };
        }
    }

    /// <summary>
    /// Picks one of three cup layouts from the race stage. Closed shows the static cup image with
    /// the first ranked player's name, or the "will open" text when the rank list is empty.
    /// KnockoutRace shows the hot button, with a sign-up prefix on the label if the user is not
    /// signed up. Any other stage shows the hot button with the plain label.
    /// </summary>
    public void DealWithBtnCup()
    {
        var cupProxy = AppFacade.Instance.RetrieveProxy(CupProxy.NAME) as CupProxy;
        // The button is hidden first, so the Closed branch, which never re-enables it, leaves it
        // hidden.
        m_btnCup.gameObject.SetActive(false);
        if (cupProxy.m_cupRaceStage == enCupRaceStage.Closed)
        {
            m_imgCupHot.gameObject.SetActive(false);
            UIHelper.SetText(m_txtCup, I18nCfg.GetI18n("txt_cup"));
            m_imgCup.gameObject.SetActive(true);
            if (cupProxy.m_raceClose.rank.Count > 0)
            {
                UIHelper.SetText(m_txtChampionName, cupProxy.m_raceClose.rank[0].profile.name);
            }
            else
            {
                UIHelper.SetText(m_txtChampionName, I18nCfg.GetI18n("txt_cup_will_open"));
            }
        }
        else if (cupProxy.m_cupRaceStage == enCupRaceStage.KnockoutRace)
        {
            m_btnCup.gameObject.SetActive(true);
            m_imgCupHot.gameObject.SetActive(true);
            m_imgCup.gameObject.SetActive(false);
            if (cupProxy.IsSignUp())
            {
                UIHelper.SetText(m_txtCup, I18nCfg.GetI18n("txt_cup"));
            }
            else
            {
                UIHelper.SetText(m_txtCup, MultLanguageUtil.Append(I18nCfg.GetI18n("txt_cup_signup"), I18nCfg.GetI18n("txt_cup")));
            }
        }
        else
        {
            UIHelper.SetText(m_txtCup, I18nCfg.GetI18n("txt_cup"));
            m_btnCup.gameObject.SetActive(true);
            m_imgCupHot.gameObject.SetActive(true);
            m_imgCup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the role model under the role node from the user's current role. Existing children
    /// are cleared first so models do not pile up, and then the avatar is updated to the same role
    /// id.
    /// </summary>
    public void ChangeRole()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        GoHelper.ClearChild(m_nodeRole);

        // The role config is looked up by the user's role id, and its animator field selects the
        // prefab PathUtil builds.
        GameObject go = PathUtil.GetRole(RoleCfg.GetRole(userProxy.UserInfo.role).animator);
        go.transform.SetParent(m_nodeRole);
        // Local position and scale are reset so the new model sits at the node's origin whatever
        // its prefab transform was.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        SetAvatar(userProxy.UserInfo.role);
    }

    /// <summary>
    /// Rebuilds the chat ticker from the cached public notices. It keeps at most the newest four,
    /// in their original order, and sums their rendered heights so CreateAllMessage can choose
    /// between the overflow layout and the top-down layout.
    /// </summary>
    public void RollMessage(NotiMsgVo notice)
    {
        ChatProxy chatProxy = AppFacade.Instance.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
        List<ChatNoticeInfo> noticeInfos = chatProxy.PublicMsgCache.noticeList;

        int count = 4;
        ChatNoticeList noticeInfo = new ChatNoticeList();
        // Walks backwards from the newest notice and inserts each one at the front. With six
        // cached notices, indices 2 to 5 are kept in ascending order.
        for (int i = noticeInfos.Count - 1; i >= 0; i--)
        {
            var item = noticeInfos[i];
            noticeInfo.noticeList.Insert(0, item);

            if (noticeInfo.noticeList.Count >= count)
                break;
        }

        if (noticeInfo != null && noticeInfo.noticeList.Count > 0)
        {
            int countInfo = noticeInfo.noticeList.Count;
            float y = 0;
            // Each kept notice is measured on a throwaway instance of its template. Announcements
            // add 5 extra units of spacing on top of their preferred height.
            for (int i = countInfo; i > 0; i--)
            {
                var item = noticeInfo.noticeList[i - 1];
                var text = item.res.text;
                // A notice without text falls back to the localized explanation of its emoji. If
                // the emoji id is unknown, the text stays null.
                if (text == null)
                {
                    var emojiItem = MessageEmojiCfg.GetItem(item.res.emojiId);
                    if (emojiItem != null)
                        text = MultLanguageUtil.Get(emojiItem.emoji_explain);
                }

                // The "announcement" channel uses the template whose text is in a "txt_all" child.
                // Every other channel uses the plain Text template and gets a colored "name："
                // prefix.
                var template = item.res.channel == "announcement" ? m_chatItemTemplate1 : m_chatItemTemplate2;
                Transform messageItem = Transform.Instantiate(template);
                Text contentText = null;
                if (item.res.channel == "announcement")
                {
                    contentText = GoHelper.Get<Text>(messageItem, "txt_all");
                    UIHelper.SetText(contentText, text);

                    y += 5;
                }
                else
                {
                    var userName = item.res.userProfile.name;
                    contentText = messageItem.GetComponent<Text>();
                    var content = MultLanguageUtil.Format(new LanguageVo("<color=#17c1f2>{0}：</color>{1}", string.Empty, string.Empty, string.Empty), new object[] { userName, text });
                    UIHelper.SetText(contentText, content);
                }

                y += contentText.preferredHeight;
                // The measuring instance is destroyed right away. Only CreateAllMessage builds the
                // visible items.
                GameObject.DestroyObject(messageItem.gameObject);

                // 初始化滚动消息队列
                CreateAllMessage(noticeInfo.noticeList, y);
            }
        }
    }

    /// <summary>
    /// Clears the chat content and creates one item per notice. If the summed height reaches the
    /// content's height, items are stacked upward from the template's original y, newest lowest.
    /// Otherwise they are laid out top-down from the content's top edge in list order.
    /// </summary>
    private void CreateAllMessage(List<ChatNoticeInfo> noticeList, float height)
    {
        GoHelper.ClearChild(m_chatContent);
        var cotentRectTransform = m_chatContent.GetComponent<RectTransform>();
        int length = noticeList.Count;
        // Overflow case, e.g. heights 20 and 30 with a base y of -100. Index 1 goes to -100 + 35 =
        // -65, and index 0 goes to -100 + 35 + 25 + 5 = -35.
        if (height >= cotentRectTransform.sizeDelta.y)
        {
            float pos_y = m_chatItemPosY;
            float yy = 0;
            int count1 = length - 1;
            for (int i = count1; i >= 0; i--)
            {
                if (i >= 0)
                {
                    var item = noticeList[i];
                    var text = item.res.text;
                    if (text == null)
                    {
                        var emojiItem = MessageEmojiCfg.GetItem(item.res.emojiId);
                        if (emojiItem != null)
                            text = MultLanguageUtil.Get(emojiItem.emoji_explain);
                    }

                    var template = item.res.channel == "announcement" ? m_chatItemTemplate1 : m_chatItemTemplate2;
                    Transform messageItem = Transform.Instantiate(template);
                    Text contentText = null;

                    messageItem.gameObject.SetActive(true);
                    messageItem.SetParent(m_chatContent);
                    messageItem.localScale = Vector3.one;

                    if (item.res.channel == "announcement")
                    {
                        contentText = GoHelper.Get<Text>(messageItem, "txt_all");
                        UIHelper.SetText(contentText, text);
                    }
                    else
                    {
                        var userName = item.res.userProfile.name;
                        contentText = messageItem.GetComponent<Text>();
                        var content = MultLanguageUtil.Format(new LanguageVo("<color=#17c1f2>{0}：</color>{1}", string.Empty, string.Empty, string.Empty), new object[] { userName, text });
                        UIHelper.SetText(contentText, content);
                    }

                    yy += contentText.preferredHeight + 5;

                    // The oldest item gets 5 extra units above it.
                    if (i == 0)
                        yy += 5;

                    messageItem.localPosition = new Vector3(-170, pos_y + yy);
                }
            }
        }
        else
        {
            // Top-down case, e.g. a content height of 100 with item heights 20 and 30. Index 0
            // sits at 100, index 1 sits at 100 - (20 + 5) = 75, and each item after the first is
            // preceded by a 5-unit gap.
            float pos_y = cotentRectTransform.sizeDelta.y;
            float yy = 0;
            for (int i = 0; i < length; i++)
            {
                if (i >= 0)
                {
                    var item = noticeList[i];
                    var text = item.res.text;
                    if (text == null)
                    {
                        var emojiItem = MessageEmojiCfg.GetItem(item.res.emojiId);
                        if (emojiItem != null)
                            text = MultLanguageUtil.Get(emojiItem.emoji_explain);
                    }

                    var template = item.res.channel == "announcement" ? m_chatItemTemplate1 : m_chatItemTemplate2;
                    Transform messageItem = Transform.Instantiate(template);
                    Text contentText = null;

                    messageItem.gameObject.SetActive(true);
                    messageItem.SetParent(m_chatContent);
                    messageItem.localScale = Vector3.one;

                    if (i > 0)
                        yy += 5;

                    if (item.res.channel == "announcement")
                    {
                        contentText = GoHelper.Get<Text>(messageItem, "txt_all");
                        UIHelper.SetText(contentText, text);
                        messageItem.localPosition = new Vector3(-170, pos_y - yy);
                        yy += contentText.preferredHeight;
                    }
                    else
                    {
                        var userName = item.res.userProfile.name;
                        contentText = messageItem.GetComponent<Text>();
                        var content = MultLanguageUtil.Format(new LanguageVo("<color=#17c1f2>{0}：</color>{1}", string.Empty, string.Empty, string.Empty), new object[] { userName, text });
                        UIHelper.SetText(contentText, content);
                        messageItem.localPosition = new Vector3(-170, pos_y - yy);
                        yy += contentText.preferredHeight;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The mail red dot is shown for any positive count, and the count itself is not displayed.
    /// </summary>
    public void SetMailNun(int num)
    {
        if (m_mailMask != null)
        {
            m_mailMask.gameObject.SetActive(num > 0);
        }
    }

    public void SetSevenLogin(bool show)
    {
        Debug.Log("------ show = " + show);
        if (m_sevenLoginMask != null)
        {
            m_sevenLoginMask.gameObject.SetActive(show);
        }
    }
    public void SetMidautumn(bool show)
    {
        m_midautumnMask.gameObject.SetActive(show);
    }

    /// <summary>
    /// The level text is written only after Awake has found it. Before that the call does nothing.
    /// </summary>
    public void SetLevel(int level)
    {
        if (m_level != null)
        {
            UIHelper.SetText(m_level, level.ToString());
        }
    }

    public void SetVip(bool vip)
    {
        if (m_vip != null)
        {
            m_vip.gameObject.SetActive(vip);
        }
    }

    //设置作背头像
    //头像索引
    public void SetAvatar(int id)
    {
        if (m_avatar != null)
        {
            m_avatar.sprite = AtlasUtil.GetAvatar(id);
        }
    }

    //设置称号
    public void SetTitle(int title)
    {
        if (m_titleContainer != null)
        {
            GoHelper.ClearChild(m_titleContainer);

            GameObject titleAnim = PathUtil.GetTitleGo(TitleCfg.GetImgName(title));
            if (titleAnim)
            {
                titleAnim.transform.SetParent(m_titleContainer);
                titleAnim.transform.localPosition = Vector3.one;
                titleAnim.transform.localScale = Vector3.one;
            }
        }
    }

    public void SetBag(int num)
    {
        if (m_bagMask != null)
        {
            m_bagMask.gameObject.SetActive(num > 0);
        }
    }

    /// <summary>
    /// Looks up the "btn_free" image by name on every call instead of caching it, and shows it for
    /// a positive count.
    /// </summary>
    public void SetOffer(int num)
    {
        var mask = GoHelper.Get<Image>(transform, "btn_free");
        if (mask != null)
        {
            mask.gameObject.SetActive(num > 0);
        }
    }

    /// <summary>
    /// Calls SetActive only when the visibility actually changes.
    /// </summary>
    public void SetTask(int num)
    {
        if (m_taskMask != null && m_taskMask.gameObject.activeSelf != num > 0)
        {
            m_taskMask.gameObject.SetActive(num > 0);
        }
    }

    public void SetSocial(bool show)
    {
        if (m_socialMask != null)
        {
            m_socialMask.gameObject.SetActive(show);
        }
    }

    public void SetSkill(bool show)
    {
        m_skillMask.gameObject.SetActive(show);
    }

    public void SetWork(bool show)
    {
        m_workMask.gameObject.SetActive(show);
    }

    public void SetChange(bool show)
    {
        m_changeMask.gameObject.SetActive(show);
    }

    //是否初次开启
    public bool IsFirstPan()
    {
        return m_panBtn1.gameObject.activeSelf;
    }

    public void SetChat(bool show)
    {
        m_imgChatTips.gameObject.SetActive(show);
    }

    //设置奖励泡泡显示图片
    public void SetBoon(bool tips)
    {
        UpdateBubble();

        //奖励动画
        if (m_boonAnim == null)
            return;

        // With tips set, the boon icon plays the jump animation and shows its red dot. Otherwise
        // it returns to the normal animation and hides the dot.
        m_boonAnim.Play(tips ? "Anim_bntimg_jump" : "Anim_bntimg_normal");
        m_boonMask.gameObject.SetActive(tips);
    }

    //设置摇钱树泡泡显示图片
    public void SetMoneyTree(bool tips)
    {
        UpdateBubble();
        //摇钱树动画
        if (m_moneyTreeAnim == null)
            return;

        m_moneyTreeAnim.Play(tips ? "Anim_bntimg_jump" : "Anim_bntimg_normal");
        m_moneyTreeAnim.gameObject.SetActive(tips);
    }

    //设置公会小红点
    public void SetGuildTips(bool tips)
    {
        m_laborMask.gameObject.SetActive(tips);
    }

    /// <summary>
    /// The "more" dot is toggled only on a change, while the activity dot is set on every call.
    /// Both follow the same flag.
    /// </summary>
    public void SetTipsMore(bool tips)
    {
        if (m_moreMask != null && m_moreMask.gameObject.activeSelf != tips)
        {
            m_moreMask.gameObject.SetActive(tips);
        }

        if (m_activityMask != null)
        {
            m_activityMask.gameObject.SetActive(tips);
        }
    }

    //设置昵称
    public void SetName(string name)
    {
        if (m_name != null)
        {
            UIHelper.SetText(m_name, name);
        }
    }

    public void SetStrengthNum(int num)
    {
        UIHelper.SetText(m_txtStengthNum, num.ToString());
    }

    //设置经验
    public void SetExp()
    {
        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        var user = userProxy.UserInfo;
        if (user.level >= servCfgProxy.Cfg.User.max_level)
        {
            m_exp.fillAmount = 1;
        }
        else
        {
            var mxp = servCfgProxy.GetLeveMaxExp(user.level + 1);
            m_exp.fillAmount = (user.exp > 0 && mxp > 0 ? (float)user.exp / (float)mxp : 0.01f);
        }
    }

    /// <summary>
    /// Starts the countdown on the sale icon's time text, switching to the moon girl node's text
    /// when the store has that offer. A deadline already in the past shows the over text and hides
    /// both sale icons at once.
    /// </summary>
    public void SetSaleTimes(int expireDateline)
    {
        if (m_saleNode == null)
        {
            Debug.Log("------------- m_saleNode is null ");
            return;
        }

        var limitTime = GoHelper.Get<TMPro.TextMeshProUGUI>(m_saleNode, "txt_time_sale");
        var storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        if (storeProxy.HasMoonGirl())
        {
            limitTime = GoHelper.Get<TMPro.TextMeshProUGUI>(m_moonGirlNode, "txt_time_sale");
        }

        // The timer component is reused across calls, and assigning SecondCallback replaces any
        // callback from an earlier call.
        var timerHelper = limitTime.GetComponent<TimerHelper>();
        if (timerHelper == null)
        {
            timerHelper = limitTime.gameObject.AddComponent<TimerHelper>();
        }

        // Remaining seconds are the expiry deadline minus the current server time, e.g. 1000 - 400
        // = 600.
        int leftTime = expireDateline - TJTimeMgr.Instance.GetServerTime();

        timerHelper.SecondCallback = (timeCb) =>
        {
            // At zero the text switches to the over label and the hall is asked to refresh its
            // sale info. The icon is not hidden here.
            if (timeCb <= 0)
            {
                UIHelper.SetText(limitTime, I18nCfg.GetI18n("txt_cup_over"));
                AppFacade.Instance.SendNotification("VIEW_HALL_UPDATE_SALE_INFO");
            }
        };
        if (leftTime >= 0)
        {
            timerHelper.SetBegin(leftTime, true);
            timerHelper.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
        }
        else
        {
            UIHelper.SetText(limitTime, I18nCfg.GetI18n("txt_cup_over"));
            SetSaleIcon(false);
        }
    }

    /// <summary>
    /// Hides both sale nodes and then, when active, shows exactly one of them: the moon girl node
    /// if the store has that offer, or the plain sale node otherwise.
    /// </summary>
    public void SetSaleIcon(bool isActive)
    {
        m_saleNode.gameObject.SetActive(false);
        m_moonGirlNode.gameObject.SetActive(false);
        if (isActive)
        {
            var storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            bool hasMoonGirl = storeProxy.HasMoonGirl();

            if (hasMoonGirl)
            {
                m_moonGirlNode.gameObject.SetActive(true);
            }
            else
            {
                m_saleNode.gameObject.SetActive(true);
            }
        }
    }

    public void SetSevenLoginIcon(bool isActive)
    {
        if (uiSevenLoginBtn != null)
        {
            uiSevenLoginBtn.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// The red dot changes only when both the money tree button and its dot were found.
    /// </summary>
    public void SetMoneyTreeTips(bool isActive)
    {
        if (m_moneyTreeBtn != null && m_moneyTreeMask != null)
        {
            m_moneyTreeMask.gameObject.SetActive(isActive);
        }
    }
    /// <summary>
    /// Shows or hides the money tree button, then counts down to the deadline on its time text. A
    /// remaining time of zero or less hides the button even when isActive is true, and the timer
    /// hides it again when the count reaches zero.
    /// </summary>
    public void SetMoneyTreeIcon(bool isActive, int dateline)
    {
        if (m_moneyTreeBtn != null)
        {
            m_moneyTreeBtn.gameObject.SetActive(isActive);
            var limitTime = GoHelper.Get<TMPro.TextMeshProUGUI>(m_moneyTreeBtn.transform, "txt_time_sale");
            var timerHelper = limitTime.GetComponent<TimerHelper>();
            if (timerHelper == null)
            {
                timerHelper = limitTime.gameObject.AddComponent<TimerHelper>();
            }

            int leftTime = dateline - TJTimeMgr.Instance.GetServerTime();
            timerHelper.SecondCallback = (timeCb) =>
            {
                if (timeCb <= 0)
                {
                    m_moneyTreeBtn.gameObject.SetActive(false);
                }
            };
            if (leftTime > 0)
            {
                timerHelper.SetBegin(leftTime, true);
                timerHelper.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
            }
            else
            {
                m_moneyTreeBtn.gameObject.SetActive(false);
            }
        }
    }

    public void SetMidautumnIcon(bool isActive)
    {
        if (uiMindAutumnBtn != null)
        {
            uiMindAutumnBtn.gameObject.SetActive(isActive);
        }
    }

    public void OnMaintenanceMsg(string msg)
    {

    }

    /// <summary>
    /// Offers a renewal dialog at most once per local calendar day. The dialog appears when the
    /// current role's remaining time is strictly between 0 and 86400 and at least one of its
    /// currency templates comes from the "store" source. The day is compared as "yyyy-MM-dd"
    /// strings of the server time and the stored last-prompt time.
    /// </summary>
    void ShowRoleBuy()
    {
        var viewName = "UI_RoleBuy";
        var serverDate = TimeHelper.GetLocalDateTimeFromUtc(TJTimeMgr.Instance.GetServerTime()).ToString("yyyy-MM-dd");
        var sessionDate = TimeHelper.GetLocalDateTimeFromUtc(SettingUtil.GetLastUnautoTipsTime(viewName)).ToString("yyyy-MM-dd");
        var sameDate = serverDate == sessionDate ? true : false;

        if (!sameDate)
        {
            var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            var roleCfg = servCfgProxy.Cfg.role;

            var userPorxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            var roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;

            var roleType = userPorxy.UserInfo.role;
            var role = roleProxy.GetRole(roleType);
            var roleTempleteCfg = roleCfg.GetRoleTempate(roleType);

            bool inSell = false;
            // Stops at the first template whose source type is "store". Templates with a null
            // source are skipped.
            foreach (RoleCurrencyTemplateVo item in roleTempleteCfg.template)
            {
                if (item.source != null && item.source.type == "store")
                {
                    inSell = true;
                    break;
                }
            }

            if (role.GetRoleRemainTime() > 0 && role.GetRoleRemainTime() < 86400 && inSell)
            {
                MessageBoxCallback reqData = new MessageBoxCallback();
                var text = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_renewal_to_buy"), RoleCfg.GetName(roleType));
                reqData.content = MultLanguageUtil.Get(text);

                // The left button only closes the box. The right button opens the role purchase
                // view with this role's template config.
                reqData.leftBtnCb = () =>
                {
                    return;
                };

                reqData.rightName = I18nCfg.GetI18nWithLang("txt_renewal");
                reqData.rightBtnCb = () =>
                {
                    UIMgr.Instance.Show<RoleBuyView>(roleTempleteCfg);
                };

                UIMgr.Instance.Show<MessageBoxView>(reqData);

                // The prompt time is stored only when the dialog is actually shown, so a day on
                // which no prompt appears does not use up that day's prompt.
                SettingUtil.SetLastUnautoTipsTime(viewName, TJTimeMgr.Instance.GetServerTime());
            }
        }
    }

    /// <summary>
    /// Finds the named TButton under the given node, adds the callback, and hides its "img_tips"
    /// child. That hidden image, possibly null, is returned as the button's red dot. The button
    /// itself must exist, because its onClick is accessed without a check.
    /// </summary>
    private Image AddBtnEvent(Transform tran, string strName, UnityAction callback)
    {
        TButton tbtn = GoHelper.Get<TButton>(tran, strName);
        tbtn.onClick.AddListener(callback);
        Image imgTips = GoHelper.Get<Image>(tbtn.transform, "img_tips");
        if (imgTips != null)
            imgTips.gameObject.SetActive(false);

        return imgTips;
    }

    /// <summary>
    /// Creates the polling sequence once. While m_seq is non-null, further calls return without
    /// creating another one.
    /// </summary>
    void ActiveUpdate()
    {
        if (m_seq == null)
        {
            m_seq = DOTween.Sequence();
            m_seq.SetLoops(-1);
            m_seq.OnUpdate(() =>
            {
                UpdateTime();
            });
        }
    }
    /// <summary>
    /// Polls the current job. When no job exists or its time is zero, the sequence is killed and
    /// cleared. Otherwise a work info request goes out only when the minute component of the
    /// remaining time differs from the last request's. For example, 125 s and 130 s both give 2, so
    /// nothing is sent, while 119 s gives 1 and triggers a request. Since m_preLeftTime starts at
    /// 0, the first tick with time left over a minute sends one request.
    /// </summary>
    void UpdateTime()
    {
        WorkProxy workProxy = AppFacade.Instance.RetrieveProxy(WorkProxy.NAME) as WorkProxy;

        WorkInfo workInfo = workProxy.GetWorkingInfo();
        int leftTime = 0;
        if (workInfo != null)
        {
            leftTime = workProxy.GetWorkLeftTime((WorkType)workInfo.typeId);
        }

        if (leftTime == 0)
        {
            m_seq.Kill();
            m_seq = null;
            return;
        }

        // TimeSpan.Minutes is the minute component only, so 3725 s (1 h 2 min 5 s) gives 2, not
        // 62.
        TimeSpan t = new TimeSpan(0, 0, leftTime);
        int mm = t.Minutes;
        TimeSpan pt = new TimeSpan(0, 0, m_preLeftTime);
        int pmm = pt.Minutes;
        if (mm == pmm || leftTime == 0)
        {
            return;
        }

        m_preLeftTime = leftTime;
        workProxy.WorkInfoReq();
    }

    void UpdateBubble()
    {
        if (m_bubbleView != null)
        {
            m_bubbleView.OnInit();
        }
    }

    void BindSettingClick()
    {
        uiSettingBtn = GoHelper.Get<TButton>(transform, "btn_set");
        if (uiSettingBtn != null)
        {
            uiSettingBtn.onClick.AddListener(() =>
            {
                UIMgr.Instance.Show<SettingView>();
            });
        }
    }

    void BindCoinClick()
    {
        Transform bg = GoHelper.Get<Transform>(transform, "img_bg_coin");
        if (bg == null)
        {
            return;
        }

        uiCoinBtn = GoHelper.Get<TButton>(bg, "btn_add");
        uiCoinBtn.onClick.AddListener(() =>
        {
            if (UIPath != PathUtil.GetUIPath("ui_hall"))
            {
                Hide();
            }

            UIMgr.Instance.Show<StoreView>(enStoreTab.Item);
        });
    }

    void BindGemClick()
    {
        Transform bg = GoHelper.Get<Transform>(transform, "img_bg_gem");
        if (bg == null)
        {
            return;
        }

        uiGemBtn = GoHelper.Get<TButton>(bg, "btn_add");
        uiGemBtn.onClick.AddListener(() =>
        {
            if (UIPath != PathUtil.GetUIPath("ui_hall"))
            {
                Hide();
            }

            UIMgr.Instance.Show<StoreView>(enStoreTab.Purchase);
        });
    }

    private void OnClickBtnCup()
    {
        UIMgr.Instance.Show<CupView>();
    }

    public override void OnkeyDownBack()
    {
    }

    // window foreground
    public override void OnPopfront()
    {
        base.OnPopfront();
    }

    // window in background
    public override void OnBackground()
    {
        base.OnBackground();

        entranceType = GameConst.EntranceType.type_none;
    }

    /// <summary>
    /// The order matters here. The notification hands this view to the hall command, and the
    /// InitAwake* calls then cache every widget the setters and Active use. InitAwakeMiddle in
    /// particular must run before Active, which calls m_bubbleView without a null check.
    /// </summary>
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // Attaches ScreenSafeAreaAdapter to the view's root object.
        go.AddComponent<ScreenSafeAreaAdapter>();
        AppFacade.Instance.SendNotification("COMMAND_HALL", this);

        this.InitAwakeTop();
        this.InitAwakeMiddle();
        this.InitAwakeButtom();
        this.InitAwakeWork();
        this.InitAwakeRight();
        this.InitAwakeLeft();

        // Runs after the widget lookups, so the renewal check happens once per Awake rather than
        // on every Active.
        ShowRoleBuy();
    }

    public override void Active()
    {
        base.Active();
        entranceType = GameConst.EntranceType.type_none;
        // Data sets the entrance type only when it is exactly of type EntranceType. Any other data
        // leaves type_none.
        if (Data != null && Data.GetType() == typeof(GameConst.EntranceType))
        {
            entranceType = (GameConst.EntranceType)Data;
        }
        MgrHelper.Game.State = enGameState.Hall;
        MgrHelper.Sound.PlayBgMusic(10, true);

        AppFacade.Instance.SendNotification("VIEW_HALL_INIT_VIEW");
        AppFacade.Instance.SendNotification("VIEW_HALL_TASK_TIPS_NUM");
        AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        // Both notifications carry the first-open flag before it is cleared below.
        AppFacade.Instance.SendNotification("VIEW_HALL_ACTIVE", m_bFirstOpen);
        AppFacade.Instance.SendNotification("VIEW_HALL_SEND_SYS_MSG", m_bFirstOpen);

        SingletonMonoBehaviour<UIMgr>.Instance.Close<LoadingView>();
        SingletonMonoBehaviour<UIMgr>.Instance.Close<ClassicTableView>();

        // The bubble view also gets the flag before it is cleared. After this line, later
        // activations pass false.
        m_bubbleView.OnInit(m_bFirstOpen);
        m_bFirstOpen = false;

        DealWithBtnCup();
        DealWithWorkInfo();
        ChangeRole();

        SingletonMonoBehaviour<UIMgr>.Instance.Show<MarqueeView>();
        SingletonMonoBehaviour<UIMgr>.Instance.Show<UITopView>();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    /// <summary>
    /// The close notification is sent before the base hide runs. The top bar is closed only if its
    /// mediator reports being active.
    /// </summary>
    public override void Hide()
    {
        AppFacade.Instance.SendNotification("VIEW_HALL_CLOSE");
        base.Hide();

        PopWindowMgr.Instance.OnClose();

        entranceType = GameConst.EntranceType.type_none;

        UITopMediator uiTopMediator = AppFacade.Instance.RetrieveMediator("UITopMediator") as UITopMediator;
        if (uiTopMediator != null && uiTopMediator.IsActive())
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Close<UITopView>();
        }
    }

    /// <summary>
    /// Caches the top bar widgets and empties the role node so ChangeRole starts from a clean
    /// parent. The mail button clears its own red dot when clicked.
    /// </summary>
    private void InitAwakeTop()
    {
        m_nodeTop = GoHelper.Get<Transform>(transform, "node_top");
        m_nodeRole = GoHelper.Get<Transform>(transform, "role_boy_3");
        GoHelper.ClearChild(m_nodeRole);
        m_name = GoHelper.Get<Text>(m_nodeTop, "txt_name");
        m_avatar = GoHelper.Get<CircleImage>(m_nodeTop, "img_avatar");
        m_exp = GoHelper.Get<Image>(m_nodeTop, "img_exp_fill");
        m_level = GoHelper.Get<TMPro.TextMeshProUGUI>(m_nodeTop, "txt_lv");
        m_titleContainer = GoHelper.Get<Transform>(m_nodeTop, "img_bg_title");
        m_vip = GoHelper.Get<Image>(m_nodeTop, "img_bg_vip");
        m_txtStengthNum = GoHelper.Get<TMPro.TextMeshProUGUI>(m_nodeTop, "txt_strength_num");

        //显示用户信息
        TButton btnVip = GoHelper.Get<TButton>(transform, "node_info");
        btnVip.onClick.AddListener(() =>
        {
            UIMgr.Instance.Show<UserInfoView>();
        });

        //显示邮件
        m_mailMask = AddBtnEvent(m_nodeTop, "btn_mail", () =>
        {
            UIMgr.Instance.Show<MailView>();
            m_mailMask.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Wires the two bottom panels. The second panel starts hidden, is toggled by the change
    /// button, and is hidden again whenever one of its buttons opens a view.
    /// </summary>
    private void InitAwakeButtom()
    {
        m_panBtn1 = GoHelper.Get<Transform>(transform, "node_bottom");
        m_panBtn2 = GoHelper.Get<Transform>(transform, "btn_bottom_2");

        TButton btnPan2 = GoHelper.Get<TButton>(m_panBtn2, "btn_img_hall");
        btnPan2.onClick.AddListener(() =>
        {
            m_panBtn2.gameObject.SetActive(false);
        });



        //显示排行榜
        m_rankMask = AddBtnEvent(m_panBtn2, "btn_rank", () =>
        {
            UIMgr.Instance.Show<RankView>();
            m_panBtn2.gameObject.SetActive(false);
        });

        //显示公会内容
        m_laborMask = AddBtnEvent(m_panBtn2, "btn_guild", () =>
        {
            UIMgr.Instance.Show<GuildView>();
            m_panBtn2.gameObject.SetActive(false);
        });
        // The guild dot starts hidden, the same state AddBtnEvent already leaves it in.
        m_laborMask.gameObject.SetActive(false);

        //显示社交
        m_socialMask = AddBtnEvent(m_panBtn2, "btn_social", () =>
        {
            UIMgr.Instance.Show<SocialView>();
            m_panBtn2.gameObject.SetActive(false);
        });

        //显示技能
        m_skillMask = AddBtnEvent(m_panBtn2, "btn_skill", () =>
        {
            UIMgr.Instance.Show<SkillView>();
            m_panBtn2.gameObject.SetActive(false);
        });

        //显示合成
        var btnComposite = GoHelper.Get<TButton>(transform, "btn_composite");
        // The composite button's tip is looked up on its own and hidden, and it is not kept for
        // later setters.
        var imgTips = GoHelper.Get<Transform>(btnComposite.transform, "img_tips");
        btnComposite.onClick.AddListener(() =>
        {
            UIMgr.Instance.Show<CompoundView>();
            m_panBtn2.gameObject.SetActive(false);
        });
        imgTips.gameObject.SetActive(false);


        //聊天
        m_nodeChat = GoHelper.Get<Transform>(transform, "img_chat_info");
        m_imgChatArrow = GoHelper.Get<Image>(transform, "img_chat_arrow");
        m_imgChatTips = GoHelper.Get<Image>(m_nodeChat, "img_tips");
        m_chatContent = GoHelper.Get<Transform>(m_nodeChat, "content");

        // The two chat templates are found before the content is cleared. Their original y is
        // taken while they are still children of the content.
        m_chatItemTemplate1 = GoHelper.Get<Transform>(m_chatContent, "all");
        m_chatItemTemplate2 = GoHelper.Get<Transform>(m_chatContent, "txt_notice");
        m_chatItemPosY = m_chatItemTemplate1.transform.localPosition.y;
        // The templates are moved under the shared template root so that clearing the content does
        // not destroy them, and CreateAllMessage can keep instantiating them.
        m_chatItemTemplate1.SetParent(varBridge.ViewTemplateRoot);
        m_chatItemTemplate2.transform.SetParent(varBridge.ViewTemplateRoot);

        GoHelper.ClearChild(m_chatContent);

        m_imgChatTips.gameObject.SetActive(false);
        // The chat content itself acts as the button that opens the chat view.
        TButton btnChat = m_chatContent.GetComponent<TButton>();
        btnChat.onClick.AddListener(() =>
        {
            UIMgr.Instance.Show<ChatView>();
        });

        //商城
        AddBtnEvent(m_panBtn1, "btn_store", () =>
        {
            UIMgr.Instance.Show<StoreView>(enStoreTab.Coin);
        });

        //显示任务
        m_taskMask = AddBtnEvent(m_panBtn1, "btn_task", () =>
        {
            UIMgr.Instance.Show<TaskView>();
        });

        //显示打工
        m_workMask = AddBtnEvent(m_panBtn1, "btn_work", () =>
        {
            UIMgr.Instance.Show<WorkView>();
        });

        //显示背包
        m_bagMask = AddBtnEvent(m_panBtn1, "btn_bag", () =>
        {
            UIMgr.Instance.Show<BagView>();
        });

        //切换面板
        m_changeMask = AddBtnEvent(m_panBtn1, "btn_change", () =>
        {
            // Toggles the second panel and asks the hall to refresh its info.
            m_panBtn2.gameObject.SetActive(!m_panBtn2.gameObject.activeSelf);
            AppFacade.Instance.SendNotification("ui_VIEW_HALL_UPDATE_INFO");
        });

        m_panBtn2.gameObject.SetActive(false);
    }

    private void InitAwakeWork()
    {
        m_work = GoHelper.Get<Transform>(transform, "img_work_tips");
        m_txtWorkTime = GoHelper.Get<TMPro.TextMeshProUGUI>(m_work, "txt_work_time");
        m_txtWorkCoin = GoHelper.Get<TMPro.TextMeshProUGUI>(m_work, "txt_coin_work_num");
    }

    /// <summary>
    /// The money tree button and its dot both start hidden until SetMoneyTreeIcon and
    /// SetMoneyTreeTips show them. Both cup widgets, the hot button and the "btn_check2" button
    /// inside the static cup image, open the cup view.
    /// </summary>
    private void InitAwakeRight()
    {
        var btnNodeRight = GoHelper.Get<Transform>(transform, "node_right");

        // The same "btn_moneytree" object is fetched here as a Button for showing and hiding, and
        // again by AddBtnEvent for its click handler and red dot.
        m_moneyTreeBtn = GoHelper.Get<Button>(btnNodeRight, "btn_moneytree");
        m_moneyTreeMask = AddBtnEvent(btnNodeRight, "btn_moneytree", () =>
        {
            UIMgr.Instance.Show<MoneyTreeView>();
        });
        m_moneyTreeMask.gameObject.SetActive(false);
        m_moneyTreeBtn.gameObject.SetActive(false);

        //快速开始
        AddBtnEvent(btnNodeRight, "btn_start", () =>
        {
            AppFacade.Instance.SendNotification("VIEW_HALL_QUICK_PLAY");
        });

        //打开大厅
        AddBtnEvent(btnNodeRight, "btn_game_hall", () =>
        {
            UIMgr.Instance.Show<SelectGameView>();
        });

        m_imgCupHot = GoHelper.Get<Image>(btnNodeRight, "img_bg_hot");
        m_imgCup = GoHelper.Get<Image>(btnNodeRight, "img_bg_coronary");
        m_txtChampion = GoHelper.Get<Text>(btnNodeRight, "txt_coronary");
        m_txtChampionName = GoHelper.Get<Text>(btnNodeRight, "txt_name_2");



        m_btnCup = GoHelper.Get<TButton>(btnNodeRight, "btn_cup");
        m_txtCup = GoHelper.Get<TMPro.TextMeshProUGUI>(m_btnCup, "txt_cup");

        TButton btnCheck2 = GoHelper.Get<TButton>(m_imgCup, "btn_check2");
        btnCheck2.onClick.AddListener(OnClickBtnCup);
        m_btnCup.onClick.AddListener(OnClickBtnCup);
    }

    /// <summary>
    /// Wires the left column's feature buttons. The seven-login dot starts hidden and the festival
    /// button starts hidden. The sale and moon girl nodes are looked up by name from the view root
    /// so SetSaleIcon can toggle them.
    /// </summary>
    private void InitAwakeLeft()
    {
        var btnLeft = GoHelper.Get<Transform>(transform, "node_left");

        //7日签到
        uiSevenLoginBtn = GoHelper.Get<Button>(btnLeft, "btn_signreward");
        uiSevenLoginBtn.onClick.AddListener(() =>
        {
            UIMgr.Instance.Show<SevenLoginView>();
        });
        m_sevenLoginMask = GoHelper.Get<Image>(uiSevenLoginBtn.transform, "img_tips");
        m_sevenLoginMask.gameObject.SetActive(false);


        // The boon icon starts in its normal animation state. The same animator is fetched and
        // played again further down.
        m_boonAnim = GoHelper.Get<Animator>(btnLeft, "img_boon");
        m_boonAnim.Play("Anim_bntimg_normal");

        //显示福利
        m_boonMask = AddBtnEvent(btnLeft, "btn_boon", () =>
        {
            UIMgr.Instance.Show<BoonView>();
        });

        //每日buff
        m_btnDailyBuff = GoHelper.Get<TButton>(btnLeft, "btn_daily_buff");
        m_btnDailyBuff.onClick.AddListener(() => UIMgr.Instance.Show<DailyBuffView>());

        //显示月卡
        AddBtnEvent(btnLeft, "btn_month_card", () =>
        {
            UIMgr.Instance.Show<MonthCardView>();
        });

        //显示vip
        AddBtnEvent(btnLeft, "btn_vip", () =>
        {
            UIMgr.Instance.Show<VipView>();
        });

        //显示限时礼包
        AddBtnEvent(btnLeft, "btn_sale", () =>
        {
            UIMgr.Instance.Show<SaleView>();
        });

        m_saleNode = GoHelper.Get<Transform>(transform, "btn_sale");

        //显示月卡限时礼包
        AddBtnEvent(btnLeft, "btn_activity", () =>
        {
            UIMgr.Instance.Show<MoonGirlView>();
        });
        m_moonGirlNode = GoHelper.Get<Transform>(transform, "btn_activity");

        Animator anim = GoHelper.Get<Animator>(btnLeft, "img_boon");
        anim.Play("Anim_bntimg_normal");

        m_roleMask = AddBtnEvent(transform, "btn_role", () =>
        {
            UIMgr.Instance.Show<RoleView>();
        });

        m_treasureMask = AddBtnEvent(transform, "btn_treasure", () =>
        {
            UIMgr.Instance.Show<TreasureView>();
        });


        uiMindAutumnBtn = GoHelper.Get<TButton>(transform, "btn_Festival");
        m_midautumnMask = AddBtnEvent(transform, "btn_Festival", () =>
        {
            UIMgr.Instance.Show<MidautumnView>();
        });
        uiMindAutumnBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Takes the BubbleView on the bubble node, adding one if the prefab lacks it, so m_bubbleView
    /// is non-null once Awake finishes.
    /// </summary>
    private void InitAwakeMiddle()
    {
        Transform body = GoHelper.Get<Transform>(transform, "node_role");
        Transform bubble = GoHelper.Get<Transform>(body, "node_bubble");
        m_bubbleView = bubble.GetComponent<BubbleView>();
        if (m_bubbleView == null)
        {
            m_bubbleView = bubble.gameObject.AddComponent<BubbleView>();
        }
    }

}
