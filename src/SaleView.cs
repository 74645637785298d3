/*
 * Limited-time sale popup. Its constructor registers SaleCommand and SaleViewDestroyCommand. Awake
 * fires COMMAND_SALE so that SaleMediator exists before Active sends VIEW_SALE_INIT_VIEW, and the
 * mediator replies by calling InitView with the product config, package and sorted rewards.
 * InitView fills role slots, item slots and a row of reward tiles, sizes the row, starts the
 * expiry countdown and wires the buy button. After the fade, Hide removes the mediator through the
 * destroy command and destroys the UI.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Hall;

public class SaleView : UIView
{
    /// <summary>
    /// Design-time position of the reward container, captured in BindWidgets and restored whenever
    /// a role or item slot is shown.
    /// </summary>
    private Vector3 m_pos = Vector3.zero;

    /// <summary>
    /// The container background plus its two inner layers, resized together in InitView.
    /// </summary>
    private Transform[] m_panBg = new Transform[3];
    private Transform[] m_panRole = new Transform[2];
    private Transform[] m_panItem = new Transform[2];
    //left
    private Transform m_panItemContainner;
    private Transform m_panItemContent;
    private Transform m_itemTemplate;

    private TButton m_buy;
    private Toggle m_todayShow;
    private TextMeshProUGUI m_srcPrice;
    private TextMeshProUGUI m_nowPrice;
    private TextMeshProUGUI m_limitTime;

    private Transform m_roleContent;
    private Image m_imgAdd;

    /// <summary>
    /// Rewards from the last InitView call; GetRewards copies them for the mediator.
    /// </summary>
    private List<RewardSaleVo> m_rewards;

    public SaleView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Sale";
        UIPath = PathUtil.GetUIPath(UIName);
        //注册页面对应的Command
        AppFacade.Instance.RegisterCommand(NotiConst.COMMAND_SALE, typeof(SaleCommand));
        AppFacade.Instance.RegisterCommand("COMMAND_SALE_DESTORY", typeof(SaleViewDestroyCommand));
    }

    public override void Awake(GameObject go)
    {
        // Sent before base.Awake so the mediator is registered before any sale notification goes
        // out.
        AppFacade.Instance.SendNotification(NotiConst.COMMAND_SALE,this);
        base.Awake(go);
        BindWidgets();
    }

    private void BindWidgets()
    {
        m_panItemContainner = GoHelper.Get<Transform>(transform, "pan_list_2");
        m_panBg[0] = GoHelper.Get<Transform>(m_panItemContainner, "img_bg");
        m_panBg[1] = GoHelper.Get<Transform>(m_panBg[0], "bg_1");
        m_panBg[2] = GoHelper.Get<Transform>(m_panBg[0], "bg_2");
        m_pos = m_panItemContainner.localPosition;
        // 联动奖
        m_panItemContent = GoHelper.Get<Transform>(transform, "node_reward_1");
        // The tile template is hidden and moved out of m_panItemContent, which InitView clears, so
        // each rebuild can still clone it.
        m_itemTemplate = GoHelper.Get<Transform>(m_panItemContent, "reward_special_1");
        m_itemTemplate.gameObject.SetActive(false);
        m_itemTemplate.SetParent(varBridge.ViewTemplateRoot);
        // 展示开关
        string today = TimeHelper.GetLocalDateTimeFromUtc(TJTimeMgr.Instance.GetServerTime()).ToString("yyyy-MM-dd");
        string showDate = TimeHelper.GetLocalDateTimeFromUtc(SettingUtil.GetSaleToayShow()).ToString("yyyy-MM-dd");
        // 买买买
        m_buy = GoHelper.Get<TButton>(transform, "btn_buy");
        m_srcPrice = GoHelper.Get<TextMeshProUGUI>(transform, "txt_buy_num");
        m_todayShow = GoHelper.Get<Toggle>(transform, "tog_untips");
        m_limitTime = GoHelper.Get<TextMeshProUGUI>(transform, "txt_last_time");
        m_nowPrice = GoHelper.Get<TextMeshProUGUI>(m_buy.transform, "txt_buy");

        // The toggle starts on when the stored show timestamp falls on today's local date.
        m_todayShow.isOn = today == showDate ? true : false;
        m_todayShow.onValueChanged.AddListener((isOn) =>
        {
            // Turning the toggle on stores the current server time; turning it off stores 0.
            int serverTime = isOn ? TJTimeMgr.Instance.GetServerTime() : 0;
            SettingUtil.SetSaleToayShow(serverTime);
            MgrHelper.Sound.PlayOnClick();
        });

        // 角色
        m_roleContent = GoHelper.Get<Transform>(transform, "pan_list_1");
        for (int i = 0; i < m_panRole.Length; i++)
        {
            m_panRole[i] = GoHelper.Get<Transform>(m_roleContent, "node_role_" + (i + 1));
        }

        for (int i = 0; i < m_panItem.Length; i++)
        {
            m_panItem[i] = GoHelper.Get<Transform>(m_roleContent, "node_item_" + (i + 1));
        }

        m_imgAdd = GoHelper.Get<Image>(m_roleContent, "img_add");
    }

    public override void Active()
    {
        base.Active();
        AppFacade.Instance.SendNotification(NotiConst.VIEW_SALE_INIT_VIEW);
        PopupHelper.Popup(this, transform.Find("node_content"));
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        PopupHelper.Fade(this, transform.Find("node_content"), () =>
        {
            base.Hide();
            AppFacade.Instance.SendNotification("COMMAND_SALE_DESTORY",this);
            PopWindowMgr.Instance.OnPopWindowClose();
            SingletonMonoBehaviour<UIMgr>.Instance.DestroyUI(this);
            MemoryHelper.ClearMemory();
        });
    }
    
    public void InitView(ProductCfgVo cfg,PurchaseLimitTimePackage package,List<RewardSaleVo> rewards)
    {
        // Indexes of the next free role slot and the next free item slot.
        int role = 0;
        int item = 0;
        ServCfgProxy proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        // All slots start hidden and old tiles are removed, so a repeated call rebuilds from
        // scratch.
        m_panRole[0].gameObject.SetActive(false);
        m_panRole[1].gameObject.SetActive(false);

        m_panItem[0].gameObject.SetActive(false);
        m_panItem[1].gameObject.SetActive(false);

        GoHelper.ClearChild(m_panItemContent);

        RectTransform rtt = m_panItemContainner.GetComponent<RectTransform>();
        // Heights come from the design-time sizes; only the widths change below.
        Vector2 sizeRtt = rtt.sizeDelta;
        RectTransform[] rttBg = new RectTransform[3];
        Vector2[] sizeRttBg = new Vector2[3];
        for (int i = 0; i < m_panBg.Length; i++)
        {
            rttBg[i] = m_panBg[i].GetComponent<RectTransform>();
            sizeRttBg[i] = rttBg[i].sizeDelta;
        }

        int width = 0;
        m_rewards = rewards;
        for (int i = 0; i < m_rewards.Count; i++)
        {
            RewardSaleVo vo = m_rewards[i];
            RewardVo reward2 = new RewardVo(vo);
            var itemGeneralVo = ItemUtil.GetItemGeneralVo(reward2);
            // Rewards without a positive quantity produce nothing on screen.
            if (vo.quantity<=0)
            {
                continue;
            }

            // Rewards with a show value fill role or item slots in order; all others become
            // clickable tiles.
            if (vo.show != string.Empty)
            {
                if (vo.type == "role")
                {
                    var node = m_panRole[role];
                    node.gameObject.SetActive(true);
                    var lblName = GoHelper.Get<TextMeshProUGUI>(node, "txt_role_name");
                    Transform panRole = GoHelper.Get<Transform>(node, "pan_role");
                    // The role model comes from the role config's animator and is placed at the
                    // slot origin at unit scale, with the template's name as its label.
                    RoleCfgVo roleCfgVo = proxy.Cfg.Item.GetRole(vo.typeId);
                    GoHelper.ClearChild(panRole);
                    var roleTemplate = RoleCfg.GetRole(roleCfgVo.role_id);
                    GameObject roleObj = PathUtil.GetRole(roleTemplate.animator);
                    roleObj.transform.SetParent(panRole);
                    roleObj.transform.localScale = Vector3.one;
                    roleObj.transform.localPosition = Vector3.zero;
                    UIHelper.SetText(lblName, roleTemplate.name);
                    role++;
                }
                else
                {
                    var node = m_panItem[item];
                    node.gameObject.SetActive(true);
                    var lblName = GoHelper.Get<TextMeshProUGUI>(node, "txt_role_name");
                    var img_icon = GoHelper.Get<Image>(node, "img_treasure");
                    img_icon.sprite = itemGeneralVo.GetIconSprite();
                    UIHelper.SetText(lblName, itemGeneralVo.Name);
                    item++;
                }
            }
            else
            {
                // Each tile is a clone of the template; tapping it opens the detail view for that
                // reward.
                var instance = UnityEngine.Object.Instantiate(m_itemTemplate);
                instance.gameObject.SetActive(true);
                instance.SetParent(m_panItemContent);
                instance.localScale = Vector3.one;
                var img_icon = GoHelper.Get<Image>(instance, "img_icon");
                var lbl_num = GoHelper.Get<TextMeshProUGUI>(instance, "txt_num_reward");
                img_icon.sprite = itemGeneralVo.GetIconSprite();
                UIHelper.SetText(lbl_num, vo.quantity.ToString());
                Button btn = instance.GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(()=>{DetailViewUtil.Open(ObjectUtil.RewardVo2RewardCfgVo(reward2));});
                // Each tile adds 140 to the row width.
                width += 140;
            }
        }

        // role 或 item没有展示的处理
        rtt.sizeDelta = new Vector2(width, sizeRtt.y);
        // The backgrounds follow the row width, with the inner layers 6 and 8 narrower; for
        // example, three tiles give widths of 420, 414 and 412.
        rttBg[0].sizeDelta = new Vector2(width, sizeRttBg[0].y);
        rttBg[1].sizeDelta = new Vector2(width - 6, sizeRttBg[1].y);
        rttBg[2].sizeDelta = new Vector2(width - 8, sizeRttBg[2].y);
        // When no role or item is shown, the role panel is hidden and the tile row moves to x = 0,
        // keeping its stored y and z.
        if (role == 0 && item == 0)
        {
            m_roleContent.gameObject.SetActive(false);
            m_panItemContainner.localPosition = new Vector3(0, m_pos.y, m_pos.z);
        }
        else
        {
            m_panItemContainner.localPosition = m_pos;
        }

        // 限时显示
        TimerHelper taskTime = m_limitTime.GetComponent<TimerHelper>();
        // The TimerHelper is added once and reused on later calls.
        if (taskTime == null)
        {
            taskTime = m_limitTime.gameObject.AddComponent<TimerHelper>();
        }
        // Seconds left until the package expires, measured against server time.
        int lastTime = package.expireDateline - TJTimeMgr.Instance.GetServerTime();
        taskTime.SecondCallback = (timeCb) =>
        {
            // At zero the label shows the over text, and VIEW_SALE_UPDATE_INFO makes the mediator
            // request purchase data again.
            if (timeCb <= 0)
            {
                UIHelper.SetText(m_limitTime, I18nCfg.GetI18n("txt_cup_over"));
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SALE_UPDATE_INFO);
            }
        };

        // A package already past its deadline gets the over text without starting the timer.
        if (lastTime >= 0)
        {
            taskTime.SetBegin(lastTime);

            taskTime.SetFormatType(enTimerFormatType.HHMMSS_TextMeshPro);
        }
        else
        {
            UIHelper.SetText(m_limitTime, I18nCfg.GetI18n("txt_cup_over"));
        }
        
        // 购买
        m_buy.onClick.RemoveAllListeners();
        Image buyImg = m_buy.GetComponent<Image>();
        // The price string "error" means the price has not loaded yet: both labels show loading,
        // the button is grayed and a tap only shows a tip.
        if (cfg.price != "error")
        {
            // Keeps digits and dots, then drops every dot after the first; "$4.99" becomes "4.99"
            // and "1.2.3" becomes "1.23".
            string price = Regex.Replace(cfg.price, @"[^0-9.]+", "");
            price = Regex.Replace(price, @"(?<=\..*?)\.", "");
            // The parsed price, multiplied by the config discount divided by 100, is shown as the
            // reference price.
            float num = (cfg.data.discount / 100) * float.Parse(price, System.Globalization.CultureInfo.InvariantCulture);
            // Removing the numeric part leaves the currency text, for example "$" from "$4.99",
            // which then prefixes the reference price.
            var discount = cfg.price.Replace(price, "");
            UIHelper.SetText(m_srcPrice, string.Format("{0}{1}",discount,num));
            UIHelper.SetText(m_nowPrice, cfg.price);
            buyImg.material = null;
        }
        else
        {
            UIHelper.SetText(m_srcPrice, I18nCfg.GetI18n("txt_loading"));
            UIHelper.SetText(m_nowPrice, I18nCfg.GetI18n("txt_loading"));
            buyImg.material = PathUtil.GetGrayMaterial();
        }
        // Old listeners were removed above, so repeated InitView calls leave a single handler; the
        // price is checked again on each tap.
        m_buy.onClick.AddListener(()=>
        {
            if(cfg.price != "error")
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_SALE_GOTO_BUY, cfg);
            }
            else
            {
                TipsNoticeView.Instance.ShowTipsGreen(I18nCfg.GetI18nWithLang("txt_getting_price"));
            }
        });
    }

    public List<RewardVo> GetRewards()
    {
        // Null until InitView has run.
        if (m_rewards == null)
        {
            return null;
        }
        // Copies only quantity, type and typeId into new RewardVo objects.
        List<RewardVo> list = new List<RewardVo>();
        foreach (var vo in m_rewards)
        {
            RewardVo instance = new RewardVo();
            instance.quantity = vo.quantity;
            instance.type = vo.type;
            instance.typeId = vo.typeId;
            list.Add(instance);
        }
        return list;
    }
}
