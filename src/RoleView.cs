/*
 * Drives the role selection screen: male and female role lists, the selected role's name, level,
 * remaining time and Spine model, three talent slots, and a use/renew button. Opening the view
 * calls InitView, which builds the male list, refreshes the talent slots and selects the user's
 * current role, then requests fresh role data; UpdateRoleList later rebuilds both lists and
 * restarts a coroutine hosted on Main.Instance that refreshes the selected role's timer about once
 * a second. ShowSelRoleInfo and the coroutine share currentSelectRoleId and the button widgets.
 * Hide stops that coroutine, clears the static instance and destroys the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using DG.Tweening;
using TMPro;

public class RoleView : UIView
{
    /// <summary>
    /// Set in Awake and cleared in Clear, so it is null whenever the view has been hidden.
    /// </summary>
    public static RoleView instance;

    /// <summary>
    /// Seconds since the last timer refresh; the coroutine compares it against 1 to decide when to
    /// refresh.
    /// </summary>
    private float passTime;

    /// <summary>
    /// 上次整秒误差
    /// </summary>
    private float lastCountTime;

    /// <summary>
    /// Parent node of the loaded role model; its children are cleared before each new model is
    /// attached.
    /// </summary>
    private Transform m_roleNode;

    private SkeletonGraphic m_skleletonGraphic;

    /// <summary>
    /// Index 0 is shown when the role template's sex parses to 0, index 1 otherwise.
    /// </summary>
    public Transform[] m_panSex = new Transform[2] { null, null };

    /// <summary>
    /// 监听角色当前播放动画
    /// </summary>
    private int m_curAniIndex;

    /// <summary>
    /// 监听角色当前动作的 Spine 动画
    /// </summary>
    private int m_curAniChildIndex = 1;

    private Image m_imgLastBg;

    private TextMeshProUGUI m_txtLastTime;

    private TButton m_btnUse;

    private TextMeshProUGUI m_btnTxt;

    private Image m_imgTips;

    private TextMeshProUGUI m_txtName;

    private TextMeshProUGUI m_txtLv;

    /// <summary>
    /// 天赋属性弹出面板
    /// </summary>
    private Transform m_panAttr;

    /// <summary>
    /// Talent slot buttons; array index i holds slot number i + 1.
    /// </summary>
    private Transform[] m_talentGrid = new Transform[3];

    /// <summary>
    /// 当前索引的空位
    /// </summary>
    private int m_curGrid;

    private Text m_txtEquipDesc;

    private Transform[] m_itemDay = new Transform[3];

    private Transform m_gridArrow;

    /// <summary>
    /// The Complete handler currently attached to the Spine animation state, kept so it can be
    /// detached before another is attached.
    /// </summary>
    private Spine.AnimationState.TrackEntryDelegate m_trackEntry;

    private List<int> m_list = new List<int>();

    /// <summary>
    /// 更新时间的协程
    /// </summary>
    private System.Collections.IEnumerator allRoleTimeRoutine;

    /// <summary>
    /// 当前选中的角色
    /// </summary>
    public int currentSelectRoleId;

    private ScrollDynamicContent dynamicContentMale;
    private ScrollDynamicContent dynamicContentFeMale;


    /// <summary>
    /// Rebuilt from RoleProxy on each list update; the list item callbacks index into these by
    /// scroll position.
    /// </summary>
    private List<RoleInfo> maleDataList = new List<RoleInfo>();
    private List<RoleInfo> femaleDataList = new List<RoleInfo>();

    /// <summary>
    /// The commands registered here are triggered with this view by Awake and Hide through
    /// SendNotification.
    /// </summary>
    public RoleView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Role";
        UIPath = PathUtil.GetUIPath(UIName);

        // 对 context 层的逻辑进行替换，这里是没有使用场景进行的实现
        AppFacade.Instance.RegisterCommand("COMMAND_ROLE", typeof(RoleCommand));
        AppFacade.Instance.RegisterCommand("COMMAND_ROLE_DESTORY", typeof(RoleDestoryCommand));
    }

    /// <summary>
    /// Rebuilds both lists from current proxy data and restarts the timer coroutine. The detail
    /// panel is redrawn only when the selected role differs from the user's in-use role; after
    /// that, listeners of VIEW_ROLE_SELECT receive the selected id.
    /// </summary>
    public void UpdateRoleList()
    {
        Debug.Log("UpdateRoleList");

        UpdateListMale();
        UpdateListFemale();

        StartRoleTimeRoutine();

        UserProxy p_user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (currentSelectRoleId != p_user.UserInfo.role)
        {
            ShowSelRoleInfo(currentSelectRoleId);
        }

        TJTopicMgr.Instance.Publish("VIEW_ROLE_SELECT", currentSelectRoleId);
    }

    /// <summary>
    /// Fills the detail panel from two sources: RoleProxy supplies level, ownership and remaining
    /// time, while RoleCfg supplies name, sex and animator resource. The button logic matches
    /// UpdateSelfRoleValue: the in-use role shows renewal only when time remains, another owned
    /// role shows use, and an unowned role hides the button.
    /// </summary>
    public void ShowSelRoleInfo(int roleId)
    {
        UserProxy p_user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;

        RoleInfo p_roleInfo = p_role.GetRole(roleId);

        RoleTemplate vo_role = RoleCfg.GetRole(roleId);

        UIHelper.SetText(m_txtName, vo_role.name);
        UIHelper.SetText(m_txtLv, string.Format("Lv{0}", p_roleInfo.level));

        m_imgLastBg.gameObject.SetActive(p_roleInfo.IsExist());

        // The sex field is a string; "0" shows the first icon and any other number shows the
        // second.
        if (int.Parse(vo_role.sex) == 0)
        {
            m_panSex[0].gameObject.SetActive(true);
            m_panSex[1].gameObject.SetActive(false);
        }
        else
        {
            m_panSex[1].gameObject.SetActive(true);
            m_panSex[0].gameObject.SetActive(false);
        }

        if (p_roleInfo.IsExist())
        {
            //如果角色已存在，剩余为-1，是永久时间
            UIHelper.SetText(m_txtLastTime, TimeHelper.GetTimeStr(p_roleInfo.GetRoleRemainTime()));
            if (roleId == p_user.UserInfo.role)
            {   
                //当前角色如果是永久,续费隐藏
                if (p_roleInfo.GetRoleRemainTime() > 0)
                {
                    m_btnUse.gameObject.SetActive(true);
                    UIHelper.SetText(m_btnTxt, I18nCfg.GetI18n("txt_renewal"));
                }
                else
                {
                    m_btnUse.gameObject.SetActive(false);
                }
            }
            else
            {
                m_btnUse.gameObject.SetActive(true);
                UIHelper.SetText(m_btnTxt, I18nCfg.GetI18n("txt_item_oper_use"));
            }
        }
        else
        {
            m_btnUse.gameObject.SetActive(false);
        }

        // Assigned after the panel is drawn, so the old selection is still in the field while the
        // button state above is decided.
        currentSelectRoleId = roleId;

        // Removes the previous model before loading the new one so only one role is shown.
        GoHelper.ClearChild(m_roleNode);

        GameObject resPrefab = null;

        string role_res = RoleCfg.GetRole(currentSelectRoleId).animator;

        resPrefab = PathUtil.GetRole(role_res);

        if (resPrefab != null)
        {
            resPrefab.transform.SetParent(m_roleNode);
            // The loaded model is placed at the node's origin with unit scale, whatever transform
            // it was loaded with.
            resPrefab.transform.localScale = Vector3.one;
            resPrefab.transform.localPosition = Vector3.zero;
            m_skleletonGraphic = GoHelper.Get<SkeletonGraphic>(resPrefab.transform, role_res);
        }
        // Reset to 0 so PlayAnimator advances it to 1 and the new model starts with "Hi_1".
        m_curAniIndex = 0;
        PlayAnimator();
    }

    /// <summary>
    /// 打开购买界面
    /// </summary>
    /// <param name="roleId"></param>
    public void ShowBuyPan(int roleId)
    {
        ServCfgProxy p_servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        RoleServCfg p_role = p_servCfg.Cfg.role;

        // A role can be bought only if at least one of its template entries has a source of type
        // "store". Otherwise the role's localized description is shown as a tip and no purchase
        // view opens.
        RoleTemplateVo p_roleTemplate = p_role.GetRoleTempate(roleId);

        bool isCanBuy = false;
        foreach (var item in p_roleTemplate.template)
        {
            if (item.source != null && item.source.type == "store")
            {
                isCanBuy = true;
                break;
            }
        }

        if (!isCanBuy)
        {
            TipsNoticeView.Instance.ShowTipsGreen(MultLanguageUtil.Get(
                RoleCfg.GetDesc(roleId))
            );
            return;
        }

        SingletonMonoBehaviour<UIMgr>.Instance.Show<RoleBuyView>(p_roleTemplate);
    }

    /// <summary>
    /// 刷新天赋位
    /// </summary>
    public void ShowTalentGrid()
    {
        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy p_servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        RoleServCfg p_cfg = p_servCfg.Cfg.role;

        // Each of the three slots takes one of three states. A locked slot shows the lock and
        // explanation text and gives a tip when clicked. An equipped slot shows the talent icon
        // and opens the attribute popup. An empty unlocked slot shows the add icon and opens the
        // skill view for the selected role.
        for (int index = 1; index <= 3; index++)
        {
            Transform btn_grid = m_talentGrid[index - 1];

            // Copied into a local so each click delegate keeps its own slot number; a delegate
            // capturing the loop variable itself would see its value after the loop ends, which is
            // 4.
            int grid = index;

            GridInfo p_grid = p_role.GetGridInfoByGrid(grid);

            Image img_add = GoHelper.Find<Image>(btn_grid, "img_add");
            Image img_icon = GoHelper.Find<Image>(btn_grid, "img_icon_1");
            Image img_lock = GoHelper.Find<Image>(btn_grid, "img_lock");
            Text txt_nonequip = GoHelper.Find<Text>(btn_grid, "txt_noequip");

            TButton btn = btn_grid.GetComponent<TButton>();

            bool isLock = p_grid.@lock;
            bool isEquip = p_grid.talent != null ? true : false;

            RoleTalentGridTemplateVo vo_grid = p_cfg.GetRoleTalentGrid(index);

            img_lock.gameObject.SetActive(isLock);
            txt_nonequip.gameObject.SetActive(isLock);

            img_icon.gameObject.SetActive(isEquip);
            img_add.gameObject.SetActive(!isLock && !isEquip);

            // Listeners are cleared first because this method runs again on every refresh and
            // would otherwise stack handlers.
            btn.onClick.RemoveAllListeners();

            if (isEquip)
            {
                RoleTalentTemplateVo p_talent = p_cfg.GetRoleTalent(p_grid.talent.talentTypeId);
                img_icon.sprite = AtlasUtil.GetItemIcon(p_talent.icon);
                btn.onClick.AddListener(delegate
                {
                    m_curGrid = grid;
                    ShowPanAttr();
                });
            }
            else if (!isEquip && !isLock)
            {
                btn.onClick.AddListener(delegate
                {
                    SingletonMonoBehaviour<UIMgr>.Instance.Show<RoleSkillView>(currentSelectRoleId);
                });
            }

            if (isLock)
            {
                // Default tip text, replaced below when the unlock type is role_level or vip.
                string strTips = "默認開啟的并沒有開啟";
                if (vo_grid.unlock_type == "default")
                {
                    UIHelper.SetText(txt_nonequip, "error");
                }
                else if (vo_grid.unlock_type == "role_level")
                {
                    UIHelper.SetText(txt_nonequip, string.Empty);
                    // The role_level tip formats the slot's unlock value into the localized level
                    // requirement text.
                    strTips = string.Format(I18nCfg.GetI18nWithLang("txt_role_all_lv"), vo_grid.value);
                }
                else if (vo_grid.unlock_type == "vip")
                {
                    LanguageVo strContent = I18nCfg.GetI18n("txt_vip_open");
                    UIHelper.SetText(txt_nonequip, strContent);
                    strTips = MultLanguageUtil.Get(strContent);
                }

                btn.onClick.AddListener(delegate
                {
                    TipsNoticeView.Instance.ShowTipsGreen(strTips);
                });
            }
        }
    }

    /// <summary>
    /// 单独刷新当前角色等级
    /// </summary>
    public void ShowCurRoleLv()
    {
        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;

        RoleInfo p_roleInfo = p_role.GetRole(currentSelectRoleId);

        UIHelper.SetText(m_txtLv, string.Format("Lv{0}", p_roleInfo.level));
    }

    /// <summary>
    /// 当转职一个新角色
    /// </summary>
    public void ShowNewRoleMsg()
    {
        // Read into a local before the guide field is reset at the end of this method; the delayed
        // callback uses this copy.
        int role_id = GuideMgr.Instance.TmpGuideRoleId;

        DG.Tweening.Sequence mSequence = DOTween.Sequence();
        // The confirmation box appears after a 0.8 second delay, not immediately.
        mSequence.AppendInterval(0.8f);
        mSequence.OnComplete(delegate ()
        {
            MessageBoxCallback n_box = new MessageBoxCallback();
            LanguageVo roleName = RoleCfg.GetName(role_id);
            string c = string.Format(I18nCfg.GetI18nWithLang("txt_use_role"), MultLanguageUtil.Get(roleName));
            n_box.content = c;
            n_box.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
            n_box.leftBtnCb = delegate () { };
            n_box.rightName = I18nCfg.GetI18nWithLang("txt_sure");
            n_box.rightBtnCb = delegate ()
            {
                RoleProxy RoleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
                // Only after the use request succeeds is the new role drawn and its selection
                // published.
                RoleProxy.RoleUseReq(role_id, delegate ()
                {
                    ShowSelRoleInfo(role_id);

                    TJTopicMgr.Instance.Publish("VIEW_ROLE_SELECT", role_id);
                });
            };
            SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(n_box);
        });

        GuideMgr.Instance.TmpGuideRoleId = 0;
    }

    private void InitView()
    {
        // Only the male list is built here, passing dataDelay as true to each item's Init; the
        // female list is filled by UpdateRoleList.
        UpdateListMale(true);

        dynamicContentMale.gameObject.SetActive(true);
        dynamicContentFeMale.gameObject.SetActive(false);

        // 更新天赋
        ShowTalentGrid();

        UserProxy p_user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        // Opening always starts on the role the user currently uses.
        currentSelectRoleId = p_user.UserInfo.role;
        ShowSelRoleInfo(p_user.UserInfo.role);

        TJTopicMgr.Instance.Publish("VIEW_ROLE_SELECT", currentSelectRoleId);
    }

    private void StartRoleTimeRoutine()
    {
        // Stopping the previous instance keeps a single timer running when UpdateRoleList is
        // called repeatedly.
        if (allRoleTimeRoutine != null)
        {
            Main.Instance.StopCoroutine(allRoleTimeRoutine);
        }
        allRoleTimeRoutine = UpdateRoleRemainTime();
        Main.Instance.StartCoroutine(allRoleTimeRoutine);
    }

    /// <summary>
    /// 显示当前选择角色的时效
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator UpdateRoleRemainTime()
    {
        // Starting at 1 makes the first loop refresh at once. Afterwards passTime is the time
        // since the last refresh, sampled every 0.2 seconds: with refreshes at t = 10.0, samples
        // at 10.2, 10.4, 10.6 and 10.8 stay below 1, and the one at 11.0 reaches 1 and triggers
        // the next.
        passTime = 1;
        lastCountTime = Time.time;

        // Ends on its own once the view's object is inactive or its transform is gone.
        while (transform != null && gameObject.activeSelf)
        {
            if (passTime >= 1)
            {
                passTime--;

                lastCountTime = Time.time;

                // The selected role's time is refreshed once for each list that contains its id.
                for (int i = 0; i < maleDataList.Count; i++)
                {
                    if (maleDataList[i].typeId == currentSelectRoleId)
                    {
                        UpdateSelfRoleValue(currentSelectRoleId);
                        break;
                    }
                }

                for (int i = 0; i < femaleDataList.Count; i++)
                {
                    if (femaleDataList[i].typeId == currentSelectRoleId)
                    {
                        UpdateSelfRoleValue(currentSelectRoleId);
                        break;
                    }
                }
            }
            // Recomputed from the clock every pass, so the decrement above does not carry over.
            passTime = Time.time - lastCountTime;
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }

    /// <summary>
    /// Rebuilds maleDataList in the proxy's male ordering and binds the scroll content's item
    /// callback to it. Recycled items reuse an existing RoleViewItem or get one added, and Init
    /// with the new count makes the scroll content lay out again.
    /// </summary>
    private void UpdateListMale(bool dataDelay = false)
    {
        maleDataList.Clear();

        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        var order_list = p_role.GetRoleOrderList();
        var list = p_role.GetRoleOrderMaleList(order_list);
        for (int i = 0; i < list.Count; i++)
        {
            RoleInfo roleInfo = p_role.GetRole(list[i]);
            maleDataList.Add(roleInfo);
        }

        dynamicContentMale.initItemView = delegate (int nIndex, Transform _transform)
        {
            // Indexes outside the current list are logged and skipped rather than drawn.
            if (nIndex < 0 || nIndex >= maleDataList.Count)
            {
                Debug.Log("ScrollDynamicContent bug #1");
                return;
            }

            GameObject itemObj = _transform.gameObject;
            RoleViewItem viewItem = itemObj.GetComponent<RoleViewItem>();
            if (viewItem == null)
            {
                viewItem = itemObj.AddComponent<RoleViewItem>();
            }

            viewItem.Init(this, maleDataList[nIndex], dataDelay);
        };
        dynamicContentMale.Init(maleDataList.Count);
    }

    /// <summary>
    /// Same as UpdateListMale for the female ordering and scroll content.
    /// </summary>
    private void UpdateListFemale(bool dataDelay = false)
    {
        femaleDataList.Clear();

        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        var order_list = p_role.GetRoleOrderList();
        var list = p_role.GetRoleOrderFemaleList(order_list);
        for (int i = 0; i < list.Count; i++)
        {
            RoleInfo roleInfo = p_role.GetRole(list[i]);
            femaleDataList.Add(roleInfo);
        }

        dynamicContentFeMale.initItemView = delegate (int nIndex, Transform _transform)
        {
            if (nIndex < 0 || nIndex >= femaleDataList.Count)
            {
                Debug.LogError("ScrollDynamicContent bug #1");
                return;
            }
            GameObject itemObj = _transform.gameObject;
            RoleViewItem viewItem = itemObj.GetComponent<RoleViewItem>();
            if (viewItem == null)
            {
                viewItem = itemObj.AddComponent<RoleViewItem>();
            }

            viewItem.Init(this, femaleDataList[nIndex], dataDelay);
        };

        dynamicContentFeMale.Init(femaleDataList.Count);
    }

    /// <summary>
    /// 更新选择的角色的时间
    /// </summary>
    /// <param name="roleId"></param>
    private void UpdateSelfRoleValue(int roleId)
    {
        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        UserProxy p_user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        RoleInfo p_roleInfo = p_role.GetRole(roleId);
        if (p_roleInfo.IsExist())
        {
            int time = p_roleInfo.GetRoleRemainTime();
            UIHelper.SetText(m_txtLastTime, TimeHelper.GetTimeStr(time));
            if (roleId == p_user.UserInfo.role)
            {
                // For the in-use role only a positive remaining time shows renewal; permanent
                // roles have no button.
                if (time > 0)
                {
                    m_btnUse.gameObject.SetActive(true);
                    UIHelper.SetText(m_btnTxt, I18nCfg.GetI18n("txt_renewal"));
                }
                else
                {
                    m_btnUse.gameObject.SetActive(false);
                }
            }
            else
            {
                m_btnUse.gameObject.SetActive(true);
                UIHelper.SetText(m_btnTxt, I18nCfg.GetI18n("txt_item_oper_use"));
            }
        }
        else
        {
            m_btnUse.gameObject.SetActive(false);
        }
        m_imgLastBg.gameObject.SetActive(p_roleInfo.IsExist());
    }

    /// <summary>
    /// 显示属性
    /// </summary>
    private void ShowPanAttr()
    {
        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        ServCfgProxy p_servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        RoleServCfg p_cfg = p_servCfg.Cfg.role;

        GridInfo p_grid = p_role.GetGridInfoByGrid(m_curGrid);

        RoleTalentTemplateVo p_talent = p_cfg.GetRoleTalent(p_grid.talent.talentTypeId);

        // 多语言描述
        LanguageVo strDesc = RoleCfg.GetTalentDesc(p_talent.effect_id);

        m_panAttr.gameObject.SetActive(true);

        // The talent's effect value and chance are converted by the server config and formatted
        // into the localized effect description.
        float effect = p_cfg.GetValue(p_talent.effect_id, p_talent.value);
        float chance = p_cfg.GetChance(p_talent.chance);

        UIHelper.SetText(m_txtEquipDesc, MultLanguageUtil.Format(strDesc, effect, chance));
        Vector3 pos = m_panAttr.localPosition;

        // Slot 1 keeps the default Y; slots 2 and 3 move the popup lower so it lines up with the
        // clicked slot.
        float posY = -8.9f;
        if (m_curGrid == 2)
        {
            posY = -99.31f;
        }
        else if (m_curGrid == 3)
        {
            posY = -198.73f;
        }
        m_panAttr.localPosition = new Vector3(pos.x, posY, pos.z);
    }

    private string GetAnimateName()
    {
        // Produces names such as "Hi_1" or "Lose_2" from the action index and child index.
        string[] roleAni = new string[4] { "Idle", "Hi", "Win", "Lose" };
        return roleAni[m_curAniIndex] + "_" + m_curAniChildIndex;
    }

    private void RemoveTrackEntry()
    {
        if (m_trackEntry != null)
        {
            // Detaches the stored handler so at most one Complete handler stays attached to the
            // animation state.
            m_skleletonGraphic.AnimationState.Complete -= m_trackEntry;
            m_trackEntry = null;
        }
    }

    /// <summary>
    /// Starts the next action from its first clip. The index steps 1, 2, 3, then wraps to 1,
    /// because the 0 produced by the modulo is replaced by 1: from 3, (3 + 1) % 4 = 0, which
    /// becomes 1. Idle is therefore never chosen here and plays only as OnComplete's fallback.
    /// </summary>
    private void PlayAnimator()
    {
        m_curAniChildIndex = 1;
        m_curAniIndex++;
        m_curAniIndex = m_curAniIndex % 4;

        if (m_curAniIndex == 0)
        {
            m_curAniIndex = 1;
        }
        string aniName = GetAnimateName();

        m_skleletonGraphic.AnimationState.SetAnimation(
            0,
            aniName,
            false
        );

        // The old handler is swapped for a new one so completing this clip chains into OnComplete.
        RemoveTrackEntry();
        m_trackEntry = (TrackEntry trackEntry) =>
        {
            OnComplete(trackEntry);
        };
        m_skleletonGraphic.AnimationState.Complete += m_trackEntry;
    }

    /// <summary>
    /// Plays the clips of one action in order, for example Win_1, Win_2, Win_3. When the next
    /// numbered clip is not in the skeleton data, it switches to looping Idle_1 and detaches the
    /// handler, so the chain stops.
    /// </summary>
    private void OnComplete(TrackEntry trackEntry)
    {
        m_curAniChildIndex++;
        string aniName = GetAnimateName();
        if (m_skleletonGraphic.Skeleton.Data.FindAnimation(aniName) == null)
        {
            m_skleletonGraphic.AnimationState.SetAnimation(0, "Idle_1", true);
            RemoveTrackEntry();
        }
        else
        {
            m_skleletonGraphic.AnimationState.SetAnimation(0, aniName, false);
            RemoveTrackEntry();
            m_trackEntry = (TrackEntry entry) =>
            {
                OnComplete(entry);
            };
            m_skleletonGraphic.AnimationState.Complete += m_trackEntry;
        }
    }

    /// <summary>
    /// 男生、女生切换，重新绘制左侧栏
    /// </summary>
    /// <param name="bOn"></param>
    private void OnToggleMan(bool bOn)
    {
        // Only toggles the visible list; both lists keep their data, and the current selection is
        // published again.
        if (bOn && m_panSex[0] != null)
        {
            dynamicContentMale.gameObject.SetActive(true);
            dynamicContentFeMale.gameObject.SetActive(false);
            MgrHelper.Sound.PlayOnClick();

            TJTopicMgr.Instance.Publish("VIEW_ROLE_SELECT", currentSelectRoleId);
        }
    }

    private void OnToggleGirl(bool bOn)
    {
        if (bOn && m_panSex[0] != null)
        {
            dynamicContentMale.gameObject.SetActive(false);
            dynamicContentFeMale.gameObject.SetActive(true);
            MgrHelper.Sound.PlayOnClick();

            TJTopicMgr.Instance.Publish("VIEW_ROLE_SELECT", currentSelectRoleId);
        }
    }

    private void OnClickUse()
    {
        ServCfgProxy p_servCfg = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;

        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        UserProxy p_user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        // For the in-use role the button means renew, so it opens the purchase flow; for another
        // owned role it asks the server to switch and hides the button once that succeeds.
        if (currentSelectRoleId == p_user.UserInfo.role)
        {
            ShowBuyPan(currentSelectRoleId);
        }
        else
        {
            p_role.RoleUseReq(currentSelectRoleId, delegate ()
            {
                m_btnUse.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// 角色动作
    /// </summary>
    private void OnClickBtnRole()
    {
        PlayAnimator();
    }

    /// <summary>
    /// 打开角色上交界面
    /// </summary>
    private void OnClickBtnEvent()
    {
        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;

        p_role.RoleEventReq();
    }

    /// <summary>
    /// 卸下技能
    /// </summary>
    private void OnClickUnLoad()
    {
        // The popup closes before the request is sent; m_curGrid still holds the slot chosen when
        // the popup opened.
        m_panAttr.gameObject.SetActive(false);

        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;

        p_role.RoleTalentUnequipReq(m_curGrid);
    }

    private void OnClickCloseTips()
    {
        m_panAttr.gameObject.SetActive(false);
    }

    // UIView

    public override void Awake(GameObject go)
    {
        instance = this;

        // Sent before base.Awake, with this view, to the command registered in the constructor.
        AppFacade.Instance.SendNotification("COMMAND_ROLE", this);

        base.Awake(go);

        go.AddComponent<ScreenSafeAreaAdapter>();

        BindWidgets();
    }

    private void BindWidgets()
    {
        Toggle toggle_man = GoHelper.Get<Toggle>(this.transform, "tog_man");
        Toggle toggle_girl = GoHelper.Get<Toggle>(this.transform, "tog_girl");

        toggle_man.onValueChanged.AddListener(OnToggleMan);
        toggle_girl.onValueChanged.AddListener(OnToggleGirl);

        for (int i = 0; i < m_talentGrid.Length; i++)
        {
            m_talentGrid[i] = GoHelper.Get<Transform>(this.transform, "img_bg_icon_" + (i + 1));
        }

        // These paths are fixed; a missing node throws here rather than returning null.
        dynamicContentMale = transform.Find("node_content/node_role/grid/sv_gender_man").GetComponent<ScrollDynamicContent>();
        dynamicContentFeMale = transform.Find("node_content/node_role/grid/sv_gender_girl").GetComponent<ScrollDynamicContent>();

        // Both lists start empty until InitView and UpdateRoleList supply data.
        dynamicContentMale.Init(0);
        dynamicContentFeMale.Init(0);

        m_roleNode = GoHelper.Get<Transform>(this.transform, "btn_role");
        GoHelper.ClearChild(m_roleNode);

        m_panSex[0] = GoHelper.Get<Transform>(this.transform, "icon_man_1");
        m_panSex[1] = GoHelper.Get<Transform>(this.transform, "icon_man_2");
        // Starts with the first sex icon visible and the second hidden until a role is selected.
        if (m_panSex[1] != null)
        {
            m_panSex[1].gameObject.SetActive(false);
        }

        m_imgLastBg = GoHelper.Get<Image>(this.transform, "img_bg_last_2");

        m_txtLastTime = m_imgLastBg.transform.Find("item/txt_last_num").GetComponent<TextMeshProUGUI>();
        // Remaining-time text starts empty so nothing stale shows before a role is drawn.
        m_txtLastTime.text = string.Empty;

        m_btnUse = GoHelper.Get<TButton>(this.transform, "btn_renewal");
        m_btnTxt = GoHelper.Get<TextMeshProUGUI>(m_btnUse, "txt_renewal");
        m_btnUse.onClick.AddListener(OnClickUse);
        // Hidden until ShowSelRoleInfo decides whether a use or renew action applies.
        m_btnUse.gameObject.SetActive(false);

        TButton btn = GoHelper.Get<TButton>(this.transform, "img_role");
        btn.onClick.AddListener(OnClickBtnRole);

        Transform img_top_name = GoHelper.Get<Transform>(this.transform, "img_top_name");

        TButton btn_event = GoHelper.Get<TButton>(img_top_name, "img_bg_name");
        m_txtName = GoHelper.Get<TextMeshProUGUI>(img_top_name, "txt_name");
        m_txtLv = GoHelper.Get<TextMeshProUGUI>(img_top_name, "txt_lv");

        m_imgTips = GoHelper.Get<Image>(this.transform, "img_tips");
        m_imgTips.gameObject.SetActive(false);

        // The level/event button is wired only if the node exists.
        if (btn_event != null)
        {
            btn_event.onClick.AddListener(OnClickBtnEvent);
        }

        m_panAttr = GoHelper.Get<Transform>(this.transform, "attributes_pop");
        m_txtEquipDesc = GoHelper.Get<Text>(m_panAttr, "txt_treasure_explan");
        m_gridArrow = GoHelper.Get<Transform>(m_panAttr, "arrow_right");

        TButton btn_unstall = GoHelper.Get<TButton>(m_panAttr, "btn_uninstall");
        TButton btn_tips_close = GoHelper.Get<TButton>(m_panAttr, "btn_attrpop_close");

        // The talent popup stays closed until an equipped slot is clicked.
        m_panAttr.gameObject.SetActive(false);

        btn_unstall.onClick.AddListener(OnClickUnLoad);
        btn_tips_close.onClick.AddListener(OnClickCloseTips);
    }

    public override void Active()
    {
        base.Active();

        // Draws from cached proxy data first; RoleInfoReq then requests fresh role data.
        InitView();

        RoleProxy p_role = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        p_role.RoleInfoReq(true); // 请求角色信息
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();

        // Stops the timer before the UI is destroyed so the coroutine on Main.Instance does not
        // keep running after this view is gone.
        Clear();

        AppFacade.Instance.SendNotification("VIEW_HALL_CHECK_VIEW_QUEUE");

        // The destroy command receives this view, after which the UI object is destroyed and
        // memory is cleared.
        AppFacade.Instance.SendNotification("COMMAND_ROLE_DESTORY", this);

        SingletonMonoBehaviour<UIMgr>.Instance.DestroyUI(this);

        MemoryHelper.ClearMemory();
    }

    private void Clear()
    {
        if (allRoleTimeRoutine != null)
        {
            Main.Instance.StopCoroutine(allRoleTimeRoutine);
        }

        currentSelectRoleId = 0;
        instance = null;
    }

}
