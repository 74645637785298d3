/*
 * Shows a cup champion's message board: the host's avatar, level and name, a scrolling list of
 * messages with like buttons, and an input for posting. Data comes from CupProxy.m_messageBoard,
 * which must be filled before the view is shown. Each Active call clears the input and the list,
 * fills in the host info, then installs the row callback and rebuilds the list after a short
 * delay. Posting and liking go through CupProxy requests, whose callbacks refresh the list or the
 * like count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/*
赛冠军留言板
 */
public class CupMessageBoardView : UIView
{
    Transform content;
    Button avatarBtn;

    Image m_imgAvatar;
    TMPro.TextMeshProUGUI m_txtLv;
    Text m_txtName;
    Transform m_svContent;
    ScrollDynamicContent m_dynamicContent;
    InputField m_inputField;
    TButton m_btnSend;

    public CupMessageBoardView() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_CupMessage";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    void ShowMyInfo()
    {
        UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        RaceHost host = cupProxy.m_messageBoard.host;
        enCupRaceStage showingRaceStage = cupProxy.m_cupRaceStage;

        

        LanguageVo lang = new LanguageVo();
        

        if (cupProxy.GetRaceStage(host.status) == enCupRaceStage.FinalRace)
        {
            lang = I18nCfg.GetI18n("txt_birkin");
        }
        else
        {
            lang = I18nCfg.GetI18n("txt_integral");
        }

        lang = MultLanguageUtil.AppendStr(lang, "：");


        m_imgAvatar.sprite = AtlasUtil.GetAvatar((RoleId)host.profile.role);
        string sLv = host.profile.level.ToString();
        string sName = host.profile.name;

        // Level and name are not localized, so the same string fills all four language slots of
        // the LanguageVo.
        UIHelper.SetText(m_txtLv, new LanguageVo(sLv, sLv, sLv, sLv));
        UIHelper.SetText(m_txtName, new LanguageVo(sName, sName, sName, sName));

    }



    void ShowMessageList()
    {
        CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        List<CupRaceMessageBoardInfo> list = cupProxy.m_messageBoard.messageList;

        // The callback captures the proxy's own message list, so messages the proxy appends later
        // appear when the list is initialized again.
        m_dynamicContent.initItemView = delegate (int nIndex, Transform item)
        {
            // Guards against the scroll content asking for an index outside the list; in that case
            // the row is left unfilled.
            if (nIndex < 0 || nIndex >= list.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            item.gameObject.SetActive(true);
            CupRaceMessageBoardInfo vo = list[nIndex];
            
            Text txtName = GoHelper.Get<Text>(item, "txt_name_2", false);
            Text txtMessage = GoHelper.Get<Text>(item, "txt_integral_content", false);
            Button btnPraise = GoHelper.Get<Button>(item, "btn_praise", false);
            Text txtNum = GoHelper.Get<Text>(item, "txt_praise_num", false);
      
            string sName = vo.profile.name;
            string sMessage = vo.message;
            string likeNum = vo.like.ToString();

            UIHelper.SetText(txtName, sName);
            UIHelper.SetText(txtMessage, sMessage);
            UIHelper.SetText(txtNum, likeNum);

            // Rows are reused, so old listeners are removed before this message is bound;
            // otherwise one tap could like several messages.
            btnPraise.onClick.RemoveAllListeners();
            btnPraise.onClick.AddListener(() =>
            {
                // Liking one's own message, or a message already in likeList, is refused with a
                // tip before any request is sent.
                if (userProxy.UserInfo.uid == vo.profile.uid)
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_self_like"));
                    return;
                }

                if (cupProxy.IsLiked(vo.messageId))
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_already_like"));
                    return;
                }

                // On success the proxy increments the like count of the matching list entry. vo is
                // taken from that same list, so reading vo.like afterward gives the new count.
                cupProxy.RaceMessageLikeReq(vo.messageId, () =>
                {
                    cupProxy.LikeBoardMessage(vo);
                    string likeStr = vo.like.ToString();
                    UIHelper.SetText(txtNum, likeStr);
                });
            });
        };

        // Init is deferred by 0.1 seconds with a DOTween sequence. On completion the scroll snaps
        // to the bottom (vertical normalized position 0) and rows are built for the current
        // message count.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.1f);
        seq.OnComplete(delegate() {
            ScrollRect scroll = m_svContent.GetComponent<ScrollRect>();
            scroll.verticalNormalizedPosition = 0;
            m_dynamicContent.Init(list.Count);
        });
    }

    void OnClickSend()
    {
        CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
        UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
        RaceHost host = cupProxy.m_messageBoard.host;
        String content = m_inputField.text;

        // Checks run in order: the host cannot post on their own board, then text over 50
        // characters is refused, then empty text is refused. Only text of 1 to 50 characters from
        // another player is sent.
        if (host.uid == userProxy.UserInfo.uid)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_not_leave_message"));
        }
        else if (content.Length > 50)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_leave_message_limit"));
        }
        else if (content.Length == 0)
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_cont_empty_tips"));
            return;
        }
        else
        {
            // The text is passed when the request is made, so clearing the input just afterward
            // does not change what is sent. The input clears before the server answers, and the
            // list refreshes only on success.
            cupProxy.RaceLeaveMessageReq(cupProxy.m_messageBoard.host.uid, m_inputField.text, () =>
            {
                ShowMessageList();
            });

            m_inputField.text = string.Empty;
        }
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    public override void Active()
    {
        base.Active();
        Reset();
        ShowMyInfo();
        ShowMessageList();
    }

    /// <summary>
    /// Init(0) empties the list, so the previous board's rows do not show during the 0.1-second
    /// wait before ShowMessageList rebuilds it.
    /// </summary>
    void Reset()
    {
        m_inputField.text = string.Empty;
        m_dynamicContent.Init(0);
    }
       

    void BindWidgets()
    {
        content = transform.Find("node_content");

        m_imgAvatar = GoHelper.Get<Image>(transform, "img_avatar", false);

        avatarBtn = content.Find("node_play/img_bg_avatar").GetComponent<Button>();

        avatarBtn.onClick.RemoveAllListeners();
        // Tapping the host avatar opens the player's own info view if they are the host; otherwise
        // it opens the other-player view for the host's uid.
        avatarBtn.onClick.AddListener(() =>
        {
            CupProxy cupProxy = (CupProxy)AppFacade.Instance.RetrieveProxy(CupProxy.NAME);
            UserProxy userProxy = (UserProxy)AppFacade.Instance.RetrieveProxy(UserProxy.NAME);
            RaceHost host = cupProxy.m_messageBoard.host;

            if (userProxy.UserInfo.uid == host.uid)
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<UserInfoView>();
            }
            else
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<OtherPlayerInfoView>(host.uid);
            }
        });

        m_txtLv = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_lv_play", false);
        m_txtName = GoHelper.Get<Text>(transform, "txt_name", false);

        m_svContent = GoHelper.Get<Transform>(transform, "sv_message", false);
        m_dynamicContent = GoHelper.Get<ScrollDynamicContent>(m_svContent, "content_message", false);
        m_dynamicContent.goItemPrefab.gameObject.SetActive(false);

        m_inputField = GoHelper.Get<InputField>(transform, "InputField", false);
        m_btnSend = GoHelper.Get<TButton>(transform, "btn_message_1", false);
        // The send listener is added once in Awake rather than in Active, so reopening the view
        // does not stack handlers.
        m_btnSend.onClick.AddListener(OnClickSend);
    }



    public override void Hide()
    {
        base.Hide();
    }

}
