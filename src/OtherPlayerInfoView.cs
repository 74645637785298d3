/*
 * Shows another player's profile in a popup. The constructor registers the profile and destroy
 * commands, and Awake sends the profile command with the view, binds the widgets and blanks them.
 * Active opens the popup, starts a looping DOTween sequence used as a per-frame timer, and
 * requests the profile. SetData fills every field, sets up the blacklist, add-friend and
 * private-chat buttons, and marks data as received, which stops the timer. If no data arrives
 * within 4 seconds, a loading panel replaces the content. Hide fades out, then sends the destroy
 * command, destroys the UI, clears memory and stops the timer.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;
using TMPro;

#endregion

public class OtherPlayerInfoView : UIView
{


    #region Widgets

    private Text m_name;
    private Text m_uid;

    private Transform m_panTitle;
    private Text m_level;

    private TextMeshProUGUI m_coin;
    private TextMeshProUGUI m_winCount;
    private TextMeshProUGUI m_loseCount;
    private TextMeshProUGUI m_disconnectCount;
    private TextMeshProUGUI m_last100WinRate;
    private TextMeshProUGUI m_giftPoint;
    private Text m_txtGuildName;
    private Image m_imgVip;

    private Transform m_panRole;

    private TButton m_btnBlack;
    private TButton m_btnAddFriend;
    private TButton m_btnPrivate;

    /// <summary>
    /// Added as a component during BindWidgets and initialised there, before SetData calls
    /// ShowAllEquipTreasure on it.
    /// </summary>
    private TreasureContentView m_treasureView;


    private Transform loadingTrans;
    private Transform subContent;

    #endregion

    /// <summary>
    /// Seconds added up by UpdateTime while the timer sequence runs; the loading panel appears once
    /// this passes 4.
    /// </summary>
    float dataDelayTimeRecord;
    /// <summary>
    /// An empty sequence that loops forever and exists only to run UpdateTime every frame; KillSeq
    /// stops it and sets it to null.
    /// </summary>
    private Sequence m_seq;

    /// <summary>
    /// Cleared in Active and set in SetData. Once true, the loading panel is no longer shown and
    /// the timer is killed.
    /// </summary>
    private bool hasReceiveData;
    public OtherPlayerInfoView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_OtherPlayerInfo";
        UIPath = PathUtil.GetUIPath(UIName);

        AppFacade.Instance.RegisterCommand("COMMAND_USER_DETAIL_PROFILE", typeof(OtherPlayerInfoCommand));
        AppFacade.Instance.RegisterCommand("COMMAND_USER_DETAIL_DESTORY", typeof(OtherPlayerInfoCommandDestory));
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        AppFacade.Instance.SendNotification("COMMAND_USER_DETAIL_PROFILE", this);

        BindWidgets();
    }

    private void BindWidgets()
    {
        m_level = GoHelper.Get<Text>(transform, "txt_lv");

        m_name = GoHelper.Get<Text>(transform, "txt_name");
        m_uid = GoHelper.Get<Text>(transform, "txt_userid");

        m_panTitle = GoHelper.Get<Transform>(transform, "node_title");

        m_coin = GoHelper.Get<TextMeshProUGUI>(transform, "txt_coin");

        m_btnBlack = GoHelper.Get<TButton>(transform, "btn_blacklist");
        m_btnAddFriend = GoHelper.Get<TButton>(transform, "btn_add_friend");
        m_btnPrivate = GoHelper.Get<TButton>(transform, "btn_private");

        m_winCount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_win_count");
        m_loseCount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lose_count");
        m_disconnectCount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_disconnect_count");
        m_last100WinRate = GoHelper.Get<TextMeshProUGUI>(transform, "txt_last_100_win_rate");
        m_giftPoint = GoHelper.Get<TextMeshProUGUI>(transform, "txt_character_count");

        m_txtGuildName = GoHelper.Get<Text>(transform, "txt_guild_name");

        m_imgVip = GoHelper.Get<Image>(transform, "img_vip");
        m_imgVip.gameObject.SetActive(false);
        m_panRole = GoHelper.Get<Transform>(transform, "img_role");

        Transform grid = transform.Find("pan_content/sub_content/node_content");


        // Three skill slots, found by name under img_bg_skill/grid.
        skillItemAry = new SkillIconItem[3];


        Transform trans = grid.Find("img_bg_skill/grid");
        for (int i = 0; i < skillItemAry.Length; i++)
        {
            // i + 1 gives skill_01, skill_02 and skill_03. Each slot starts hidden until SetData
            // has talents to show.
            Transform tran = trans.Find(string.Format("skill_0{0}", i + 1));
            SkillIconItem skillicon = new SkillIconItem(tran);
            skillicon.JustHide();

            skillItemAry[i] = skillicon;
        }

        Transform pan_treasure = GoHelper.Get<Transform>(transform, "pan_treasure");

        m_treasureView = pan_treasure.gameObject.AddComponent<TreasureContentView>();

        m_treasureView.Initwidget();

        subContent = transform.Find("pan_content/sub_content");
        loadingTrans = transform.Find("pan_content/loading");

        // The content stays visible and the loading panel hidden until the 4-second check in
        // UpdateTime.
        HideLoading();

        // Blank labels and no title are shown until the profile arrives.
        InitEmpty();

    }
    private SkillIconItem[] skillItemAry;

    private void InitEmpty()
    {
        m_name.text = string.Empty;
        m_uid.text = string.Empty;

        m_coin.text = string.Empty;
        m_winCount.text = string.Empty;
        m_loseCount.text = string.Empty;
        m_disconnectCount.text = string.Empty;
        m_last100WinRate.text = string.Empty;
        m_giftPoint.text = string.Empty;

        m_txtGuildName.text = string.Empty;

        m_level.gameObject.SetActive(false);
        // Removes any title object left by an earlier SetData.
        GoHelper.ClearChild(m_panTitle);
    }

    public override void Active()
    {
        base.Active();

        PopupHelper.Popup(this, transform.Find("pan_content"), false);

        // Reset before the timer starts, so data from an earlier opening does not stop the new
        // timer straight away.
        hasReceiveData = false;
        ActiveUpdate();

        // Sent after the timer starts, so waiting time is counted from the request.
        AppFacade.Instance.SendNotification("VIEW_USER_DETAIL_PROFILE_REQ");
    }


    private void ActiveUpdate()
    {
        KillSeq();
        m_seq = DOTween.Sequence();
        // -1 loops without end; the sequence holds no tweens, so its OnUpdate callback is its only
        // effect.
        m_seq.SetLoops(-1);

        m_seq.OnUpdate(() =>
        {
            UpdateTime();
        });
    }

    void UpdateTime()
    {
        dataDelayTimeRecord += Time.deltaTime;
        // If 4.1 seconds pass without data, the loading panel is shown, and it is shown again on
        // each later frame until data arrives.
        if (dataDelayTimeRecord > 4 && !hasReceiveData)
        {
            ShowLoading();
        }
        // Checked after the loading test; the loading test is skipped once data has arrived, so
        // the panel SetData hid stays hidden.
        if (hasReceiveData)
        {
            KillSeq();
        }
    }

    void KillSeq()
    {
        // The null check and reset let ActiveUpdate, UpdateTime and Hide all call this without
        // killing the same sequence twice.
        if (m_seq != null)
        {
            m_seq.Kill();
            m_seq = null;
        }
    }


    private void ShowLoading()
    {
        loadingTrans.gameObject.SetActive(true);
        subContent.gameObject.SetActive(false);
    }

    void HideLoading()
    {
        loadingTrans.gameObject.SetActive(false);
        subContent.gameObject.SetActive(true);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // All cleanup runs inside the fade callback, after the popup has faded out.
        PopupHelper.Fade(this, transform.Find("pan_content"), () =>
        {
            base.Hide();

            AppFacade.Instance.SendNotification("COMMAND_USER_DETAIL_DESTORY");

            UIMgr.Instance.DestroyUI(this);

            MemoryHelper.ClearMemory();

            // These run for a view hidden before data arrived, restoring the content panel and
            // stopping the timer.
            HideLoading();
            KillSeq();
        });
    }

    public void SetData(BriefUserInfoVo profile)
    {
        // If either value is null, hasReceiveData stays false, so the timer keeps running and the
        // loading panel can still appear.
        if (Data == null || profile == null)
        {
            Debug.Log(" data is null");
            return;
        }
        hasReceiveData = true;
        HideLoading();

        UIHelper.SetText(m_level, string.Format("Lv.{0}", profile.level));
        m_level.gameObject.SetActive(true);
        UIHelper.SetText(m_name, profile.name);
        UIHelper.SetText(m_uid, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_setting_user_id"), profile.uid));

        UIHelper.SetText(m_coin, profile.coin.ToString());
        UIHelper.SetText(m_winCount, profile.trophy.ToString());
        UIHelper.SetText(m_loseCount, profile.gameStat.loseCount.ToString());
        UIHelper.SetText(m_disconnectCount, profile.gameStat.disconnectCount.ToString());
        UIHelper.SetText(m_last100WinRate, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_user_last_100_rate"), profile.gameStat.last100WinRate.ToString()));
        UIHelper.SetText(m_giftPoint, profile.giftPoint.ToString());

        // An empty guild name is replaced by the localised no-guild text.
        UIHelper.SetText(m_txtGuildName, profile.guildName != string.Empty ? profile.guildName : I18nCfg.GetI18nWithLang("txt_no_guild"));

        m_imgVip.material = null;
        m_imgVip.gameObject.SetActive(profile.vip);

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;


        List<RoleTalentTemplateVo> templateVoList = new List<RoleTalentTemplateVo>();
        // Talents are skipped when they are null, when their type id is 0, or when they have no
        // template in the role config. The rest are kept in the dictionary's order.
        foreach (var item in profile.talentGrid)
        {

            var talent = item.Value.talent;
            if (talent == null) continue;
            if (talent.talentTypeId == 0) continue;
            RoleTalentTemplateVo templateVo = roleServCfg.GetRoleTalent(talent.talentTypeId);

            if (templateVo == null) continue;

            templateVoList.Add(templateVo);
        }


        // With two valid talents, slots 0 and 1 are filled and shown and slot 2 is hidden. Talents
        // beyond the third are not shown.
        for (int i = 0; i < skillItemAry.Length; i++)
        {
            if (i < templateVoList.Count)
            {
                skillItemAry[i].SetValue(templateVoList[i]);
                skillItemAry[i].JustShow();
            }
            else
            {
                skillItemAry[i].JustHide();
            }
        }

        ShowRole(profile.role);

        GameObject go = PathUtil.GetTitleGo(TitleCfg.GetImgName(profile.title));

        // The new title object replaces whatever title the panel held before.
        GoHelper.ClearChild(m_panTitle);
        go.transform.SetParent(m_panTitle);
        go.transform.localPosition = Vector3.one;
        go.transform.localScale = Vector3.one;

        FriendProxy friendProxy = AppFacade.Instance.RetrieveProxy(FriendProxy.NAME) as FriendProxy;
        BlackProxy blackProxy = AppFacade.Instance.RetrieveProxy(BlackProxy.NAME) as BlackProxy;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        // All three buttons are switched on first, so the checks below start fresh each time
        // SetData runs.
        m_btnBlack.gameObject.SetActive(true);
        m_btnAddFriend.gameObject.SetActive(true);
        m_btnPrivate.gameObject.SetActive(true);

        // For the viewer's own profile, all three action buttons are hidden.
        if (userProxy.UserInfo.uid == profile.uid)
        {
            m_btnAddFriend.gameObject.SetActive(false);
            m_btnBlack.gameObject.SetActive(false);
            m_btnPrivate.gameObject.SetActive(false);
        }
        else
        {
            if (friendProxy.IsFriend(profile.uid))
            {
                m_btnAddFriend.gameObject.SetActive(false);
            }

            if (blackProxy.IsBlack(profile.uid))
            {
                m_btnBlack.gameObject.SetActive(false);
            }
        }

        // Old listeners are removed before new ones are added, so repeated SetData calls do not
        // stack handlers, and each closure captures only the current profile.
        m_btnBlack.onClick.RemoveAllListeners();
        m_btnBlack.onClick.AddListener(() =>
        {
            MessageBoxCallback callback = new MessageBoxCallback();
            callback.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
            callback.leftBtnCb = delegate
            {
            };
            callback.rightName = I18nCfg.GetI18nWithLang("txt_sure");
            // Only the confirm button sends the blacklist request; the popup closes in the
            // request's callback. Cancel does nothing.
            callback.rightBtnCb = delegate
            {
                blackProxy.AddBlackReq(profile.uid, () =>
                {
                    Hide();
                });

            };
            callback.content = I18nCfg.GetI18nWithLang("txt_add_black");

            UIMgr.Instance.Show<MessageBoxView>(callback);
        });

        m_btnAddFriend.onClick.RemoveAllListeners();
        m_btnAddFriend.onClick.AddListener(() =>
        {
            friendProxy.SendInvite(profile);
        });

        m_btnPrivate.onClick.RemoveAllListeners();
        m_btnPrivate.onClick.AddListener(() =>
        {
            ChatMediator mediator = AppFacade.Instance.RetrieveMediator(ChatMediator.NAME) as ChatMediator;

            // Opens chat on the Friend tab when the chat mediator is missing or inactive.
            if (mediator == null || !mediator.IsActive())
            {
                UIMgr.Instance.Show<ChatView>(enChatTab.Friend);
            }

            // For a non-friend, view_chat_private is sent twice, once before and once after
            // view_chat_private_success. For a friend, it is sent once.
            if (!friendProxy.IsFriend(profile.uid))
            {
                AppFacade.Instance.SendNotification("view_chat_private", profile);
                AppFacade.Instance.SendNotification("view_chat_private_success");
                AppFacade.Instance.SendNotification("view_chat_private", profile);
            }
            else
            {
                AppFacade.Instance.SendNotification("view_chat_private", profile);
            }

            // Closes this popup after handing off to chat.
            Hide();
        });

        m_treasureView.ShowAllEquipTreasure(profile.treasure);
    }

    /// <summary>
    /// Clears the previous role model, then creates the one named by the role config's animator and
    /// places it at the panel's origin at scale 1.
    /// </summary>
    private void ShowRole(int roleId)
    {
        GoHelper.ClearChild(m_panRole);
        GameObject go = PathUtil.GetRole(RoleCfg.GetRole(roleId).animator);
        go.transform.SetParent(m_panRole);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }
}
