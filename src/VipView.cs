/*
 * A UI view for the VIP screen builds benefit rows, switches between owned and buy states, and
 * shows the remaining VIP time. Its constructor registers the commands for "view_vip" and
 * "command_close_vip". Awake then sends "view_vip" with itself, so a VipMediator is registered
 * before the widgets are bound, and Active sends "view_vip_init" with itself. CreateBenefitItem
 * clones a hidden row template for each benefit, while SetVipState and SetUnautoTips switch node
 * visibility based on the VIP flag.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 功能：VIP界面.
/// </summary>
public class VipView : UIView
{
    Transform m_nodeVip;
    Transform m_nodeNoVip;

    Transform m_benefitContent;
    Transform m_itemBenefitTemplate;
    /// <summary>
    /// Holds one cloned row per benefit type and is used to skip types already created. enCoin and
    /// enRechargeNew never enter it because they fill fixed nodes instead.
    /// </summary>
    Dictionary<enVipBenefit,Transform> m_benefit = new Dictionary<enVipBenefit, Transform>();

    Button m_btnBuy;
    Image m_imgHave;

    Transform m_endTimeTransform;
    TextMeshProUGUI m_endTime;

    Transform m_activeDesc;
    Transform m_unactiveDesc;
    Toggle m_unautoTips;

    Transform m_purchase;
    TextMeshProUGUI m_txtSave;
    Transform m_saleTip;
    Text m_txtSaleDiscount;

    public VipView()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_PowerVip";
        UIPath = PathUtil.GetUIPath(UIName);
        // Registering at construction means both commands exist before Awake sends "view_vip".
        AppFacade.Instance.RegisterCommand("view_vip", typeof(VipViewCommand));
        AppFacade.Instance.RegisterCommand("command_close_vip", typeof(VipViewCloseCommand));
    }

    /// <summary>
    /// 创建福利.
    /// </summary>
    public void CreateBenefitItem(Dictionary<string, VipBenfitCfg> benefitVo)
    {
        // A null map leaves the view unchanged. Calling again with the same map adds no rows
        // because created types are tracked in m_benefit.
        if (benefitVo == null)
            return;

        foreach (KeyValuePair < string,VipBenfitCfg > item in benefitVo) {
            VipBenfitCfg cfg = item.Value;
            var bt = (enVipBenefit)cfg.id;
            if (bt == enVipBenefit.enVipTask)
                continue;
            if (m_benefit.ContainsKey(bt)) { continue; }
            // enCoin writes into the fixed node "node_content1" and enRechargeNew into
            // "node_content2", showing param1 as a number rather than a description row.
            if (bt == enVipBenefit.enCoin || bt == enVipBenefit.enRechargeNew) {
                var iNodeIndex = bt == enVipBenefit.enCoin?1:2;
                var strNodeName = "node_content" + iNodeIndex;
                var nodeContentItem = GoHelper.Get<Transform>(transform, strNodeName);
                var imgIcon = GoHelper.Get<Image>(nodeContentItem, "img_icon");
                var txtNumber = GoHelper.Get<TextMeshProUGUI>(nodeContentItem, "txt_number");
                imgIcon.sprite = VipUtil.GetIcon(bt);
                UIHelper.SetText(txtNumber, cfg.param1.ToString());
                continue;
            }
            // Other benefits clone the template under the content list. The clone is activated
            // because the template itself was deactivated in BindWidgets.
            var itemTransform = Object.Instantiate(m_itemBenefitTemplate);
            itemTransform.SetParent(m_benefitContent);
            itemTransform.localScale = Vector3.one;
            itemTransform.gameObject.SetActive(true);
            var imgIcon2 = GoHelper.Get<Image>(itemTransform, "img_icon");
            var txtLine2 = GoHelper.Get<TextMeshProUGUI>(itemTransform, "txt_line2");
            imgIcon2.sprite = VipUtil.GetIcon(bt);
            UIHelper.SetText(txtLine2, VipUtil.GetBenefitDesc(ref cfg));
            m_benefit.Add(bt, itemTransform);
        }
    }

    /// <summary>
    /// Shows the time until utcTime, a server timestamp in seconds. With more than one day left, it
    /// calls SetBegin(0, false) on any existing TimerHelper and shows whole days rounded up, so 1.2
    /// days shows 2. With one day or less, for example exactly 86400 seconds, it attaches or reuses
    /// a TimerHelper counting down in HH:MM:SS.
    /// </summary>
    private void AddClock(TextMeshProUGUI txt,int utcTime)
    {
        //剩余时间
        System.TimeSpan remainTimeSpan = new System.TimeSpan(0, 0, utcTime - TJTimeMgr.Instance.GetServerTime());
        if (remainTimeSpan.TotalDays > 1) {
            var cp = txt.GetComponent<TimerHelper>();
            if (cp != null) { cp.SetBegin(0, false); }
            UIHelper.SetText(txt, I18nCfg.GetI18n("txt_user_vip_day"), Mathf.CeilToInt((float)remainTimeSpan.TotalDays));
        } else {
            TimerHelper timer = txt.GetComponent<TimerHelper>();
            if (timer == null) { timer =txt.gameObject.AddComponent<TimerHelper>(); }
            timer.SetBegin(utcTime - TJTimeMgr.Instance.GetServerTime(), true);
            timer.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
        }
    }

    /// <summary>
    /// 设置Vip状态.
    /// </summary>
    public void SetVipState(bool bVip, int endTime, string price, string discount)
    {
        // bVip decides which node of each pair is shown: the VIP description, owned image and
        // end-time clock, or the buy description, buy button and sale tip. Only the two
        // description nodes are null-checked; the other widgets bound in BindWidgets are used
        // directly.
        if (m_activeDesc != null) {
            m_activeDesc.gameObject.SetActive(bVip);
        }

        if (m_unactiveDesc != null) {
            m_unactiveDesc.gameObject.SetActive(!bVip);
        }

        m_nodeVip.gameObject.SetActive(bVip);
        m_nodeNoVip.gameObject.SetActive(!bVip);
        m_btnBuy.gameObject.SetActive(!bVip);
        m_imgHave.gameObject.SetActive(bVip);
        m_saleTip.gameObject.SetActive(!bVip);
        if (bVip) {
            m_endTimeTransform.gameObject.SetActive(true);
            AddClock(m_endTime, endTime);
        } else {
            //buy ui
            if (m_txtSaleDiscount != null) {
                UIHelper.SetText(m_txtSaleDiscount, discount);
            }
            m_purchase.gameObject.SetActive(false);
            var img = m_btnBuy.GetComponent<Image>();
            var tempLanguageText = new LanguageVo(price);
            // An empty price, or the "error" marker that VipUtil's price getters return, means no
            // usable product: the button is disabled, greyed and labelled as loading.
            if (price == string.Empty || price == "error") {
                m_btnBuy.interactable = false;
                img.material = PathUtil.GetGrayMaterial();
                tempLanguageText = I18nCfg.GetI18n("txt_loading");
            } else {
                m_btnBuy.interactable = true;
                img.material = null;
            }

            var txtBuy = GoHelper.Get<TextMeshProUGUI>(m_btnBuy.transform, "txt_buy");
            UIHelper.SetText(txtBuy, tempLanguageText);
            m_endTimeTransform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置到期自动提醒tips.
    /// </summary>
    public void SetUnautoTips(bool bVip)
    {
        // The reminder toggle is shown only to non-VIP users, and its state is then reloaded from
        // VipProxy.isOn.
        if (m_unautoTips == null) { return; }
        m_unautoTips.gameObject.SetActive(!bVip);
        if (!bVip) {
            var vipProxy = AppFacade.Instance.RetrieveProxy(VipProxy.NAME) as VipProxy;
            m_unautoTips.isOn = vipProxy.isOn();
        }
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // The notification carries this view so VipViewCommand can register a VipMediator for it.
        AppFacade.Instance.SendNotification("view_vip", this);
        BindWidgets();
    }

    /// <summary>
    /// 绑定各个组件节点.
    /// </summary>
    void BindWidgets()
    {
        m_nodeVip = GoHelper.Get<Transform>(transform, "txt_explam");
        m_nodeNoVip = GoHelper.Get<Transform>(transform, "txt_explam_1");
        m_activeDesc = GoHelper.Get<Transform>(transform, "img_amidst");
        m_unactiveDesc = GoHelper.Get<Transform>(transform, "img_buy_content");
        m_unautoTips = GoHelper.Get<Toggle>(transform, "tog_untips");
        // Stores the current server time when switched on and 0 when switched off, then plays the
        // click sound.
        m_unautoTips.onValueChanged.AddListener((on) => {
            int lastUpdateTime = on ? TJTimeMgr.Instance.GetServerTime() : 0;
            SettingUtil.SetLastVipUnautoTipsTime(lastUpdateTime);
            MgrHelper.Sound.PlayOnClick();
        });

        m_benefitContent = GoHelper.Get<Transform>(transform, "content_power");
        m_itemBenefitTemplate = GoHelper.Get<Transform>(m_benefitContent, "item_vip");
        // The row template is moved to the shared template root before ClearChild, so clearing the
        // placeholder children of the content list leaves it intact.
        m_itemBenefitTemplate.SetParent(varBridge.ViewTemplateRoot);
        m_itemBenefitTemplate.gameObject.SetActive(false); //模板关闭

        GoHelper.ClearChild(m_benefitContent); //移除冗余的物体
        m_btnBuy = GoHelper.Get<Button>(transform, "btn_buy");
        m_imgHave = GoHelper.Get<Image>(transform, "img_get");
        
        m_btnBuy.onClick.AddListener(() =>
        {
            MgrHelper.Sound.PlayOnClick();
            // Buying is only requested by notification; the view does no purchase handling itself.
            AppFacade.Instance.SendNotification("view_vip_buy");
        });

        m_endTimeTransform = GoHelper.Get<Transform>(transform, "last_time");
        m_endTime = GoHelper.Get<TextMeshProUGUI>(m_endTimeTransform, "txt_last_time");

        //  recharge ui
        m_purchase = GoHelper.Get<Transform>(transform, "pan_save");
        m_txtSave = GoHelper.Get<TextMeshProUGUI>(m_purchase, "txt_save");
        m_saleTip = GoHelper.Get<Transform>(transform, "img_sale");
        m_txtSaleDiscount = GoHelper.Get<Text>(m_saleTip, "txt_sale");
        m_purchase.gameObject.SetActive(false);        //默认不显示
    }

    /// <summary>
    /// 激活视图.
    /// </summary>
    public override void Active()
    {
        base.Active();
        AppFacade.Instance.SendNotification("view_vip_init", this);
        // Plays the popup animation on node_content, which Hide reverses with Fade.
        PopupHelper.Popup(this, transform.Find("node_content"));
    }

    /// <summary>
    /// 刷新视图.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
    }

    /// <summary>
    /// 隐藏视图.
    /// </summary>
    public override void Hide()
    {
        // base.Hide and the popup-close hook run inside the fade callback, so the view stays
        // visible until the fade finishes.
        PopupHelper.Fade(this, transform.Find("node_content"), delegate
        {
            base.Hide();
            PopWindowMgr.Instance.OnPopWindowClose();
        });
    }
}
