/*
 * Popup showing another player's profile and a list of gifts to send. Awake sends
 * COMMAND_B2TABLE_GIFT with the view as body so a mediator is registered, caches the UI fields,
 * detaches the gift template and hides three skill slots. Active pops up the panel and sends
 * VIEW_B2_TABLE_GIFT_INIT with Data; the mediator answers by calling SetData and CreateGiftItem.
 * Hide fades out first and only then runs base Hide through RShowGiftView. The two command classes
 * at the end register and remove the mediator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;
using Game;

public class OtherPlayerGiftView : UIView
{
    private Transform content;

    private Image m_avatar;
    private Text m_name;
    private Transform m_panTitle;
    private TextMeshProUGUI m_level;
    private Image m_country;
    private TextMeshProUGUI m_coin;
    private TextMeshProUGUI m_winCount;
    
    private TextMeshProUGUI m_loseCount;
    private TextMeshProUGUI m_drawCount;
    private TextMeshProUGUI m_disconnectCount;
    private TextMeshProUGUI m_last100WinRate;
    private TextMeshProUGUI m_giftPoint;
    private TextMeshProUGUI m_power;
    private Text m_txtGuildName;
    private Image m_imgVip;

    private TextMeshProUGUI m_txtName;
    /// <summary>
    /// Three talent icon slots, filled in order by SetData.
    /// </summary>
    private Transform[] skillTransAry;

    private Transform m_gitContent;
    private Transform m_giftItemTemplate;
    public OtherPlayerGiftView()
    :base(UIType.Normal,UIMode.DoNothing,UICollider.Normal)
    {
        this.UIPath = PathUtil.GetGameUIPath("UI_GiveGift");
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_B2TABLE_GIFT, typeof(OtherPlayerGiftViewCommand));
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_CLOSE_B2TABLE_GIFT, typeof(ShowGiftViewCloseCommand));
    }

    
    /* Called when view load completed.*/
    public override void Awake(GameObject go)
    {
        base.Awake(go);

        AppFacade.Instance.SendNotification(NotiConst.COMMAND_B2TABLE_GIFT, this);

        content = this.transform.Find("pan_content");

        m_avatar = GoHelper.Get<Image>(this.transform, "img_avatar");
        m_name = GoHelper.Get<Text>(this.transform, "txt_name");

        m_panTitle = GoHelper.Get<Transform>(this.transform, "node_title");

        m_level = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_lv");
        m_country = GoHelper.Get<Image>(this.transform, "img_flag");
        m_coin = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_coin");
        m_winCount = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_win_count");
        
        m_loseCount = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_lose_count");
        m_drawCount = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_draw_count");
        m_disconnectCount = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_disconnect_count");
        m_last100WinRate = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_last_100_win_rate");
        m_giftPoint = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_character_count");
        m_power = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_strength_num");
        m_txtGuildName = GoHelper.Get<Text>(this.transform, "txt_guild_name");
        m_imgVip = GoHelper.Get<Image>(this.transform, "img_vip");

        m_gitContent = GoHelper.Get<Transform>(this.transform, "sv_gift");
        m_giftItemTemplate = GoHelper.Get<Transform>(m_gitContent, "item_gift");
        m_giftItemTemplate.gameObject.SetActive(false);
        // Parked under ViewTemplateRoot so the ClearChild calls on the gift list never remove the
        // template used for cloning.
        m_giftItemTemplate.SetParent(this.varBridge.ViewTemplateRoot);
        // Removes any placeholder items left in the scroll content.
        GoHelper.ClearChild(m_gitContent);
        
        m_txtName = GoHelper.Get<TextMeshProUGUI>(this.transform, "txt_role_name");
        skillTransAry = new Transform[3];
        Transform skillGridTrans = content.Find("img_bg_skill/grid");
        for(int i = 0; i < skillTransAry.Length; i++)
        {
            // Finds children skill_01 to skill_03 under img_bg_skill/grid.
            skillTransAry[i] = skillGridTrans.Find(string.Format("skill_0{0}", i + 1));
            skillTransAry[i].gameObject.SetActive(false);
        }
    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, this.transform.Find("pan_content"), true);
        // The mediator unboxes Data as KeyValuePair<int, BriefUserInfoVo>, so whoever opens this
        // view must set Data to that type.
        AppFacade.Instance.SendNotification(NotiConst.VIEW_B2_TABLE_GIFT_INIT, this.Data);
    }
    /* Called when the view state changed.*/
    public override void Refresh()
    {
        base.Refresh();

    }


    public bool IsTen()
    {
        return false;
    }

    /* Called when hide complete.*/
    public override void Hide()
    {
        // base.Hide is deferred to the fade's completion callback, so the panel stays up until the
        // fade ends.
        PopupHelper.Fade(this, this.transform.Find("pan_content"), ()=>{RShowGiftView();});
    }
    public void SetData(BriefUserInfoVo profile)
    {
        // Checks the view's Data as well as the given profile; either one null leaves the view
        // unchanged.
        if (Data == null || profile == null)
        {
            Debug.Log("ShowGiftView  SetData data is null");
            return;
        }

        if(m_avatar != null)
        {
            m_avatar.sprite = AtlasUtil.GetAvatar(profile.role);
        }
        var cfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;


        RoleServCfg rroleServCfg = cfgProxy.Cfg.role;
        RoleTemplate roleData = RoleCfg.GetRole(profile.role);

        LanguageVo text = new LanguageVo();
        List<string> skillAry = new List<string>();
        // Talents with no type id, or with no server config, are skipped; icons are collected in
        // grid order.
        foreach(var gridItem in profile.talentGrid)
        {
            TalentInfo talentInfo = gridItem.Value.talent;
            if(talentInfo == null || talentInfo.talentTypeId == 0)
            {
                continue;
            }
            RoleTalentTemplateVo vo = rroleServCfg.GetRoleTalent(talentInfo.talentTypeId);
            if(vo == null)
            {
                continue;
            }
            text = MultLanguageUtil.Append(text, RoleCfg.GetTalentName( vo.effect_id));
            text = MultLanguageUtil.AppendStr(text, " ");
            skillAry.Add(vo.icon);
        }

        UIHelper.SetText(m_txtName, roleData.name);
        // Shows as many slots as there are icons, up to three; e.g. two icons show slots 1 and 2
        // and hide slot 3, and a fourth icon is not shown.
        for (int i = 0; i < skillTransAry.Length; i++)
        {
            if(i <  skillAry.Count)
            {
                skillTransAry[i].Find("icon").GetComponent<Image>().sprite = AtlasUtil.GetItemIcon(skillAry[i]);
                skillTransAry[i].gameObject.SetActive(true);
            }else
            {
                skillTransAry[i].gameObject.SetActive(false);
            }
        }
        if (m_name != null)
        {
            UIHelper.SetText(m_name, profile.name);
        }
            
        // The old title is removed before the new one is added, so titles never stack.
        GoHelper.ClearChild(m_panTitle);
        GameObject title = PathUtil.GetTitleGo(TitleCfg.GetImgName(profile.title));
        title.transform.SetParent(m_panTitle);
        title.transform.localPosition = Vector3.zero;
        title.transform.localScale = Vector3.one;

        if (m_level != null)
            UIHelper.SetText(m_level, profile.level.ToString());
        if (m_country != null)
        {
        }
        if (m_coin != null)
            UIHelper.SetText(m_coin, profile.coin.ToString());
        // Both this field and m_power show profile.trophy.
        if (m_winCount != null)
            UIHelper.SetText(m_winCount, profile.trophy.ToString());
        if (m_loseCount != null)
            UIHelper.SetText(m_loseCount, profile.gameStat.loseCount.ToString());
        if (m_drawCount != null)
            UIHelper.SetText(m_drawCount, profile.gameStat.drawCount.ToString());
        if (m_disconnectCount != null)
            UIHelper.SetText(m_disconnectCount, profile.gameStat.disconnectCount.ToString());
        if (m_last100WinRate != null)
        {
            // The win rate is appended to the localized label text.
            text = I18nCfg.GetI18n("txt_user_last_100_rate");
            UIHelper.SetText(m_last100WinRate, MultLanguageUtil.AppendStr(text, profile.gameStat.last100WinRate.ToString()));
        }
        if (m_giftPoint != null)
            UIHelper.SetText(m_giftPoint, profile.giftPoint.ToString());
        if (m_power != null)
            UIHelper.SetText(m_power, profile.trophy.ToString());
        // An empty guild name shows the localized no-guild text.
        if (profile.guildName != string.Empty)
            UIHelper.SetText(m_txtGuildName, profile.guildName);
        else
            UIHelper.SetText(m_txtGuildName, I18nCfg.GetI18n("txt_no_guild"));
        m_imgVip.material = null;
        // The VIP icon is shown only when profile.vip is true.
        m_imgVip.gameObject.SetActive(profile.vip);
    }

    /// <summary>
    /// Clears existing items so reopening does not duplicate them, then builds one item per entry
    /// in giftCfg.list, each given the same player and cooldown values.
    /// </summary>
    public void CreateGiftItem(int player, GiftServCfg giftCfg, int leftCDTime, int maxCDTime)
    {
        GoHelper.ClearChild(m_gitContent);

        foreach (var v in giftCfg.list)
        {
            this.CreateItem(player, v.Value, leftCDTime, maxCDTime);
        }
    }

    private void CreateItem(int player, GiftCfgVo vo, int leftCDTime, int maxCDTime)
    {
        if (m_gitContent == null && vo == null)
            return;
        Transform tf = GameObject.Instantiate<Transform>(m_giftItemTemplate);

        tf.gameObject.SetActive(true);
        tf.SetParent(m_gitContent);
        tf.localScale = Vector3.one;
        // Each clone gets a new ShowGiftItemView, which receives the item's data.
        ShowGiftItemView item = tf.gameObject.AddComponent<ShowGiftItemView>();
        item.SetData(player,vo, leftCDTime, maxCDTime);
    }

    /// <summary>
    /// Completion target of the fade in Hide.
    /// </summary>
    private void RShowGiftView()
    {
        base.Hide();
    }
}
public class OtherPlayerGiftViewCommand : SimpleCommand, ICommand
{
    public OtherPlayerGiftViewCommand() : base() { }

    /// <summary>
    /// Runs on the view's Awake notification; the body is the view that the mediator will wrap.
    /// </summary>
    public override void Execute(INotification noti)
    {
        UnityEngine.Debug.Log("-- ShowGiftViewCommand");
        OtherPlayerGiftView giftView = noti.Body as OtherPlayerGiftView;
        AppFacade.Instance.RegisterMediator(new OtherPlayerGiftMediator(giftView));
    }
}

public class ShowGiftViewCloseCommand : SimpleCommand, ICommand
{
    public ShowGiftViewCloseCommand() : base() { }

    public override void Execute(INotification noti)
    {
        // Removes the mediator by its NAME.
        AppFacade.Instance.RemoveMediator(OtherPlayerGiftMediator.NAME);
    }
}
