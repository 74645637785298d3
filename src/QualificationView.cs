/*
 * Shows a popup for raising a treasure's quality or advancing it. QualificationStruct arrives as
 * the view's Data. ShowInfo picks the list of candidate treasure ids and the button labels, and
 * ShowSwitchIcon moves the cursor m_index through that list to show one candidate at a time. Awake
 * binds widgets and click handlers once, and Active rebuilds the list each time the view is shown.
 * OnClickSure repeats ShowInfo's branch test to choose which request to send for the candidate
 * under the cursor, then hides the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// 以下字段由uimsg的扩展数据传入的data投型
public class QualificationStruct
{
    // 资质类型
    public int type;
    // 要升品的宝物ID
    public int treasureId;
    // 消耗品（目标宝物）ID
    public int costTreasureId;
    // 锁定属性类型
    public int lockAttrType;

    /// <summary>
    /// Copies the four arguments into the public fields in order. All four are ints, so callers
    /// must keep the order type, treasure id, cost treasure id, lock attribute type; a swap would
    /// still compile.
    /// </summary>
    public QualificationStruct(int aType, int aTreasureId, int aCostTreasureId, int aLockAttrType)
    {
        this.type = aType;
        this.treasureId = aTreasureId;
        this.costTreasureId = aCostTreasureId;
        this.lockAttrType = aLockAttrType;
    }
}


public class QualificationView : UIView
{
    private Text m_txtName;
    
    private Text m_txtOpeContent;
    private TextMeshProUGUI m_txtOpeName;
    
    // 中间的宝物数据
    private Image m_imgIcon;
    private Image m_imgAdvanced;
    
    private TButton m_iconBtn;
    
    private TButton m_leftArrow;
    private TButton m_rightArrow;
    
    // 当前展示的宝物信息
    private List<int> m_list;
    /// <summary>
    /// Position in m_list of the candidate shown in the middle. ShowInfo resets it to 0 and the
    /// arrow buttons move it by one; the arrows are hidden at the ends so it stays within the list.
    /// </summary>
    private int m_index;
    
    public QualificationView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Qualification";
        UIPath = PathUtil.GetUIPath(UIName);
        // Starts non-null so the list exists before the first ShowInfo replaces it.
        m_list = new List<int>();
    }
    
    // 显示信息
    private void ShowInfo() {
        // Data is expected to be a QualificationStruct; the explicit cast fails for any other
        // object.
        QualificationStruct structInfo = (QualificationStruct)Data;
        TreasureProxy proxy = (TreasureProxy)AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME);
        ServCfgProxy treasureProxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        TreasureCfgVo cfg = treasureProxy.Cfg.treasure;
        TreasureEquipInfo equipInfo = proxy.GetEquipInfo(structInfo.type);  // 按类型获取已经装备的宝物信息
        TreasureItemCfgVo item= cfg.GetTreasureItem(equipInfo.treasure.treasureTypeId);

        // A null result means the equipped treasure has no next quality step, which selects the
        // max-quality branch below.
        TreasureItemCfgVo nextItem = cfg.GetNextQualityTreasureItem(structInfo.type, item.rarity, item.sub_rarity);
        // The cursor is reset before the list is replaced, so every showing starts at the first
        // candidate.
        m_index = 0;
        
        // The default labels are written on every call, so advance labels left from an earlier
        // showing are overwritten when the branch below does not apply.
        UIHelper.SetText(m_txtOpeName, I18nCfg.GetI18n("txt_soph"));
        UIHelper.SetText(m_txtOpeContent, I18nCfg.GetI18n("txt_soph_continue"));
        
        // 处于最大品质
        if (nextItem == null)
        {
            // At max quality the candidates come from the max-quality list rather than from
            // treasures of this type.
            m_list = proxy.GetMaxQualityTreasures(0);
            
            // 当前宝物处于0级时，应该是准备超凡
            if (equipInfo.treasure.exLevel == 0)
            {
                UIHelper.SetText(m_txtOpeName, I18nCfg.GetI18n("txt_advance") );
                UIHelper.SetText(m_txtOpeContent, I18nCfg.GetI18n("txt_go_advance") );
            }
        }
        else
        {
            m_list = proxy.GetTreasuresByType(structInfo.type);
        }

        // Offset 0 only redraws at the reset index 0 and sets the arrows. For example, with 3
        // candidates the left arrow is hidden and the right one shown.
        ShowSwitchIcon(0);
    }
    
    /// <summary>
    /// 切换图标
    /// </summary>
    /// <param name="dis">偏移量</param>
    private void ShowSwitchIcon(int dis) {
        TreasureProxy proxy = (TreasureProxy)AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME);
        ServCfgProxy treasureProxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        TreasureCfgVo cfg = treasureProxy.Cfg.treasure;

        QualificationStruct structInfo = (QualificationStruct)Data;
        // The offset is added to the current cursor; the arrows pass -1 or +1 and ShowInfo passes
        // 0.
        m_index += dis;
        
        // Both arrows are enabled first and then hidden at the ends. With 3 candidates, index 0
        // hides left, index 2 hides right and index 1 shows both; with a single candidate both are
        // hidden.
        m_leftArrow.gameObject.SetActive(true);
        m_rightArrow.gameObject.SetActive(true);
        
        if (m_index == 0) m_leftArrow.gameObject.SetActive(false);
        if ((m_index + 1) == m_list.Count) m_rightArrow.gameObject.SetActive(false);
        
        // 获取中间icon的宝物ID
        int treasureId = m_list[m_index];
        TreasureInfo info = proxy.GetTreasureInfoByTreasureId(treasureId);

        TreasureItemCfgVo item = cfg.GetTreasureItem(info.treasureTypeId);
        
        UIHelper.SetText(m_txtName, TreasureCfg.GetName(item.type_id));
        m_imgIcon.sprite = TreasureCfg.GetTreasureSprite(item.type_id, 5);
        // The advanced badge appears only when the candidate's exLevel is above 0.
        m_imgAdvanced.gameObject.SetActive(info.exLevel > 0);
    }
    
    // 查看当前中间宝物
    private void OnClickIcon()
    {
        TreasureProxy proxy = (TreasureProxy)AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME);
        ServCfgProxy treasureProxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        TreasureCfgVo cfg = treasureProxy.Cfg.treasure;
        
        // Uses the same cursor as ShowSwitchIcon, so the detail that opens matches the icon on
        // screen.
        int treasureId = m_list[m_index];
        TreasureInfo info = proxy.GetTreasureInfoByTreasureId(treasureId);

        TreasureItemCfgVo item = cfg.GetTreasureItem(info.treasureTypeId);
        
        // Builds a detail payload from the candidate's TreasureInfo with level 0 and openFrom
        // Other, then passes it to DetailViewUtil.Open.
        TreasureData tdata = new TreasureData();
        tdata.vo = new TreasureEquipInfo();
        tdata.vo.level = 0;
        tdata.vo.treasure = info;
        tdata.openFrom = enTreasureOpenFrom.Other;
        tdata.vo.type = info.treasureId;
        DetailViewUtil.Open(tdata);        
    }
    
    // 切换左侧宝物
    private void OnClickLeftArrow()
    {
        ShowSwitchIcon(-1);
    }
    
    // 切换右侧宝物
    private void OnClickRightArrow()
    {
        ShowSwitchIcon(1);
    }
    
    // 取消
    private void OnClickCancel()
    {
        Hide();
    }
    
    // 提交服务器
    private void OnClickSure()
    {
        QualificationStruct structInfo = (QualificationStruct)Data;
        TreasureProxy proxy = (TreasureProxy)AppFacade.Instance.RetrieveProxy(TreasureProxy.NAME);
        ServCfgProxy treasureProxy = (ServCfgProxy)AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME);
        TreasureCfgVo cfg = treasureProxy.Cfg.treasure;
        TreasureEquipInfo equipInfo = proxy.GetEquipInfo(structInfo.type);  // 按类型获取已经装备的宝物信息
        TreasureItemCfgVo item= cfg.GetTreasureItem(equipInfo.treasure.treasureTypeId);

        // The config lookup is repeated so that the request branch matches the one ShowInfo chose
        // for the labels and the list.
        TreasureItemCfgVo nextItem = cfg.GetNextQualityTreasureItem(structInfo.type, item.rarity, item.sub_rarity);

        int treasureId = m_list[m_index];
        TreasureInfo info = proxy.GetTreasureInfoByTreasureId(treasureId);
        // 超凡(准备/进阶)
        if (nextItem == null)
        {
            // Both requests in this branch take the chosen candidate wrapped in a one-item cost
            // list.
            List<int> cost = new List<int>();
            cost.Add(info.treasureId);
            
            // 准备超凡
            if (equipInfo.treasure.exLevel == 0) {
                proxy.TreasureAdvanceReq(structInfo.treasureId, cost);
            }
            else {
                // An already advanced treasure goes through EvolvementRefreshReq, with the lock
                // attribute type passed unchanged.
                proxy.EvolvementRefreshReq(structInfo.treasureId, false, cost, structInfo.lockAttrType);
            }
        }
        else {
            // Below max quality, the chosen candidate and the treasure being upgraded go to
            // TreasureRefreshRatityReq. The flag is true only when lockAttrType is above 1: 2
            // gives true, while 0 or 1 gives false. Only this branch sends the upgrade animation
            // notification.
            proxy.TreasureRefreshRatityReq(info.treasureId, structInfo.treasureId, structInfo.lockAttrType > 1 ? true : false);
            AppFacade.Instance.SendNotification("VIEW_TREASURE_PLAY_ANIMATOR", TreasureAni.UpgradeNormal);
        }
        
        // The view closes after every confirm, whichever request was sent.
        Hide();
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // Widgets and listeners are bound once per Awake; binding again would register each click
        // handler twice.
        BindWidgets();
    }

    private void BindWidgets()
    {
        m_txtOpeContent = GoHelper.Get<Text>(transform, "txt_refinement", false);
        m_txtName = GoHelper.Get<Text>(transform, "txt_die", false);
        
        m_iconBtn = GoHelper.Get<TButton>(transform, "img_bg_icon", false);
        m_imgIcon = GoHelper.Get<Image>(transform, "img_icon", false);
        m_imgAdvanced = GoHelper.Get<Image>(transform, "img_icon_advanced", false);
        
        m_leftArrow = GoHelper.Get<TButton>(transform, "btn_left", false);
        m_rightArrow = GoHelper.Get<TButton>(transform, "btn_right", false);
        
        TButton btnCancel = GoHelper.Get<TButton>(transform, "btn_sell", false);
        TButton btnSure = GoHelper.Get<TButton>(transform, "btn_equipment", false);

        // The operation label is looked up under the confirm button, so ShowInfo's label text
        // appears on that button.
        m_txtOpeName = GoHelper.Get<TextMeshProUGUI>(btnSure.transform, "txt_equipment", false);
        
        m_iconBtn.onClick.AddListener(OnClickIcon);
        m_leftArrow.onClick.AddListener(OnClickLeftArrow);
        m_rightArrow.onClick.AddListener(OnClickRightArrow);
        btnCancel.onClick.AddListener(OnClickCancel);
        btnSure.onClick.AddListener(OnClickSure);
    }
    
    public override void Active()
    {
        base.Active();
        // ShowInfo runs on each activation, so the candidate list and labels reflect the proxy
        // state at the moment the view is shown.
        ShowInfo();
    }
    
    public override void Refresh()
    {
        base.Refresh();
    }
    
    public override void Hide()
    {
        base.Hide();
    }
}
