/*
 * A single card in the role selection screen. Init can be called again on the same card: it looks
 * up widgets only the first time, rewires every button, rebuilds the role model, and sets the
 * labels and badges. Selection is shared through the "VIEW_ROLE_SELECT" topic: each card publishes
 * a role id, and every enabled card shows its selection frame only if the id matches its own.
 * Update then refreshes the remaining-time label and the badge state of the card no more than once
 * every 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 選角介面的每個角色item代碼
/// </summary>
class RoleViewItem : MonoBehaviour
{
    private RoleView roleView;
    private Button btnItem;
    private TextMeshProUGUI txtName;
    private TextMeshProUGUI txtLv;
    private Transform roleNode;

    private Transform bgRender;
    private Image imgLast;
    private TextMeshProUGUI txtLast;
    private Image imgUsing;
    private Image imgCur;
    private TButton btnBuy;
    private TButton btnRenewal;
    private Image imgSel;

    private Text txtDesc;
    private Transform imgReward;
    private TextMeshProUGUI txtReward;

    private TButton btnUpgrade;
    private TextMeshProUGUI txtUpgrade;
    private Button itemBtn;
    public RoleInfo info;
    /// <summary>
    /// When true, the remaining-time badge stays hidden even for an owned role.
    /// </summary>
    private bool isDataDelay;

    /// <summary>
    /// Guards the widget lookups so that repeated Init calls only rebind data.
    /// </summary>
    private bool hasInit = false;
    private float lastUpdateTime;
    /// <summary>
    /// Minimum gap, in seconds, between two refreshes done by Update.
    /// </summary>
    private float timeGap = 0.2f;

    private void OnEnable()
    {
        // Subscribing only while enabled means hidden cards ignore selection changes.
        TJTopicMgr.Instance.Subscribe("VIEW_ROLE_SELECT", RoleSelect);
    }
    private void OnDisable()
    {
        TJTopicMgr.Instance.Unsubscribe("VIEW_ROLE_SELECT", RoleSelect);
    }

    public void Init(RoleView roleView, RoleInfo info, bool isDataDelay)
    {
        this.roleView = roleView;
        this.info = info;
        this.isDataDelay = isDataDelay;
        // The lookups run only once, but the listeners below are set again on every call, because
        // they capture the info and roleView passed in this time.
        if (!hasInit)
        {
            btnItem = GoHelper.Get<Button>(transform, "img_bg_gender");
            txtName = GoHelper.Get<TextMeshProUGUI>(transform, "txt_name2");
            txtLv = GoHelper.Get<TextMeshProUGUI>(transform, "txt_lv");
            roleNode = GoHelper.Get<Transform>(transform, "role_guizunan");

            bgRender = GoHelper.Get<Transform>(transform, "img_bg_gender");
            imgLast = GoHelper.Find<Image>(bgRender, "img_bg_last");
            txtLast = GoHelper.Find<TextMeshProUGUI>(imgLast.transform, "txt_last_num");
            imgUsing = GoHelper.Find<Image>(bgRender, "img_using");
            imgCur = GoHelper.Find<Image>(bgRender, "img_bg_current");
            btnBuy = GoHelper.Find<TButton>(transform, "btn_renewal2");
            btnRenewal = GoHelper.Find<TButton>(transform, "btn_renewal3");

            imgSel = GoHelper.Find<Image>(bgRender, "img_check");

            txtDesc = GoHelper.Get<Text>(transform, "txt_lines");
            imgReward = GoHelper.Find<Transform>(bgRender, "cup_kemp_reward");
            txtReward = GoHelper.Get<TextMeshProUGUI>(imgReward, "txt_reward");

            btnUpgrade = GoHelper.Get<TButton>(transform, "btn_upgrade");
            txtUpgrade = GoHelper.Get<TextMeshProUGUI>(btnUpgrade.transform, "txt_upgrade");

            itemBtn = GetComponent<Button>();
            hasInit = true;
        }

        // Listeners are cleared before each one is added, so repeated Init calls do not stack
        // handlers.
        btnItem.onClick.RemoveAllListeners();
        btnItem.onClick.AddListener(() =>
        {
            roleView.currentSelectRoleId = info.typeId;
            roleView.ShowSelRoleInfo(info.typeId);

            RoleTemplate tRole = RoleCfg.GetRole(info.typeId);
            // A sex value of "0" shows panel 0, and any other number shows panel 1. int.Parse
            // throws if the value is not a number.
            if(int.Parse(tRole.sex) == 0)//女
            {
                roleView.m_panSex[0].gameObject.SetActive(true);
                roleView.m_panSex[1].gameObject.SetActive(false);
            }
            else//男
            {
                roleView.m_panSex[1].gameObject.SetActive(true);
                roleView.m_panSex[0].gameObject.SetActive(false);
            }
            MgrHelper.Sound.PlayRoleEffect(info.typeId, 27);
            // Every subscribed card, this one included, compares this id with its own to turn its
            // selection frame on or off.
            TJTopicMgr.Instance.Publish("VIEW_ROLE_SELECT", info.typeId);
        });
        btnRenewal.onClick.RemoveAllListeners();
        btnRenewal.onClick.AddListener(() =>
        {
            roleView.ShowBuyPan(info.typeId);
        });
        btnBuy.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(() =>
        {
            roleView.ShowBuyPan(info.typeId);
        });

        btnUpgrade.onClick.RemoveAllListeners();
        btnUpgrade.onClick.AddListener(() =>
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<RoleSkillView>(info.typeId);
        });
        
        // The frame is cleared first, and the publish at the end turns it on again only on the
        // card whose role is roleView.currentSelectRoleId.
        SetSelectFlag(false);
        SetRoleTempalte();
        SetValue();
        TJTopicMgr.Instance.Publish("VIEW_ROLE_SELECT", roleView.currentSelectRoleId);
    }

    //顯示角色
    private void SetRoleTempalte()
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        RoleTemplate tRole = RoleCfg.GetRole(info.typeId);

        // Whether the player owns the role decides the label: a skill-upgrade label when owned, a
        // preview label otherwise.
        bool isFind = info.IsExist();
        // 按钮文字
        UIHelper.SetText(txtUpgrade, isFind ? I18nCfg.GetI18n("txt_skill_up_lv") : I18nCfg.GetI18n("txt_preview"));

        // The previous model is removed, so re-Init with another role leaves only one model under
        // roleNode.
        GoHelper.ClearChild(roleNode);
        // 角色
        GameObject goRole = PathUtil.GetRole(tRole.animator);
        if (goRole != null)
        {
            goRole.name = MultLanguageUtil.Get(tRole.name);
            goRole.transform.SetParent(roleNode);
            goRole.transform.localScale = Vector3.one;
            goRole.transform.localPosition = Vector3.zero;
        }
        else
        {
            // If no prefab is found, a red tip shows the role id and the animator name, and
            // roleNode stays empty.
            TipsNoticeView.Instance.ShowTipsRed(string.Format("角色id:{0}  没找到預設{1}",info.typeId,tRole.animator));
        }
    }
    //顯示等級 奖金
    private void SetValue() {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        RoleTemplate tRole = RoleCfg.GetRole(info.typeId);
        bool isFind = info.IsExist();

        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;
        RoleTemplateVo roleTemplate = roleServCfg.GetRoleTempate(info.typeId);
        bool isStore = false;
        // The role counts as sold in the store if any of its currency templates has a source of
        // type "store".
        foreach (RoleCurrencyTemplateVo r in roleTemplate.template)
        {
            if (r.source != null && r.source.type == "store")
            {
                isStore = true;
                break;//发现即停止搜索
            }
        }
        // The reward badge shows only for a role that is neither sold in the store nor owned.
        imgReward.gameObject.SetActive(!isStore && !isFind);
        //彩金显示
        UIHelper.SetText(txtReward, tRole.desc);
        UIHelper.SetText(txtName, tRole.name);
        UIHelper.SetText(txtLv, info.level.ToString());

        // With delayed data the remaining-time badge is hidden; otherwise it follows ownership.
        if(isDataDelay)
        {
            imgLast.gameObject.SetActive(false);
        }else
        {
            imgLast.gameObject.SetActive(isFind);
        }
        
        imgCur.gameObject.SetActive(isFind);
        // The "using" badge marks the role the user currently has equipped.
        imgUsing.gameObject.SetActive(userProxy.UserInfo.role == info.typeId);
        //扇面簡述翻譯
        UIHelper.SetText(txtDesc, tRole.mantra); 
        if (isFind)
        {
            // For an owned role, renewal is offered only while time remains and the role is not
            // the one in use. Buy is never shown for an owned role.
            if(info.GetRoleRemainTime()>0 && userProxy.UserInfo.role != info.typeId)//未過期
            {
                btnRenewal.gameObject.SetActive(true);
                btnBuy.gameObject.SetActive(false);
            }
            else
            {
                btnRenewal.gameObject.SetActive(false);
                btnBuy.gameObject.SetActive(false);
            }
        }
        else
        {
            btnRenewal.gameObject.SetActive(false);
            // For a role that is not owned, Buy appears only when the role is sold in the store.
            btnBuy.gameObject.SetActive(isStore);
        }
    }
    private void Update()
    {
        if (info == null)
        {
            return;
        }
        // Throttles the work to one pass per timeGap, measured from the last completed pass.
        if(Time.time - lastUpdateTime < timeGap)
        {
            return;
        }
        // Below one day (24*3600 = 86400 s) but above zero, only the countdown text is updated.
        // For example, 3600 s remaining takes the countdown branch, while 0 s or 172800 s takes
        // the else branch, which redraws the badges and writes the remaining-time string.
        if(info.GetRoleRemainTime()>0 && info.GetRoleRemainTime() < 24*3600)
        {
            SetCountTimeText();
        }
        else
        {
            SetValue();
            SetRemainTimeText();
        }
        lastUpdateTime = Time.time;
    }
    //順便updata剩餘天數顯示txt
    private void SetRemainTimeText()
    {
        UIHelper.SetText(txtLast, TimeHelper.GetTimeStr(info.GetRoleRemainTime(), I18nCfg.GetI18n("txt_time_left")));
    }
    //順便updata剩餘時間顯示txt
    private void SetCountTimeText()
    {
        string msg = MultLanguageUtil.Get(I18nCfg.GetI18n("txt_time_left"));
        UIHelper.SetText(txtLast, string.Format(msg, TimeHelper.TimeSpan2Hms(info.GetRoleRemainTime())));
    }
    //如果被選到 顯示的外框
    private void SetSelectFlag(bool bol)
    {
        imgSel.gameObject.SetActive(bol);
    }
    //被選到的event
    private void RoleSelect(object data)
    {
        if (data == null)
        {
            SetSelectFlag(false);
            return;
        }
        // Any non-null payload must be a boxed int role id, or the cast throws.
        SetSelectFlag((int)data == info.typeId);
    }
}
