/*
 * Profile popup for a player. Awake binds the text fields, three talent slots and a
 * TreasureContentView. Active pops up pan_content and fills everything from the BriefUserInfoVo
 * held in Data: text stats, VIP badge, role model, title object, talent icons and equipped
 * treasures. Hide fades pan_content and only then runs the base hide.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MePlayerInfoView : UIView
{
    private Transform content;

    private Text m_name;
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
    private TextMeshProUGUI m_txtRoleName;
    private Transform[] skillTransAry;
    private TreasureContentView m_treasureView;

    public MePlayerInfoView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIPath = PathUtil.GetGameUIPath("UI_MePlayInfo");
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    private void BindWidgets() 
    { 
        content = transform.Find("pan_content");

        m_level = GoHelper.Get<Text>(transform, "txt_lv");

        m_name = GoHelper.Get<Text>(transform, "txt_name");

        m_panTitle = GoHelper.Get<Transform>(transform, "node_title");
        
        m_coin = GoHelper.Get<TextMeshProUGUI>(transform, "txt_coin");

        m_winCount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_win_count");

        m_loseCount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lose_count");

        m_disconnectCount = GoHelper.Get<TextMeshProUGUI>(transform, "txt_disconnect_count");

        m_last100WinRate = GoHelper.Get<TextMeshProUGUI>(transform, "txt_last_100_win_rate");

        m_giftPoint = GoHelper.Get<TextMeshProUGUI>(transform, "txt_character_count");

        m_txtGuildName = GoHelper.Get<Text>(transform, "txt_guild_name");

        m_imgVip = GoHelper.Get<Image>(transform, "img_vip");

        m_panRole = GoHelper.Get<Transform>(transform, "img_role");
        m_txtRoleName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_role_name");

        // Slots are found by the names skill_01 to skill_03 and start hidden until SetData shows
        // the ones that have icons.
        skillTransAry = new Transform[3];
        Transform panSkill = content.Find("node_content/img_bg_skill/grid");
        for (int i = 0; i < skillTransAry.Length; i++)
        {
            skillTransAry[i] = panSkill.Find(string.Format("skill_0{0}", i+1));
            skillTransAry[i].gameObject.SetActive(false);
        }

        Transform trsTreasure = GoHelper.Get<Transform>(transform, "pan_treasure");
        // The component is added on each Awake and initialised before SetData uses it.
        m_treasureView = trsTreasure.gameObject.AddComponent<TreasureContentView>();
        m_treasureView.Initwidget();
    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, transform.Find("pan_content"));
        // If Data is not a BriefUserInfoVo, GetUserInfo yields null and SetData logs and returns
        // without touching the widgets.
        SetData(GetUserInfo());
    }
    
    private BriefUserInfoVo GetUserInfo()
    {
        return Data as BriefUserInfoVo;
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        // base.Hide runs in the fade callback, so the view stays active until the fade finishes.
        PopupHelper.Fade(this, transform.Find("pan_content"), ()=>
        {
            base.Hide();
        });
    }

    public void SetData(BriefUserInfoVo profile)
    {
        if (Data == null || profile == null)
        {
            Debug.Log( " data is null");
            return;
        }

        UserProxy proxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy);
        
        // A level of 12 displays as "Lv.12".
        UIHelper.SetText(m_level, string.Format("Lv.{0}",profile.level));

        UIHelper.SetText(m_name, profile.name);
        UIHelper.SetText(m_coin, profile.coin.ToString());
        // The win-count label is filled from the trophy value.
        UIHelper.SetText(m_winCount, profile.trophy.ToString());
        UIHelper.SetText(m_loseCount, profile.gameStat.loseCount.ToString());
        UIHelper.SetText(m_disconnectCount, profile.gameStat.disconnectCount.ToString());
        UIHelper.SetText(m_last100WinRate, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_user_last_100_rate"), profile.gameStat.last100WinRate.ToString()));
        UIHelper.SetText(m_giftPoint, profile.giftPoint.ToString());

        // An empty guild name shows the localized no-guild text instead.
        UIHelper.SetText(m_txtGuildName, profile.guildName != string.Empty ? profile.guildName : I18nCfg.GetI18nWithLang("txt_no_guild"));
        m_imgVip.material = null;
        m_imgVip.gameObject.SetActive(profile.vip);

        ShowRole(profile.role);

        // The previous title object is cleared before the new one is parented, so exactly one
        // title appears per SetData call.
        GameObject titleGo = PathUtil.GetTitleGo(TitleCfg.GetImgName(profile.title));
        GoHelper.ClearChild(m_panTitle);
        titleGo.transform.SetParent(m_panTitle);
        titleGo.transform.localPosition = Vector3.one;
        titleGo.transform.localScale = Vector3.one;

        ServCfgProxy common = (AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy);

        // Role server config supplies the talent templates used to resolve the icons below.
        RoleServCfg roleCfg = common.Cfg.role;

        RoleTemplate role = RoleCfg.GetRole(profile.role);
        List<string> icons = new List<string>();
        
        // Icons are collected in the dictionary's enumeration order. A grid with no talent, or
        // whose talent type has no template, adds nothing.
        foreach (var grid in profile.talentGrid)
        {
            var talent = grid.Value.talent;
            
            if (talent != null)
            {
                RoleTalentTemplateVo talentTemp = roleCfg.GetRoleTalent(talent.talentTypeId);
                if (talentTemp == null)
                {
                    continue;
                }
                icons.Add(talentTemp.icon);
            }
        }

        UIHelper.SetText(m_txtRoleName, role.name);

        // Only the first three icons are shown. For example, 2 icons show slots 0 and 1 and hide
        // slot 2, while 5 icons fill all three slots and drop the last two.
        for (int i = 0; i < skillTransAry.Length; i++)
        {
            if (i < icons.Count)
            {
                skillTransAry[i].Find("icon").GetComponent<Image>().sprite = AtlasUtil.GetItemIcon(icons[i]);
                skillTransAry[i].gameObject.SetActive(true);
            }
            else
            {
                skillTransAry[i].gameObject.SetActive(false);
            }
        }

        m_treasureView.ShowAllEquipTreasure(profile.treasure);
    }

    /// <summary>
    /// Clears the old role model, then parents the role's animator prefab under m_panRole at the
    /// origin and at unit scale.
    /// </summary>
    private void ShowRole(int roleId)
    {
        GoHelper.ClearChild(m_panRole);

        RoleTemplate temp = RoleCfg.GetRole(roleId);
        
        GameObject go = PathUtil.GetRole(temp.animator);
        go.transform.SetParent(m_panRole);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }
}
