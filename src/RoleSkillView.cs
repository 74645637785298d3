/*
 * Runs the role upgrade screen. It has a carousel of roles, ordered so that the opened role's
 * gender group comes first. It shows a header with level, name, gender icon and remaining time,
 * three talent grid slots, and two tabs: one lists the current role's talents with upgrade costs,
 * the other lists every role's talents split into active and inactive rows. Active builds the role
 * order from Data, draws the current role and starts a looping tween whose update callback keeps
 * re-running ShowRoleInfo until Hide kills it. The carousel buttons move m_curIndex and rerun the
 * same three show methods, while equip, unequip and upgrade clicks only send requests through
 * RoleProxy. All show methods read widgets that BindWidgets fills in Awake, so it must run first,
 * and the list item templates are parked under a shared root so lists can be cleared and
 * re-cloned.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoleSkillView : UIView
{
    /// <summary>
    /// Parent of the role model instance; ShowRoleAnimator clears it and adds a new model each
    /// time.
    /// </summary>
    Transform m_roleNode;
    /// <summary>
    /// Gender icons: ShowRoleInfo shows index 0 for male roles and index 1 for every other role,
    /// never both.
    /// </summary>
    Transform[] m_panSex = new Transform[2];
    Image m_imgLastBg;
    TextMeshProUGUI m_txtLastTime;
    Image m_imgTips;
    TextMeshProUGUI m_txtLv;
    TextMeshProUGUI m_txtName;
    Transform m_panUpgradeEff;

    /// <summary>
    /// Position of the shown role in m_roleList; the left and right buttons keep it between 0 and
    /// the last index.
    /// </summary>
    int m_curIndex;
    /// <summary>
    /// Timer that hides the upgrade effect; kept so that a newer call can kill a pending one.
    /// </summary>
    Sequence m_seq;
    TButton m_btnLeft;
    TButton m_btnRight;
    /// <summary>
    /// Role ids in carousel order, rebuilt by InitRoleList on each Active and also walked by
    /// GetActiveTablent for the whole-roster tab.
    /// </summary>
    private List<int> m_roleList = new List<int>();

    private Transform m_panAttr;
    /// <summary>
    /// Grid number, 1 to 3, of the slot whose attribute popup is open; ShowPanAttr and
    /// OnClickUnLoad both read it.
    /// </summary>
    private int m_curGrid;

    private Text m_txtEquipDesc;
    private Transform m_gridArrow;

    // Left Panel
    Transform m_panSkill;
    Transform m_contentSkill;
    Transform m_itemSkill;
    Text m_txtSkillName;
    Text m_txtSkillDesc;
    TextMeshProUGUI m_txtSkillTips;
    /// <summary>
    /// Highlight image currently shown in the skill list, so that the next selection can hide it.
    /// </summary>
    Image m_imgSelect;
    /// <summary>
    /// Talent type id of the highlighted item; 0 means no selection, which makes ShowRoleSkill
    /// highlight the first item it builds.
    /// </summary>
    int m_talentIdSelect;
    TextMeshProUGUI m_txtGemCost;
    Image m_imgIconCost;
    TButton m_btnUpgrade;
    TButton m_btnGemUpgrade;

    // Right Panel
    Transform[] m_talentGrid = new Transform[3];
    Transform m_panTalent;
    Transform m_contentActivation;

    Transform m_itemLineActivation;
    Transform m_itemUnlockActivation;
    Transform m_itemLockActivation;

    Toggle m_togSkill;

    /// <summary>
    /// Current tab. ShowCurTabContent uses it to choose between ShowRoleSkill and ShowAllSkill.
    /// </summary>
    enTabSkill m_tab;

    /// <summary>
    /// Sets the prefab name and path and registers the command class under the same key that Awake
    /// sends, so the command exists before its first notification.
    /// </summary>
    public RoleSkillView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_RoleUpgrade";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("COMMAND_ROLE_SKILL", typeof(RoleSkillViewCommand));
    }

    /// <summary>
    /// Replaces the model under m_roleNode with the animator prefab of the current role, then shows
    /// only the arrows that lead somewhere. At the first index the left arrow hides; at the last
    /// index the right arrow hides. With a single role, index 0 matches the first-index case in
    /// JudgePos, so only the right arrow shows.
    /// </summary>
    public void ShowRoleAnimator()
    {
        GoHelper.ClearChild(m_roleNode);

        int roleId = GetRoleId(m_curIndex);

        RoleTemplate role = RoleCfg.GetRole(roleId);
        string animatorName = role.animator;
        GameObject roleCom = PathUtil.GetRole(animatorName);
        // A null prefab leaves the node empty, but the arrows below are still updated.
        if (roleCom != null)
        {
            roleCom.transform.SetParent(m_roleNode);
            roleCom.transform.localScale = Vector3.one;
            roleCom.transform.localPosition = Vector3.zero;
        }

        //切换标高
        int pos = JudgePos();
        if (pos == -1)
        {
            m_btnLeft.gameObject.SetActive(true);
            m_btnRight.gameObject.SetActive(false);
        }
        else if (pos == 1)
        {
            m_btnLeft.gameObject.SetActive(false);
            m_btnRight.gameObject.SetActive(true);
        }
        else
        {
            m_btnLeft.gameObject.SetActive(true);
            m_btnRight.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The grid slots are refreshed on both tabs; only the list below them depends on m_tab.
    /// </summary>
    public void ShowCurTabContent()
    {
        ShowTalentGrid();
        if (m_tab == enTabSkill.Skill)
        {
            ShowRoleSkill();
        }
        else
        {
            ShowAllSkill();
        }
    }

    /// <summary>
    /// Fills the header from the role's runtime info and its server template. Active's looping
    /// tween calls this on every update, which is what keeps the remaining-time text current.
    /// </summary>
    public void ShowRoleInfo()
    {
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;
        int roleId = GetRoleId(m_curIndex);
        RoleInfo roleInfo = roleProxy.GetRole(roleId);
        RoleTemplateVo roleTem = roleServCfg.GetRoleTempate(roleId);

        UIHelper.SetText(m_txtLv, string.Format("Lv{0}", roleInfo.level));

        UIHelper.SetText(m_txtName, RoleCfg.GetName(roleId));

        // The remaining-time background shows only while the role exists; the text is still
        // written either way.
        m_imgLastBg.gameObject.SetActive(roleInfo.IsExist());
        SetRemainTimeText(roleInfo);

        bool isMale = roleServCfg.IsMale(roleTem.gender);
        m_panSex[0].gameObject.SetActive(isMale);
        m_panSex[1].gameObject.SetActive(!isMale);
    }

    /// <summary>
    /// Redraws the three talent slots from the proxy's grid info: lock state, equipped icon, and a
    /// click action that either opens the attribute popup or shows an unlock tip.
    /// </summary>
    public void ShowTalentGrid()
    {
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;

        // Grid numbers run 1 to 3 to match the proxy and config lookups, while the array is
        // 0-based, hence i - 1.
        for (int i = 1; i <= 3; i++)
        {
            Transform grid = m_talentGrid[i - 1];
            // Copy of the loop variable for the lambdas below: a captured i would read 4 once the
            // loop has ended, because a for loop shares one variable.
            int gridIndex = i;
            GridInfo gridInfo = roleProxy.GetGridInfoByGrid(gridIndex);
            Image imgAddSkill = GoHelper.Find<Image>(grid, "img_add_skill");
            Image imgIconSkill = GoHelper.Find<Image>(grid, "img_icon_1");
            Image imgLock = GoHelper.Find<Image>(grid, "img_lock");
            Text txtNoEquip = GoHelper.Find<Text>(grid, "txt_noequip");
            TButton tbtnGrid = grid.GetComponent<TButton>();

            // When the grid's lock flag is set, the lock icon and not-equipped text show. The add
            // icon only shows for a slot that is neither locked nor holding a talent.
            bool isOpen = gridInfo.@lock;
            bool isEquip = gridInfo.talent != null? true : false;

            RoleTalentGridTemplateVo gridTemplateVo = roleServCfg.GetRoleTalentGrid(i);

            imgLock.gameObject.SetActive(isOpen);
            txtNoEquip.gameObject.SetActive(isOpen);
            imgIconSkill.gameObject.SetActive(isEquip);
            imgAddSkill.gameObject.SetActive(!isOpen && !isEquip);
            // Slots are the same objects on every refresh, so old listeners are removed first;
            // without this, each refresh would stack another handler on the button.
            tbtnGrid.onClick.RemoveAllListeners();

            // 已装备场景
            if (isEquip)
            {
                // Clicking an equipped slot records its grid number in m_curGrid and opens the
                // attribute popup for it.
                RoleTalentTemplateVo roleTalentTem = roleServCfg.GetRoleTalent(gridInfo.talent.talentTypeId);
                imgIconSkill.sprite = AtlasUtil.GetItemIcon(roleTalentTem.icon);

                tbtnGrid.onClick.AddListener(() => {
                    m_curGrid = gridIndex;
                    ShowPanAttr();
                });
            }

            // 未开启场景
            if (isOpen)
            {
                // strTips keeps this fixed text for default unlocks and for any unlock type not
                // matched below; role_level and vip replace it. Each iteration has its own
                // strTips, so each slot's listener shows its own message.
                string strTips = "默認開啟的并沒有開啟";
                if (gridTemplateVo.unlock_type == "default")
                {
                    UIHelper.SetText(txtNoEquip, "error");
                }
                else if (gridTemplateVo.unlock_type == "role_level")
                {
                    UIHelper.SetText(txtNoEquip, string.Empty);
                    strTips = string.Format(I18nCfg.GetI18nWithLang("txt_role_all_lv"), gridTemplateVo.value);
                }
                else if (gridTemplateVo.unlock_type == "vip")
                {
                    var loi18n = I18nCfg.GetI18n("txt_vip_open");
                    UIHelper.SetText(txtNoEquip, loi18n);
                    strTips = MultLanguageUtil.Get(loi18n);
                }

                // The equipped and locked checks are independent, so a slot that is both gets both
                // listeners and runs both on click.
                tbtnGrid.onClick.AddListener(() => {
                    // 没装备（tips）
                    TipsNoticeView.Instance.ShowTipsGreen(strTips, 0f);
                });
            }
        }
    }

    /// <summary>
    /// Rebuilds the current role's talent list, one clone of the item_skill template per entry in
    /// the template's talent list, then fills the upgrade cost area below it.
    /// </summary>
    public void ShowRoleSkill()
    {
        GoHelper.ClearChild(m_contentSkill);
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;

        int roleId = GetRoleId(m_curIndex);
        RoleInfo roleInfo = roleProxy.GetRole(roleId);
        RoleTemplateVo roleTem = roleServCfg.GetRoleTempate(roleId);

        List<RoleLevelTemplateVo> listTalent = roleTem.GetTalentList();

        // The previous highlight belonged to the items just cleared, so the reference is dropped
        // rather than hidden later by ShowSelectInfo.
        m_imgSelect = null;
        for (int i = 0; i < listTalent.Count; i++)
        {
            RoleLevelTemplateVo talentTmpVo = listTalent[i];
            int talentId = talentTmpVo.unlock_talent;

            // 天赋的状态
            bool isUnlock = false;
            bool isEquip = false;
            // id stays 0 when the role has no record of the talent; the equip and unload buttons
            // capture this value.
            int id = 0;

            TalentInfo talentInfo = roleInfo.GetTalentInfoByTypeId(talentId);
            if (talentInfo != null)
            {
                id = talentInfo.id;
                isUnlock = roleInfo.IsUnlock(id);
                isEquip = roleProxy.IsGridEquip(id);
            }

            // The template is inactive, so each clone must be activated explicitly; a fresh clone
            // has no listeners, so none need removing.
            Transform talent = GameObject.Instantiate<Transform>(m_itemSkill);
            talent.gameObject.SetActive(true);
            talent.SetParent(m_contentSkill);
            talent.localScale = Vector3.one;
            talent.localPosition = Vector3.zero;

            Transform panBg = GoHelper.Get<Transform>(talent, "img_bg_icon_1");
            Image imgLock = GoHelper.Get<Image>(panBg, "img_lock");
            Transform imgMask = GoHelper.Get<Transform>(panBg, "img_mask");
            var imgIcon = GoHelper.Get<Image>(panBg, "img_icon_1");
            var imgSelect = GoHelper.Get<Image>(panBg, "img_effect");
            Image imgEquip = GoHelper.Get<Image>(panBg, "img_equipment");
            TextMeshProUGUI txtName = GoHelper.Get<TextMeshProUGUI>(panBg, "txt_name");
            TButton selectbtn = panBg.GetComponent<TButton>();
            TButton equipBtn = GoHelper.Get<TButton>(talent, "btn_equipment");
            TButton unloadBtn = GoHelper.Get<TButton>(talent, "btn_uninstall");
            TButton btnUnopened = GoHelper.Get<TButton>(talent, "btn_unopened");
            TextMeshProUGUI txtUnopenedNeedLv = GoHelper.Get<TextMeshProUGUI>(talent, "txt_unopened");

            RoleTalentTemplateVo roleTalentTem = roleServCfg.GetRoleTalent(talentId);
            imgIcon.sprite = AtlasUtil.GetItemIcon(roleTalentTem.icon);

            // A locked talent shows lock icon, mask and unopened button. An unlocked one shows the
            // equip button when not equipped, or the equipped mark and unload button when
            // equipped.
            imgLock.gameObject.SetActive(!isUnlock);
            btnUnopened.gameObject.SetActive(!isUnlock);
            imgEquip.gameObject.SetActive(isEquip);
            equipBtn.gameObject.SetActive(!isEquip && isUnlock);
            unloadBtn.gameObject.SetActive(isEquip);
            imgMask.gameObject.SetActive(!isUnlock);
            // Every highlight starts hidden; the selection step below turns on at most one.
            imgSelect.gameObject.SetActive(false);


            // 技能信息
            UIHelper.SetText(txtName, RoleCfg.GetTalentName(roleTalentTem.effect_id));
            // 未开启需要达到的等级
            if (!isUnlock)
            {
                var loi18nNeedLv = MultLanguageUtil.Format(
                    I18nCfg.GetI18n("txt_role_lv_unlock"),
                    talentTmpVo.level);
                UIHelper.SetText(txtUnopenedNeedLv, loi18nNeedLv);
            }

            // With no selection, the first item calls ShowSelectInfo, which stores its talent id
            // in m_talentIdSelect; later items then only match by id, so the first item ends
            // highlighted unless its id is 0. A selection kept from an earlier refresh is restored
            // on the item with the same id.
            if (m_talentIdSelect == 0)
            {
                ShowSelectInfo(imgSelect, talentId);
            }
            else
            {
                if (m_talentIdSelect == talentId)
                {
                    ShowSelectInfo(imgSelect, talentId);
                }
            }
                        


            //事件绑定
            selectbtn.onClick.AddListener(() =>
            {
                ShowSelectInfo(imgSelect, talentId);
            });

            // Sends the equip request with the talent's record id and a second argument of 0.
            equipBtn.onClick.AddListener(() => 
            {
                // 装备事件
                roleProxy.RoleTalentEquipReq(id, 0);
            });

            // Looks up, at click time, the grid that holds this talent and sends the unequip
            // request with that grid's id.
            unloadBtn.onClick.AddListener(() => 
            {
                // 卸载事件
                GridInfo gridEquiped = roleProxy.GetGridInfoByTalentId(id);
                roleProxy.RoleTalentUnequipReq(gridEquiped.id);
            });
        }

        // 下面
        ItemProxy itemPxy =AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        ItemServCfg itemServCfg = servCfgProxy.Cfg.Item;

        RoleTemplateVo roleTempl = roleServCfg.GetRoleTempate(roleId);
        RoleInfo role = roleProxy.GetRole(roleId);
        RoleLevelTemplateVo rolelevel = roleTempl.GetRoleLevel(role.level);
        ItemCfgVo itemCfg = itemServCfg.GetItem(rolelevel.material.ToString());
        int itemNum = itemPxy.GetItemNum(rolelevel.material.ToString());
        LanguageVo itemNameLan = ItemCfg.GetItemName(rolelevel.material.ToString());

        // 计算是否需要更加钻石补足
        int needNum = rolelevel.exp - itemNum;
        int goldNum = 0;

        if (needNum > 0)
        {
            goldNum = needNum * itemCfg.price_gem;
        }

        bool bExist = roleInfo.IsExist();
        Image imgBtnUpgrade = m_btnUpgrade.GetComponent<Image>();
        Image imgBtnGemUpgrade = m_btnGemUpgrade.GetComponent<Image>();
        // A null material restores the default look; the gray material is used once the role no
        // longer exists.
        imgBtnGemUpgrade.material = bExist ? null : PathUtil.GetGrayMaterial();

        // 非最大等级
        if (rolelevel.level < roleTempl.level_list.Count - 1)
        {
            // Below the last level entry (with 10 entries, level 8 qualifies and 9 does not), this
            // shows material progress and the gem cost; the upgrade button turns gray only when
            // the role no longer exists.
            LanguageVo loi18ntips = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_upgrade_lv_condition"),
                itemNameLan, itemNum, rolelevel.exp);
            UIHelper.SetText(m_txtSkillTips, loi18ntips);
            UIHelper.SetText(m_txtGemCost, MultLanguageUtil.Format(I18nCfg.GetI18n("txt_expend"), goldNum));

            imgBtnUpgrade.material = bExist ? null : PathUtil.GetGrayMaterial();
        }
        else
        {
            // At the last level entry, the tip shows the current level, the upgrade button is
            // always gray, and the gem cost text is left as it was.
            LanguageVo loi18ntips = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_role_all_lv"),
                role.level);
            UIHelper.SetText(m_txtSkillTips, loi18ntips);
            imgBtnUpgrade.material = PathUtil.GetGrayMaterial();
        }
    }

    /// <summary>
    /// Rebuilds the whole-roster list: a header line followed by paired rows of active talents,
    /// then the same for inactive ones. A section with no entries is left out entirely, header
    /// included.
    /// </summary>
    public void ShowAllSkill()
    {
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;

        TalentListState talentList = GetActiveTablent();

        GoHelper.ClearChild(m_contentActivation);

        if (talentList.activeList.Count > 0)
        {
            Transform talentTopLine = GameObject.Instantiate<Transform>(m_itemLineActivation);
            talentTopLine.gameObject.SetActive(true);
            talentTopLine.SetParent(m_contentActivation);
            talentTopLine.localScale = Vector3.one;
            talentTopLine.localPosition = Vector3.zero;
            TextMeshProUGUI imgInactivated = GoHelper.Get<TextMeshProUGUI>(talentTopLine, "txt_inactivated");
            UIHelper.SetText(imgInactivated, I18nCfg.GetI18n("txt_active"));

            Transform itemNode = null;
            // itemIndex counts talents placed in this section across all roles, so one row can
            // hold the last talent of one role and the first of the next.
            int itemIndex = 0;
            for (int i = 0; i < talentList.activeList.Count; i++)
            {
                RoleTalent roleTalentState = talentList.activeList[i];
                RoleInfo role = roleProxy.GetRole(roleTalentState.roleId);
                for (int j = 0; j < roleTalentState.talentIds.Count; j++)
                {
                    // is equip
                    bool isEquip = false;
                    int id = 0;

                    int talentId = roleTalentState.talentIds[j];

                    TalentInfo talentInfo = role.GetTalentInfoByTypeId(talentId);
                    if (talentInfo != null)
                    {
                        // 技能已开启
                        id = talentInfo.id;
                        // Without a record the talent counts as not equipped, and its equip button
                        // captures id 0.
                        isEquip = roleProxy.IsGridEquip(id);
                    }
                    // An even count starts a new row from the template with both slots hidden; the
                    // following odd count fills the second slot of that row. Example: three
                    // talents fill slots 1 and 2 of row one, then slot 1 of row two, leaving slot
                    // 2 there hidden.
                    if (itemIndex % 2 == 0)
                    {
                        itemNode = GameObject.Instantiate<Transform>(m_itemUnlockActivation);
                        itemNode.gameObject.SetActive(true);
                        itemNode.SetParent(m_contentActivation);
                        itemNode.localScale = Vector3.one;
                        itemNode.localPosition = Vector3.zero;

                        for (int k = 1; k <= 2; k++)
                        {
                            Transform tempNode = GoHelper.Get<Transform>(itemNode, "content_item" + k);
                            tempNode.gameObject.SetActive(false);
                        }
                    }

                    Transform talentNode = GoHelper.Find<Transform>(itemNode, "content_item" + (itemIndex % 2 + 1));
                    itemIndex++;
                    talentNode.gameObject.SetActive(true);

                    Transform imgBg = GoHelper.Get<Transform>(talentNode, "img_bg_icon_1");
                    Image imgIcon = GoHelper.Get<Image>(imgBg, "img_icon_1");
                    Image imgEquipState = GoHelper.Get<Image>(imgBg, "img_equipment");

                    TButton btnEquip = GoHelper.Get<TButton>(talentNode, "btn_equipment");
                    TButton btnUnload = GoHelper.Get<TButton>(talentNode, "btn_uninstall");
                    Text txtDesc = GoHelper.Get<Text>(talentNode, "txt_remarks");

                    RoleTalentTemplateVo roleTalentTem = roleServCfg.GetRoleTalent(talentId);
                    RoleTemplateVo roleTemplateVo = roleServCfg.GetRoleTempate(talentId);

                    // 天赋技能信息
                    LanguageVo loiTalentEffectDesc = RoleCfg.GetTalentDesc(roleTalentTem.effect_id);
                    // The description uses the same value and chance conversion as ShowSelectInfo
                    // and ShowPanAttr, so the three texts agree.
                    float value = roleServCfg.GetValue(roleTalentTem.effect_id, roleTalentTem.value);
                    float chance = roleServCfg.GetChance(roleTalentTem.chance);
                    UIHelper.SetText(txtDesc, MultLanguageUtil.Format(loiTalentEffectDesc, value, chance));

                    imgIcon.sprite = AtlasUtil.GetItemIcon(roleTalentTem.icon);
                    if (imgIcon.sprite == null)
                    {
                        Debug.Log("oh my god->" + roleTalentTem.icon + "_gray");
                    }
                    imgEquipState.gameObject.SetActive(isEquip);
                    btnEquip.gameObject.SetActive(!isEquip);
                    btnUnload.gameObject.SetActive(isEquip);

                    // Each row is a fresh clone, so listeners are added without clearing old ones.
                    btnEquip.onClick.AddListener(() =>
                    {
                        // 装备事件
                        roleProxy.RoleTalentEquipReq(id, 0);
                    });

                    btnUnload.onClick.AddListener(() =>
                    {
                        // 卸载事件
                        GridInfo gridEquiped = roleProxy.GetGridInfoByTalentId(id);
                        roleProxy.RoleTalentUnequipReq(gridEquiped.id);
                    });
                }

            }
        }

        // The inactive section mirrors the active one, using the item_lock template with
        // item_handrecord slots and no equip or unload buttons.
        if (talentList.unActiveList.Count > 0)
        {
            Transform talentBtomLine = GameObject.Instantiate<Transform>(m_itemLineActivation);
            talentBtomLine.gameObject.SetActive(true);
            talentBtomLine.SetParent(m_contentActivation);
            talentBtomLine.localScale = Vector3.one;
            talentBtomLine.localPosition = Vector3.zero;
            TextMeshProUGUI imgInactivated = GoHelper.Get<TextMeshProUGUI>(talentBtomLine, "txt_inactivated");
            UIHelper.SetText(imgInactivated, I18nCfg.GetI18n("txt_unactive"));

            Transform itemNode = null;
            int itemIndex = 0;
            for (int i = 0; i < talentList.unActiveList.Count; i++)
            {
                RoleTalent roleTalentState = talentList.unActiveList[i];
                RoleInfo role = roleProxy.GetRole(roleTalentState.roleId);
                for (int j = 0; j < roleTalentState.talentIds.Count; j++)
                {
                    int id = 0;

                    int talentId = roleTalentState.talentIds[j];

                    TalentInfo talentInfo = role.GetTalentInfoByTypeId(talentId);
                    if (talentInfo != null)
                    {
                        // 技能已开启
                        id = talentInfo.id;
                    }

                    if (itemIndex % 2 == 0)
                    {
                        itemNode = GameObject.Instantiate<Transform>(m_itemLockActivation);
                        itemNode.gameObject.SetActive(true);
                        itemNode.SetParent(m_contentActivation);
                        itemNode.localScale = Vector3.one;
                        itemNode.localPosition = Vector3.zero;

                        for (int k = 1; k <= 2; k++)
                        {
                            Transform tempNode = GoHelper.Get<Transform>(itemNode, "item_handrecord" + k);
                            tempNode.gameObject.SetActive(false);
                        }
                    }

                    Transform talentNode = GoHelper.Find<Transform>(itemNode, "item_handrecord" + (itemIndex % 2 + 1));
                    itemIndex++;
                    talentNode.gameObject.SetActive(true);

                    Transform imgBg = GoHelper.Get<Transform>(talentNode, "img_bg_icon_1");
                    Image imgIcon = GoHelper.Get<Image>(imgBg, "img_icon_1");

                    Text txtDesc = GoHelper.Get<Text>(talentNode, "txt_remarks");

                    RoleTalentTemplateVo roleTalentTem = roleServCfg.GetRoleTalent(talentId);

                    // 天赋技能信息
                    LanguageVo loiTalentEffectDesc = RoleCfg.GetTalentDesc(roleTalentTem.effect_id);
                    float value = roleServCfg.GetValue(roleTalentTem.effect_id, roleTalentTem.value);
                    float chance = roleServCfg.GetChance(roleTalentTem.chance);
                    UIHelper.SetText(txtDesc, MultLanguageUtil.Format(loiTalentEffectDesc, value, chance));

                    // Prefers a dedicated gray sprite with the default material. If that sprite is
                    // missing, it falls back to the normal icon drawn with the gray material. The
                    // material is reset first so a clone never keeps a gray material when the gray
                    // sprite exists.
                    imgIcon.sprite = AtlasUtil.GetItemIcon(roleTalentTem.icon + "_gray");
                    imgIcon.material = null;
                    if (imgIcon.sprite == null)
                    {
                        Debug.Log("oh my god->" + roleTalentTem.icon + "_gray");
                        imgIcon.sprite = AtlasUtil.GetItemIcon(roleTalentTem.icon);
                        imgIcon.material = PathUtil.GetGrayMaterial();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the upgrade effect; when shown, a new sequence hides it again after 1.5
    /// seconds. Killing the old sequence without completing it keeps its callback from firing, so a
    /// repeated call restarts the full wait. Passing false hides the effect at once but leaves any
    /// running timer in place.
    /// </summary>
    public void SetUpgradeEffActive(bool isActive)
    {
        m_panUpgradeEff.gameObject.SetActive(isActive);

        if (isActive)
        {
            if (m_seq != null)
            {
                m_seq.Kill(false);
            }

            m_seq = DOTween.Sequence();
            m_seq.AppendInterval(1.5f);
            m_seq.AppendCallback(()=>
            {
                m_panUpgradeEff.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// For each role in m_roleList order, splits the talents from its template into unlocked ones
    /// and the rest, each group tagged with the role id. A role the proxy does not return puts all
    /// its talents in the inactive group. Empty groups are not added, so a role appears at most
    /// once in each list.
    /// </summary>
    public TalentListState GetActiveTablent()
    {
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;

        TalentListState talentState = new TalentListState();

        // 遍历排序列表
        foreach (int roleId in m_roleList)
        {
            RoleTemplateVo roleTempl = roleServCfg.GetRoleTempate(roleId);
            RoleInfo roleInfo = roleProxy.GetRole(roleId);

            List<RoleLevelTemplateVo> listTalentTmp = roleTempl.GetTalentList();


            RoleTalent activeList = new RoleTalent();
            activeList.roleId = roleId;

            RoleTalent unActiveList = new RoleTalent();
            unActiveList.roleId = roleId;

            for (int i = 0; i < listTalentTmp.Count; i++)
            {
                RoleLevelTemplateVo talentTmpVo = listTalentTmp[i];
                int talentId = talentTmpVo.unlock_talent;
                if (roleInfo == null)
                {
                    unActiveList.talentIds.Add(talentId);
                    continue;
                }
                // 天赋的状态
                bool isUnlock = false;

                TalentInfo talentInfo = roleInfo.GetTalentInfoByTypeId(talentId);
                if (talentInfo != null)
                {
                    isUnlock = roleInfo.IsUnlock(talentInfo.id);
                }
                if (isUnlock)
                {
                    activeList.talentIds.Add(talentId);
                }
                else
                {
                    unActiveList.talentIds.Add(talentId);
                }
            }
            if (activeList.talentIds.Count > 0)
            {
                talentState.activeList.Add(activeList);
            }

            if (unActiveList.talentIds.Count > 0)
            {
                talentState.unActiveList.Add(unActiveList);
            }
        }

        return talentState;
    }

    /// <summary>
    /// Data holds the selected role id. The proxy's order list is split into male and female roles,
    /// keeping their relative order, and the selected role's group goes first. Example: order A
    /// male, B female, C male with B selected gives B, A, C, and m_curIndex becomes 0.
    /// </summary>
    private void InitRoleList()
    {
        int roleIdSelect = (int)Data;

        // 初始化，已经排序好的列表
        RoleProxy proxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy servProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg cfg = servProxy.Cfg.role;

        RoleTemplateVo roletempSelect = cfg.GetRoleTempate(roleIdSelect);
        bool isSelectMale = cfg.IsMale(roletempSelect.gender);

        List<int> roleList = proxy.GetRoleOrderList();


        List<int> maleRoleList = new List<int>();
        List<int> femaleRoleList = new List<int>();

        m_roleList.Clear();
        // 不管男女，都将相同的角色置顶
        foreach (int roleid in roleList)
        {
            RoleTemplateVo tempo = cfg.GetRoleTempate(roleid);
            bool isMale = cfg.IsMale(tempo.gender);
            if (isMale)
            {
                maleRoleList.Add(roleid);
            }
            else
            {
                femaleRoleList.Add(roleid);
            }
        }

        if (isSelectMale)
        {
            m_roleList.AddRange(maleRoleList);
            m_roleList.AddRange(femaleRoleList);
        }
        else
        {
            m_roleList.AddRange(femaleRoleList);
            m_roleList.AddRange(maleRoleList);
        }

        // If the selected id is not in the list, GetRoleIndex yields 0 and the first role shows.
        m_curIndex = GetRoleIndex(roleIdSelect);
    }

    /// <summary>
    /// Moves the single highlight to imgSel and remembers the talent id so the next rebuild
    /// restores it. Then it writes the talent's name and its formatted description to the left
    /// panel.
    /// </summary>
    private void ShowSelectInfo(Image imgSel, int talentId)
    {
        // 显示选中标识
        if (m_imgSelect != null)
        {
            m_imgSelect.gameObject.SetActive(false);
        }

        m_imgSelect = imgSel;
        m_imgSelect.gameObject.SetActive(true);
        m_talentIdSelect = talentId;

        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;
        int roleId = GetRoleId(m_curIndex);
        RoleTalentTemplateVo roleTalentTem = roleServCfg.GetRoleTalent(talentId);
        RoleTemplateVo roleTemplateVo = roleServCfg.GetRoleTempate(talentId);
        RoleTalentTemplate roleTalentTemp = RoleCfg.GetRoleTalent(roleTalentTem.effect_id);

        // 描述
        LanguageVo loiTalentEffectDesc = RoleCfg.GetTalentDesc(roleTalentTem.effect_id);
        // 技能名字
        UIHelper.SetText(m_txtSkillName, roleTalentTemp.name);

        // 显示技能内容
        float value = roleServCfg.GetValue(roleTalentTem.effect_id, roleTalentTem.value);
        float chance = roleServCfg.GetChance(roleTalentTem.chance);
        UIHelper.SetText(m_txtSkillDesc, MultLanguageUtil.Format(loiTalentEffectDesc, value, chance));
    }

    /// <summary>
    /// Opens the attribute popup for grid m_curGrid. It is only reached from an equipped slot's
    /// click, where the grid's talent is set, and it fills the description the same way the lists
    /// do.
    /// </summary>
    private void ShowPanAttr()
    {
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;

        GridInfo gridInfo = roleProxy.GetGridInfoByGrid(m_curGrid);
        RoleTalentTemplateVo roleTalentTem = roleServCfg.GetRoleTalent(gridInfo.talent.talentTypeId);
        LanguageVo loiTalentEffectDesc = RoleCfg.GetTalentDesc(roleTalentTem.effect_id);

        m_panAttr.gameObject.SetActive(true);

        // 显示技能内容
        float value = roleServCfg.GetValue(roleTalentTem.effect_id, roleTalentTem.value);
        float chance = roleServCfg.GetChance(roleTalentTem.chance);
        UIHelper.SetText(m_txtEquipDesc, MultLanguageUtil.Format(loiTalentEffectDesc, value, chance));

        // Grid 2 puts the arrow at x 0 and grid 3 at 108; grid 1 and any other number keep -108.
        // The y and z values are preserved.
        Vector3 localPos = m_gridArrow.localPosition;
        int arrowPosX = -108;
        if (m_curGrid == 2)
        {
            arrowPosX = 0;
        }
        else if (m_curGrid == 3)
        {
            arrowPosX = 108;
        }

        m_gridArrow.localPosition = new Vector3(arrowPosX, localPos.y, localPos.z);
    }

    /// <summary>
    /// Converts the role's remaining time to display text with TimeHelper.
    /// </summary>
    private void SetRemainTimeText(RoleInfo roleInfo)
    {
        UIHelper.SetText(m_txtLastTime, TimeHelper.GetTimeStr(roleInfo.GetRoleRemainTime()));
    }

    /// <summary>
    /// Returns 1 at the first index, -1 at the last and 0 between. The first check wins, so a
    /// one-role list returns 1.
    /// </summary>
    int JudgePos()
    {
        int max = m_roleList.Count;
        if (m_curIndex == 0)
        {
            return 1;//最左
        }
        else if (m_curIndex == max - 1)
        {
            return -1;//最右
        }
        else
        {
            return 0;//中间
        }
    }

    /// <summary>
    /// Linear search for the first match; an id that is absent yields 0, the first role.
    /// </summary>
    int GetRoleIndex(int roleId)
    {
        for (int i = 0; i < m_roleList.Count; i++)
        {
            if (m_roleList[i] == roleId)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the id at index, or 0 when index is outside the list, e.g. index 3 in a three-role
    /// list or any index of an empty list.
    /// </summary>
    int GetRoleId(int index)
    {
        for (int i = 0; i < m_roleList.Count; i++)
        {
            if (i == index)
            {
                return m_roleList[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Steps back, clamped at 0, and clears the selection so the new role's first talent gets
    /// highlighted; then it redraws model, header and tab in the same order Active uses.
    /// </summary>
    void OnClickBtnLeft()
    {
        m_curIndex--;
        m_curIndex = Mathf.Max(m_curIndex, 0);

        m_talentIdSelect = 0;

        ShowRoleAnimator();
        ShowRoleInfo();
        ShowCurTabContent();
    }

    /// <summary>
    /// Steps forward, clamped at the last index, and otherwise works like OnClickBtnLeft.
    /// </summary>
    void OnClickBtnRight()
    {
        m_curIndex++;
        m_curIndex = Mathf.Min(m_curIndex, m_roleList.Count - 1);

        m_talentIdSelect = 0;

        ShowRoleAnimator();
        ShowRoleInfo();
        ShowCurTabContent();
    }

    /// <summary>
    /// Only redraws the list; the grid slots are refreshed through ShowCurTabContent instead.
    /// </summary>
    void OnToggleSkill()
    {
        ShowRoleSkill();
    }

    void OnToggleTalent()
    {
        ShowAllSkill();
    }

    /// <summary>
    /// Closes the popup and asks to unequip by grid number m_curGrid, unlike the list buttons,
    /// which pass the looked-up grid's id.
    /// </summary>
    void OnClickUnLoad()
    {
        m_panAttr.gameObject.SetActive(false);

        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        roleProxy.RoleTalentUnequipReq(m_curGrid);
    }

    void OnClickCloseTips()
    {
        m_panAttr.gameObject.SetActive(false);
    }

    /// <summary>
    /// The upgrade request is only sent while the role exists; otherwise a red tip shows. The false
    /// argument marks it as the non-gem path.
    /// </summary>
    void OnClickUpgrade()
    {
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        int roleId = GetRoleId(m_curIndex);

        // 判断是否过了持续时间
        RoleInfo roleInfo = roleProxy.GetRole(roleId);
        if (roleInfo.IsExist())
        {
            roleProxy.RoleUpgradeReq(roleId, false);
        }
        else
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_can_not_upgrade_lv"), 0f);
        }
    }

    /// <summary>
    /// The gem path also requires a level above 0 and passes true; its button is hidden in
    /// BindWidgets.
    /// </summary>
    void OnClickGemUpgrade()
    {
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        int roleId = GetRoleId(m_curIndex);

        // 判断是否过了持续时间
        RoleInfo roleInfo = roleProxy.GetRole(roleId);
        if (roleInfo.level >0 && roleInfo.IsExist())
        {
            roleProxy.RoleUpgradeReq(roleId, true);
        }
        else
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_can_not_upgrade_lv"), 0f);
        }
    }

    /// <summary>
    /// The notification hands this view to the command registered in the constructor; widgets are
    /// bound last, after the base setup and the safe-area adapter.
    /// </summary>
    public override void Awake(GameObject go)
    {
        AppFacade.Instance.SendNotification("COMMAND_ROLE_SKILL", this);

        base.Awake(go);

        go.AddComponent<ScreenSafeAreaAdapter>();

        BindWidgets();
    }

    /// <summary>
    /// Looks up every widget by name once, wires the static buttons and toggles, and sets the
    /// starting panel visibility.
    /// </summary>
    void BindWidgets()
    {
        m_roleNode = GoHelper.Get<Transform>(transform, "btn_role");

        m_panSex[0] = GoHelper.Get<Transform>(transform, "icon_man_1");
        m_panSex[1] = GoHelper.Get<Transform>(transform, "icon_man_2");


        m_imgLastBg = GoHelper.Get<Image>(transform, "img_bg_last_2");
        m_panUpgradeEff = GoHelper.Get<Transform>(transform, "fx_upgrade");
        m_panUpgradeEff.gameObject.SetActive(false);//默认关闭
        // Reads the time text by a direct path under the background rather than through GoHelper.
        m_txtLastTime = m_imgLastBg.transform.Find("item/txt_last_num").GetComponent<TextMeshProUGUI>();

        Transform imgTopName = GoHelper.Get<Transform>(transform, "img_top_name");
        m_txtLv = GoHelper.Get<TextMeshProUGUI>(imgTopName, "txt_lv");
        m_txtName = GoHelper.Get<TextMeshProUGUI>(imgTopName, "txt_name");

        m_imgTips = GoHelper.Get<Image>(transform, "img_tips");
        m_imgTips.gameObject.SetActive(false);


        TButton btnImg_bg_name = GoHelper.Get<TButton>(transform, "img_bg_name");
        btnImg_bg_name.onClick.AddListener(() =>
        {
            RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
            roleProxy.RoleEventReq();
        });

        TButton btnHowPlayInfo = GoHelper.Get<TButton>(transform, "howtoplay_info");
        btnHowPlayInfo.onClick.AddListener(() =>
        {
            // 显示说明
            SingletonMonoBehaviour<UIMgr>.Instance.Show<RoleSkillHelpView>();
        });


        // 装备卸载tips面板
        m_panAttr = GoHelper.Get<Transform>(transform, "attributes_pop");
        m_txtEquipDesc = GoHelper.Get<Text>(m_panAttr, "txt_treasure_explan");
        m_gridArrow = GoHelper.Get<Transform>(m_panAttr, "arrow_right");

        TButton btnUninstall = GoHelper.Get<TButton>(m_panAttr, "btn_uninstall");
        TButton btnClose = GoHelper.Get<TButton>(m_panAttr, "btn_attrpop_close");

        btnUninstall.onClick.AddListener(OnClickUnLoad);
        btnClose.onClick.AddListener(OnClickCloseTips);


        /////////////////////////////////////////////////////////////
        // 我的技能
        /////////////////////////////////////////////////////////////
        m_panSkill = GoHelper.Get<Transform>(transform, "pan_roleupgrade");
        m_contentSkill = GoHelper.Get<Transform>(m_panSkill, "content_skill");
        m_itemSkill = GoHelper.Get<Transform>(m_contentSkill, "item_skill");

        // The template is hidden and moved out of the list under ViewTemplateRoot before the list
        // is cleared, so clearing never removes it and clones start inactive until activated.
        m_itemSkill.gameObject.SetActive(false);
        m_itemSkill.SetParent(varBridge.ViewTemplateRoot);
        GoHelper.ClearChild(m_contentSkill);

        m_txtSkillDesc = GoHelper.Get<Text>(m_panSkill, "txt_talent_2");
        m_txtSkillTips = GoHelper.Get<TextMeshProUGUI>(m_panSkill, "txt_tips_3");

        m_btnUpgrade = GoHelper.Get<TButton>(m_panSkill, "btn_upgrade");
        m_btnGemUpgrade = GoHelper.Get<TButton>(m_panSkill, "btn_akeyupgrade");
        // 关掉这个钻石功能
        m_btnGemUpgrade.gameObject.SetActive(false);

        m_btnUpgrade.onClick.AddListener(OnClickUpgrade);
        m_btnGemUpgrade.onClick.AddListener(OnClickGemUpgrade);

        m_txtGemCost = GoHelper.Get<TextMeshProUGUI>(m_btnGemUpgrade.transform, "txt_consumption");
        m_imgIconCost = GoHelper.Get<Image>(m_panSkill, "icon_treasure");

        // Slots named img_bg_icon_1 to 3 under the view root, matching grid numbers 1 to 3.
        for (int i = 0; i < m_talentGrid.Length; i++)
        {
            m_talentGrid[i] = GoHelper.Get<Transform>(transform, "img_bg_icon_" + (i + 1));
        }

        /////////////////////////////////////////////////////////////
        // 图鉴
        /////////////////////////////////////////////////////////////
        m_panTalent = GoHelper.Get<Transform>(transform, "pan_illustrated");
        m_contentActivation = GoHelper.Get<Transform>(m_panTalent, "content_activation");

        // The three whole-roster templates are parked the same way as item_skill, for the same
        // reason.
        m_itemLineActivation = GoHelper.Get<Transform>(m_contentActivation, "item_line");
        m_itemLineActivation.gameObject.SetActive(false);
        m_itemLineActivation.SetParent(varBridge.ViewTemplateRoot);

        m_itemUnlockActivation = GoHelper.Get<Transform>(m_contentActivation, "item_unlock");
        m_itemUnlockActivation.gameObject.SetActive(false);
        m_itemUnlockActivation.SetParent(varBridge.ViewTemplateRoot);

        m_itemLockActivation = GoHelper.Get<Transform>(m_contentActivation, "item_lock");
        m_itemLockActivation.gameObject.SetActive(false);
        m_itemLockActivation.SetParent(varBridge.ViewTemplateRoot);


        m_btnLeft = GoHelper.Get<TButton>(transform, "btn_left");
        m_btnRight = GoHelper.Get<TButton>(transform, "btn_right");

        m_btnLeft.onClick.AddListener(OnClickBtnLeft);
        m_btnRight.onClick.AddListener(OnClickBtnRight);

        m_togSkill = GoHelper.Get<Toggle>(transform, "tog_role_upgrade");
        // Only the turning-on event acts, so switching tabs redraws once even though the other
        // toggle also reports turning off.
        m_togSkill.onValueChanged.AddListener((bool isOn) => 
        {
            if (isOn)
            {
                m_tab = enTabSkill.Skill;
                OnToggleSkill();
            }
        });

        Toggle togTalent = GoHelper.Get<Toggle>(transform, "tog_talent");
        togTalent.onValueChanged.AddListener((bool isOn) => 
        {
            if (isOn)
            {
                m_tab = enTabSkill.AllSkill;
                OnToggleTalent();
            }
        });

        // The screen starts on the skill panel, with the whole-roster panel and the attribute
        // popup hidden.
        m_panSkill.gameObject.SetActive(true);
        m_panTalent.gameObject.SetActive(false);
        m_panAttr.gameObject.SetActive(false);
    }

    // 刷新时间的
    private Sequence updateSeq;

    /// <summary>
    /// InitRoleList must run first because every show method reads m_roleList and m_curIndex.
    /// Setting isOn can fire the toggle listener and draw the skill list once already; m_tab is
    /// still set explicitly for the case where the toggle was already on.
    /// </summary>
    public override void Active()
    {
        base.Active();

        InitRoleList();
        m_togSkill.isOn = true;
        m_tab = enTabSkill.Skill;

        ShowRoleAnimator();
        ShowRoleInfo();
        ShowCurTabContent();

        // 每帧刷新界面
        if (updateSeq != null)
        {
            updateSeq.Kill(false);
        }

        // An endless looping sequence whose update callback refreshes the header; any old one is
        // killed first so reopening never runs two.
        updateSeq = DOTween.Sequence();
        updateSeq.SetLoops(-1, LoopType.Yoyo);
        updateSeq.OnUpdate(() => 
        {
            UpdateRoleRemainTime();
        });
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    /// <summary>
    /// Called on every update of updateSeq and reruns the whole of ShowRoleInfo, not only the time
    /// text.
    /// </summary>
    public void UpdateRoleRemainTime()
    {
        this.ShowRoleInfo();
    }

    /// <summary>
    /// Fades node_content first. base.Hide, the notification and stopping the timer all run only in
    /// the fade's completion callback, so the header keeps refreshing during the fade. The field is
    /// nulled so Active's next check finds nothing to kill.
    /// </summary>
    public override void Hide()
    {
        PopupHelper.Fade(this, transform.Find("node_content"), () => 
        {
            base.Hide();

            AppFacade.Instance.SendNotification("VIEW_ROLE_LSIT");

            if (updateSeq != null)
            {
                updateSeq.Kill(false);
                updateSeq = null;
            }
        });
    }
}
