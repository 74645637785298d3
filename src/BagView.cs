/*
 * Runs the inventory screen: it builds paged grids of item cells from hidden templates, five cells
 * per page, and fills a detail panel whose use and sell buttons change with the selected item's
 * type. It talks to the rest of the game through AppFacade notifications. The constructor
 * registers the command for "ui_bag_view" before Awake sends that notification with the view,
 * which leads BagViewCommand to register a BagMediator around it. After that, activation, tab
 * switches, item use and box opening are each reported as their own notification. The detail
 * panel, the quantity slider and the +/- buttons share the count fields, and ShowItemDetail resets
 * them on every selection.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Screen view named "UI_Bag". Its widget fields are only valid after BindWidgets runs in Awake.
/// Callers fill a tab by calling clearItem, then addBagItem with itemCount starting at 0, then
/// addEmptyPage as needed.
/// </summary>
public class BagView : UIView
{
    #region Widgets
    /// <summary>
    /// Parents of the page instances for the All and Box tabs; clearItem empties one of these.
    /// </summary>
    protected Transform m_itemAllContent;
    protected Transform m_itemBoxContent;
    protected Transform m_itemDetail;
    protected Image m_itemDetailIcon;
    protected TextMeshProUGUI m_itemDetailNum;
    protected Text m_itemDetailName;
    protected UnityEngine.UI.Text m_itemDetailDesc;
    protected TextMeshProUGUI m_itemDetailState;
    protected TButton m_itemDetailBtnUse;
    protected TButton m_itemBtnSell;
    protected Image m_itemDetailImgUse;
    protected TextMeshProUGUI m_itemDetailTxtUse;
    /// <summary>
    /// Page templates, five cells each. BindWidgets blanks and deactivates them and moves them
    /// under the template root, and addBagItem and addEmptyPage clone them.
    /// </summary>
    protected Transform m_itemAllTemplate;
    protected Transform m_itemBoxTemplate;
    protected Transform m_nodeEmpty;

    protected Transform m_panUse;
    protected Text m_txtUseNum;
    protected Slider m_sliderUseNum;
    /// <summary>
    /// Count chosen for opening a box, kept between 1 and m_itemMaxNum by the slider handler and
    /// the +/- buttons.
    /// </summary>
    private int m_itemUseNum;
    /// <summary>
    /// Stack size of the item now shown; it is the slider's upper end.
    /// </summary>
    private int m_itemMaxNum;
    /// <summary>
    /// Set just before code writes the slider value so the slider handler skips recomputing the
    /// count; the handler clears it again.
    /// </summary>
    private bool m_ignoreChange;

    /// <summary>
    /// Page being filled by addBagItem; cells 2 to 5 of a page are looked up in the page cloned by
    /// the call for cell 1.
    /// </summary>
    protected Transform m_itemTemplateHold;
    #endregion

    /// <summary>
    /// typeId of the item in the detail panel; tab switches reset it to empty.
    /// </summary>
    public string CurSelectItem = string.Empty;
    /// <summary>
    /// Tab of the last addBagItem call, or All after BindWidgets; the tab toggles compare against
    /// it to skip sending a switch for the tab already shown.
    /// </summary>
    public enBagTab m_bagTab;

    /// <summary>
    /// Command registration happens here so the "ui_bag_view" notification sent from Awake already
    /// has a handler.
    /// </summary>
    public BagView()
        : base(global::UIType.Normal, global::UIMode.HideOther, global::UICollider.None)
    {
        UIName = "UI_Bag";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("ui_bag_view", typeof(BagViewCommand));
        AppFacade.Instance.RegisterCommand("view_bag_remove", typeof(BagViewRemoveCommand));
    }

    private Image m_imgChoice;
    /// <summary>
    /// Moves the selection highlight: hides the previous one, shows the new one and plays a pulse
    /// to scale 1.05 over 0.2 s and back to 1.0 over 0.2 s. A null image leaves the previous
    /// highlight as it is.
    /// </summary>
    public void showImageChoice(Image img)
    {
        if (img == null)
        {
            return;
        }
        if (m_imgChoice != null)
        {
            m_imgChoice.gameObject.SetActive(false);
        }
        m_imgChoice = img;
        m_imgChoice.gameObject.SetActive(true);

        var idlePlay = m_imgChoice.transform.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.2f).OnComplete(() =>
        {
            m_imgChoice.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
        });
    }
    // 显示选中道具详情
    public void ShowItemDetail(BagItemData data)
    {
        // Null data means nothing is selected: the detail panel is hidden and the empty
        // placeholder, if bound, is shown.
        if (data == null)
        {
            m_itemDetail.gameObject.SetActive(false);
            if (m_nodeEmpty)
            {
                m_nodeEmpty.gameObject.SetActive(true);
            }
            return;
        }
        else
        {
            if (m_nodeEmpty)
            {
                m_nodeEmpty.gameObject.SetActive(false);
            }
        }

        CurSelectItem = data.typeId;
        // Stops any countdown a buff item left on the state text, so it cannot keep writing into
        // the next item's panel.
        StopClock(m_itemDetailState);
        m_itemDetailBtnUse.gameObject.SetActive(true);
        m_itemDetail.gameObject.SetActive(true);
        ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo(data.typeId);

        if (m_itemDetailIcon != null)
        {
            m_itemDetailIcon.sprite = itemVo.GetIconSprite();
        }
        if (m_itemDetailNum != null)
        {
            UIHelper.SetText(m_itemDetailNum, data.num.ToString());
        }
        if (m_itemDetailName != null)
        {
            UIHelper.SetText(m_itemDetailName, itemVo.Name);
        }
        if (m_itemDetailDesc != null)
        {
            UIHelper.SetText(m_itemDetailDesc, itemVo.Desc);
        }
        // Hidden by default; only the box case below turns the quantity panel back on.
        m_panUse.gameObject.SetActive(false);
        // 移除前一次监听
        m_itemDetailBtnUse.onClick.RemoveAllListeners();
        // Sell listeners are cleared too because SetSaleActive adds a new one on every selection;
        // without this, one click would sell once for each earlier selection.
        m_itemBtnSell.onClick.RemoveAllListeners();
        enItemType type = ItemUtil.GetItemType(data.typeId);
        // Runs before the type switch, so ShowItemDetail_Other can still hide the sell button
        // afterwards.
        SetSaleActive(data);
        // A type not listed here keeps the use button visible with no listener attached.
        switch (type)
        {
            case enItemType.enItemType_RenameCard:
                ShowItemDetail_RenameCard(data);
                break;
            case enItemType.enItemType_BuffFunction:
                ShowItemDetail_BuffFunction(data);
                break;
            case enItemType.enItemType_Box:
                ShowItemDetail_Box(data);
                m_panUse.gameObject.SetActive(true);
                break;
            case enItemType.enItemType_Normal:
                ShowItemDetail_Normal(data);
                break;
            case enItemType.enItemType_RoleChip:
                ShowItemDetail_RoleChip(data);
                break;
            case enItemType.enItemType_Pebble:
                ShowItemDetail_Pebble(data);
                break;
            case enItemType.enItemType_Other:
                ShowItemDetail_Other(data);
                break;
        }
        // Resets the quantity to 1 of the whole stack and puts the slider at 1/num, e.g. a stack
        // of 4 puts it at 0.25. The flag makes the slider handler accept that position without
        // recomputing.
        m_itemMaxNum = data.num;
        SetItemUseNum(1);
        m_ignoreChange = true;
        m_sliderUseNum.value = 1.0f / m_itemMaxNum;
    }

    /// <summary>
    /// Stores the count and shows it appended to the localized "txt_item_use_num" text.
    /// </summary>
    private void SetItemUseNum(int num)
    {
        m_itemUseNum = num;
        LanguageVo content = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_item_use_num"), m_itemUseNum.ToString());
        UIHelper.SetText(m_txtUseNum, content);
    }


    //清除页
    public void clearItem(enBagTab tab)
    {
        if (tab == enBagTab.Box)
        {
            GoHelper.ClearChild(m_itemBoxContent);
        }
        else if (tab == enBagTab.All)
        {
            GoHelper.ClearChild(m_itemAllContent);
        }
    }

    /// <summary>
    /// Places one item in its tab. itemCount is the item's zero-based position in the tab: at 0, 5,
    /// 10 and so on a new page is cloned, and the cell is named prefix plus (itemCount % 5 + 1).
    /// For example, itemCount 7 lands on the second page in "pan_item_all_3". It returns the cell's
    /// highlight image so a caller can preselect it.
    /// </summary>
    public Image addBagItem(BagItemData bagData, enBagTab tab, int itemCount)
    {
        m_bagTab = tab;
        // These prefixes match the cell names DealWithPage builds from "item_all" and "item_box".
        string tabName = tab == enBagTab.All ? "pan_item_all_" : "pan_item_box_";//命名前缀
        Transform content = tab == enBagTab.All ? m_itemAllContent : m_itemBoxContent;
        Transform templet = tab == enBagTab.All ? m_itemAllTemplate : m_itemBoxTemplate;
        if (itemCount % 5 == 0)
        {
            m_itemTemplateHold = GameObject.Instantiate(templet);
            m_itemTemplateHold.gameObject.SetActive(true);
            m_itemTemplateHold.transform.SetParent(content);
            m_itemTemplateHold.transform.localScale = Vector3.one;
        }
        Transform itemRoot = GoHelper.Get<Transform>(m_itemTemplateHold, tabName + (itemCount % 5 + 1));
        ItemGeneralVo itemVo = ItemUtil.GetItemGeneralVo(bagData.typeId);
        Button itemBtn = itemRoot.GetComponent<Button>();
        Image itemIcon = GoHelper.Find<Image>(itemRoot, "img_bg_icon2/img_icon_2");
        Image imgChoice = GoHelper.Find<Image>(itemRoot, "img_choice");
        TextMeshProUGUI itemNum = GoHelper.Get<TextMeshProUGUI>(itemRoot, "txt_icon_num");
        // The closure keeps this item's data and highlight, so each cell shows its own item when
        // clicked.
        itemBtn.onClick.AddListener(() =>
        {
            MgrHelper.Sound.PlayOnClick();
            showImageChoice(imgChoice);
            ShowItemDetail(bagData);
        });
        itemIcon.gameObject.SetActive(true);
        itemIcon.sprite = itemVo.GetIconSprite();
        UIHelper.SetText(itemNum, bagData.num.ToString());
        return imgChoice;
    }

    //添加空白页到最后
    public void addEmptyPage(enBagTab tab)
    {
        string tabName = tab == enBagTab.All ? "item_all" : "item_box";//命名前缀
        Transform content = tab == enBagTab.All ? m_itemAllContent : m_itemBoxContent;
        Transform templet = tab == enBagTab.All ? m_itemAllTemplate : m_itemBoxTemplate;

        Transform temp = GameObject.Instantiate(templet);
        temp.gameObject.SetActive(true);
        temp.SetParent(content);
        temp.localScale = Vector3.one;
        DealWithPage(temp, tabName);

    }

    /// <summary>
    /// Items of this type get neither a use nor a sell button. Hiding the sell button here
    /// overrides SetSaleActive, which ran earlier.
    /// </summary>
    private void ShowItemDetail_Other(BagItemData data)
    {
        SetDetailState(null);
        if (m_itemDetailBtnUse != null)
        {
            m_itemDetailBtnUse.gameObject.SetActive(false);
        }
        m_itemBtnSell.gameObject.SetActive(false);
    }

    // 显示可出售道具详情, 增加出售按钮
    private void ShowItemDetail_Sell(BagItemData data)
    {
        SetDetailState(null);
        m_itemBtnSell.interactable = true;
        m_itemBtnSell.onClick.AddListener(() =>
        {
            var param = new KeyValuePair<string, int>(data.typeId, data.num);
            SingletonMonoBehaviour<UIMgr>.Instance.Show<BagItemSellView>(param);
        });
        UIHelper.SetText(m_itemDetailTxtUse, I18nCfg.GetI18n("txt_item_oper_use"));
    }

    // 显示普通道具详情, 增加使用按钮
    private void ShowItemDetail_Normal(BagItemData data)
    {
        SetDetailState(null);
        if (m_itemDetailBtnUse != null)
        {
            m_itemDetailBtnUse.interactable = true;
            m_itemDetailBtnUse.onClick.AddListener(() =>
            {
                UseItem(data.typeId, 1);
            });
        }

        UIHelper.SetText(m_itemDetailTxtUse, I18nCfg.GetI18n("txt_item_oper_use"));
    }

    // 根据表格决定是否可售出
    private void SetSaleActive(BagItemData data)
    {
        bool canSell = ItemUtil.IsCanSell(data.typeId);
        m_itemBtnSell.gameObject.SetActive(canSell);
        if (canSell == false)
        {
            return;
        }
        m_itemBtnSell.onClick.AddListener(() =>
        {
            var itemProxy = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
            ServCfgProxy proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            ItemServCfg itemServ = proxy.Cfg.Item;
            ItemCfgVo itemCfg = itemServ.GetItem(data.typeId);
            string uiName = "UI_Bag";
            // 获取当前日期
            string dateNow = TimeHelper.GetLocalDateTimeFromUtc(TJTimeMgr.Instance.GetServerTime()).ToString("yyyy-MM-dd");
            // 获取上次保存日期
            string datetime = TimeHelper.GetLocalDateTimeFromUtc(SettingUtil.GetLastUnautoTipsTime(uiName)).ToString("yyyy-MM-dd");
            // Dates are compared as yyyy-MM-dd strings, so any two times on the same local
            // calendar day count as today.
            bool isToday = (dateNow == datetime) ? true : false;
            // 如果没有关闭提示弹窗
            if (isToday == false)
            {
                MessageBoxCallback cb = new MessageBoxCallback();
                cb.title = I18nCfg.GetI18nWithLang("txt_sell_item");
                cb.hasTog = true;
                cb.openFromUIName = uiName;
                cb.content = string.Format(I18nCfg.GetI18nWithLang("txt_sell_item_reward"), data.num, itemCfg.coin);
                cb.leftName = I18nCfg.GetI18nWithLang("txt_cancel");
                // Cancel needs no action; the message box closing is the whole result.
                cb.leftBtnCb = () =>
                {
                      // 操作取消时,等于关闭
                  };
                cb.rightName = I18nCfg.GetI18nWithLang("txt_sure");
                cb.rightBtnCb = () =>
                {
                    itemProxy.SendItemSell(data.typeId, data.num);
                };
                SingletonMonoBehaviour<UIMgr>.Instance.Show<MessageBoxView>(cb);
            }
            else
            {
                itemProxy.SendItemSell(data.typeId, data.num);
            }
        });
    }

    // 显示重命名道具详情, 增加使用按钮
    private void ShowItemDetail_RenameCard(BagItemData data)
    {
        SetDetailState(null);
        if (m_itemDetailBtnUse != null)
        {
            m_itemDetailBtnUse.interactable = true;
            m_itemDetailBtnUse.onClick.AddListener(() =>
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<ModifyUserInfoView>();
            });
        }

        UIHelper.SetText(m_itemDetailTxtUse, I18nCfg.GetI18n("txt_item_oper_use"));
    }

    // 显示角色碎片道具详情
    private void ShowItemDetail_RoleChip(BagItemData data)
    {
        SetDetailState(null);
        if (m_itemDetailBtnUse != null)
        {
            m_itemDetailBtnUse.interactable = true;
            m_itemDetailBtnUse.onClick.AddListener(() =>
            {
                int num = 1;
                if (data.typeId == "40") // ai 卡
                {
                    num = 30;
                }
                else if (data.typeId == "34" || data.typeId == "33") // 神话碎片设计 34 金砖, 33 钻石
                {
                    num = 10;
                }

                if (data.num >= num)
                {
                    UseItem(data.typeId, num);
                }
                else
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_chip_less_tip"), 0.0f);
                }
            });
        }

        UIHelper.SetText(m_itemDetailTxtUse, I18nCfg.GetI18n("txt_exchange_role"));
    }

    //显示宝石详情
    private void ShowItemDetail_Pebble(BagItemData data)
    {
        SetDetailState(null);
        if (m_itemDetailBtnUse != null)
        {
            m_itemDetailBtnUse.interactable = true;
            m_itemDetailBtnUse.onClick.AddListener(() =>
            {
                SingletonMonoBehaviour<UIMgr>.Instance.Show<CompoundView>();
            });
        }

        UIHelper.SetText(m_itemDetailTxtUse, I18nCfg.GetI18n("txt_compound_content"));
    }

    /// <summary>
    /// Shows time left until utcTime, a server timestamp. Remaining seconds are utcTime minus
    /// server time. Over one day, any running timer is stopped and whole days rounded up are shown,
    /// e.g. 90000 s is 1.04 days, shown as 2. Otherwise a TimerHelper is added if missing and
    /// counts down, writing the time as hours, minutes and seconds each second.
    /// </summary>
    private void AddClock(TextMeshProUGUI txt, int utcTime)
    {
        if (txt == null)
        {
            return;
        }

        TimeSpan span = new TimeSpan(0, 0, utcTime - TJTimeMgr.Instance.GetServerTime());
        if (span.TotalDays > 1)
        {
            TimerHelper timer = txt.GetComponent<TimerHelper>();
            if (timer != null)
            {
                timer.StopClock();
            }
            UIHelper.SetText(txt, Mathf.CeilToInt((float)span.TotalDays).ToString());
            UIHelper.SetText(txt, MultLanguageUtil.Append(I18nCfg.GetI18n("txt_item_time_left"), MultLanguageUtil.Format(I18nCfg.GetI18n("txt_user_vip_day"), Mathf.CeilToInt((float)span.TotalDays))));
        }
        else
        {
            TimerHelper timer = txt.GetComponent<TimerHelper>();
            if (timer == null)
            {
                timer = txt.gameObject.AddComponent<TimerHelper>();
            }
            timer.SetBegin(utcTime - TJTimeMgr.Instance.GetServerTime(), true);
            timer.SetFormatType(enTimerFormatType.None);
            timer.SecondCallback = (time) =>
            {
                UIHelper.SetText(txt, MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_item_time_left"), TimeHelper.TimeSpan2Hms(time)));
            };
        }
    }

    /// <summary>
    /// Goes through TimerHelper's static StopClock on the text's transform, so it also works when
    /// no timer was ever added.
    /// </summary>
    private void StopClock(TextMeshProUGUI txt)
    {
        TimerHelper.StopClock(txt.transform);
    }

    // 显示功能性道具详情
    private void ShowItemDetail_BuffFunction(BagItemData data)
    {
        SetDetailState(null);
        UIHelper.SetText(m_itemDetailTxtUse, I18nCfg.GetI18n("txt_item_oper_use"));

        var userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int now = TJTimeMgr.Instance.GetServerTime();

        // The month card branch returns in both cases, so it never reaches the shared handler
        // below.
        if (data.typeId == "7")
        {
            if (userProxy.IsInMonthCard())
            {
                AddClock(m_itemDetailState, userProxy.UserInfo.monthCardEndDateline);
                m_itemDetailBtnUse.interactable = true;
                m_itemDetailBtnUse.onClick.AddListener(() =>
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_item_month_card_error"), 0.0f);
                });
                return;
            }
            else
            {
                m_itemDetailBtnUse.interactable = true;
                m_itemDetailBtnUse.onClick.AddListener(() =>
                {
                    UseItem(data.typeId, 1);
                });
                return;
            }
        }
        else if (data.typeId == "9" || data.typeId == "8" || data.typeId == "29" || data.typeId == "10")
        {
            // The running check here is UserProxy.InDoubleExpCard; the countdown still reads the
            // buff end time.
            if (userProxy.InDoubleExpCard())
            {
                AddClock(m_itemDetailState, userProxy.UserInfo.buff.doubleExp);
                m_itemDetailBtnUse.interactable = true;
                m_itemDetailBtnUse.onClick.AddListener(() =>
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_item_double_exp_error"), 0.0f);
                });
                return;
            }
        }
        else if (data.typeId == "30" || data.typeId == "16" || data.typeId == "17" || data.typeId == "18")
        {
            if (now < userProxy.UserInfo.buff.countCard)
            {
                AddClock(m_itemDetailState, userProxy.UserInfo.buff.countCard);
                m_itemDetailBtnUse.interactable = true;
                m_itemDetailBtnUse.onClick.AddListener(() =>
                {
                    UseItem(data.typeId, 1);
                });
                return;
            }
        }
        else if (data.typeId == "31" || data.typeId == "19" || data.typeId == "20" || data.typeId == "21")
        {
            if (now < userProxy.UserInfo.buff.historyRecord)
            {
                AddClock(m_itemDetailState, userProxy.UserInfo.buff.historyRecord);
                m_itemDetailBtnUse.interactable = true;
                m_itemDetailBtnUse.onClick.AddListener(() =>
                {
                    UseItem(data.typeId, 1);
                });
                return;
            }
        }
        else if (data.typeId == "22")
        {
            if (now < userProxy.UserInfo.buff.highLevelAiAuto)
            {
                AddClock(m_itemDetailState, userProxy.UserInfo.buff.highLevelAiAuto);
                m_itemDetailBtnUse.interactable = true;
                m_itemDetailBtnUse.onClick.AddListener(() =>
                {
                    UseItem(data.typeId, 1);
                });
                return;
            }
        }

        // Shared fallback: the button uses one of the item.
        m_itemDetailBtnUse.interactable = true;
        m_itemDetailBtnUse.onClick.AddListener(() =>
        {
            UseItem(data.typeId, 1);
        });
    }

    // 显示宝箱道具
    private void ShowItemDetail_Box(BagItemData data)
    {
        UIHelper.SetText(m_itemDetailTxtUse, I18nCfg.GetI18n("txt_item_oper_open"));

        SetDetailState(null);
        m_itemDetailBtnUse.interactable = true;
        m_itemDetailBtnUse.onClick.AddListener(() =>
        {
            var item = new BagItemData();
            item.createDateline = data.createDateline;
            item.endDateline = data.endDateline;
            item.num = m_itemUseNum;
            item.rarity = data.rarity;
            item.typeId = data.typeId;
            item.useDateline = data.useDateline;
            AppFacade.Instance.SendNotification("ui_bag_view_open_box_ui", item);
        });
    }

    /// <summary>
    /// Shows or hides the parent of the state text; null hides it, and any other value shows it
    /// with that text.
    /// </summary>
    private void SetDetailState(LanguageVo lan)
    {
        var statRoot = m_itemDetailState.transform.parent.gameObject;
        if (lan == null)
        {
            statRoot.SetActive(false);
        }
        else
        {
            statRoot.SetActive(true);
            UIHelper.SetText(m_itemDetailState, lan);
        }
    }

    /// <summary>
    /// Packs typeId and count as a KeyValuePair for the "ui_bag_view_on_use_item" notification; the
    /// receiver decides what using means.
    /// </summary>
    private void UseItem(string typeId, int num)
    {
        var item = new KeyValuePair<string, int>(typeId, num);
        AppFacade.Instance.SendNotification("ui_bag_view_on_use_item", item);
    }

    /// <summary>
    /// Blanks the five cells "pan_{name}_1" to "pan_{name}_5" of a page: icon and highlight hidden,
    /// count text emptied. Templates are blanked once at bind time, so every clone starts empty.
    /// </summary>
    private void DealWithPage(Transform page, string name)
    {
        for (int i = 0; i < 5; i++)
        {
            var itemRoot = GoHelper.Get<Transform>(page, ("pan_" + name + "_" + (i + 1)));
            Image itemIcon = GoHelper.Find<Image>(itemRoot, "img_bg_icon2/img_icon_2");
            Image imgChoice = GoHelper.Find<Image>(itemRoot, "img_choice");
            TextMeshProUGUI itemNum = GoHelper.Get<TextMeshProUGUI>(itemRoot, "txt_icon_num");
            itemIcon.gameObject.SetActive(false);
            imgChoice.gameObject.SetActive(false);
            UIHelper.SetText(itemNum, new LanguageVo());
        }
    }

    #region lifecycle
    /// <summary>
    /// The view is announced before BindWidgets runs, so its widget fields are still null at the
    /// moment the notification goes out.
    /// </summary>
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        AppFacade.Instance.SendNotification("ui_bag_view", this);
        BindWidgets();
    }

    /// <summary>
    /// Sends the init notification on every activation so the content can be rebuilt each time the
    /// screen opens.
    /// </summary>
    public override void Active()
    {
        base.Active();

        AppFacade.Instance.SendNotification("ui_bag_view_init");
    }

    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    #region private methods
    private void BindWidgets()
    {
        var left = GoHelper.Get<Transform>(transform, "node_left");

        // tab按钮
        var tog_all = GoHelper.Get<Toggle>(transform, "tog_all");
        tog_all.onValueChanged.AddListener(delegate (bool bOn)
        {
            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
            }

        });
        var tog_box = GoHelper.Get<Toggle>(transform, "tog_box");
        tog_box.onValueChanged.AddListener(delegate (bool bOn)
        {
            if (bOn)
            {
                MgrHelper.Sound.PlayOnClick();
            }

        });

        // 分项显示节点
        var nodeContent = GoHelper.Find<Transform>(transform, "node_content/node_all");
        var nodeBox = GoHelper.Find<Transform>(transform, "node_content/node_box");
        // The All node starts visible and the Box node hidden, matching the default m_bagTab of
        // All.
        nodeContent.gameObject.SetActive(true);
        nodeBox.gameObject.SetActive(false);
        Toggle tog_item_all = GoHelper.Get<Toggle>(transform, "tog_all");
        // A tab switch is sent only when the toggle turns on for a tab other than m_bagTab. It
        // clears the selection first.
        tog_item_all.onValueChanged.AddListener((isOn) =>
        {
            if (isOn && m_bagTab != enBagTab.All)
            {
                CurSelectItem = string.Empty;
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("ui_bag_view_tag", enBagTab.All);
            }
        });
        //监听当前背包切换宝箱
        Toggle tog_item_box = GoHelper.Get<Toggle>(transform, "tog_box");
        tog_item_box.onValueChanged.AddListener((isOn) =>
        {
            if (isOn && m_bagTab != enBagTab.Box)
            {
                CurSelectItem = string.Empty;
                MgrHelper.Sound.PlayOnClick();
                AppFacade.Instance.SendNotification("ui_bag_view_tag", enBagTab.Box);
            }
        });

        // 全部道具列表
        var allTransform = GoHelper.Get<Transform>(nodeContent, "sv_all");
        m_itemAllContent = GoHelper.Get<Transform>(allTransform, "content_all");
        m_itemAllTemplate = GoHelper.Get<Transform>(allTransform, "item_all");
        allTransform.gameObject.SetActive(true);
        // The template is blanked, hidden and moved under the template root so it is not shown as
        // a page and stays out of the content that clearItem empties.
        DealWithPage(m_itemAllTemplate, "item_all");
        m_itemAllTemplate.gameObject.SetActive(false);
        m_itemAllTemplate.SetParent(varBridge.ViewTemplateRoot);

        // 宝箱道具列表
        var boxTransform = GoHelper.Get<Transform>(nodeBox, "sv_box");
        m_itemBoxContent = GoHelper.Get<Transform>(boxTransform, "content_box");
        // The box template sits inside the content itself, so moving it out below matters even
        // more than for the All template.
        m_itemBoxTemplate = GoHelper.Get<Transform>(m_itemBoxContent, "item_box");
        DealWithPage(m_itemBoxTemplate, "item_box");
        m_itemBoxTemplate.gameObject.SetActive(false);
        m_itemBoxTemplate.SetParent(varBridge.ViewTemplateRoot);

        // 道具详情
        m_itemDetail = GoHelper.Get<Transform>(transform, "all_right");
        m_itemDetailIcon = GoHelper.Get<Image>(m_itemDetail, "img_icon_1");
        m_itemDetailNum = GoHelper.Get<TextMeshProUGUI>(m_itemDetail, "txt_own_num");
        m_itemDetailName = GoHelper.Get<Text>(m_itemDetail, "txt_name_1");
        m_itemDetailDesc = GoHelper.Get<Text>(m_itemDetail, "txt_icon_explan");
        m_itemDetailState = GoHelper.Get<TextMeshProUGUI>(m_itemDetail, "txt_remai");
        m_itemDetailBtnUse = GoHelper.Get<TButton>(m_itemDetail, "btn_use");
        m_itemDetailImgUse = GoHelper.Get<Image>(m_itemDetailBtnUse, "img_use");
        m_itemDetailTxtUse = GoHelper.Get<TextMeshProUGUI>(m_itemDetailBtnUse, "txt_use");
        m_itemBtnSell = GoHelper.Get<TButton>(m_itemDetail, "btn_sell");

        // 使用道具框
        m_panUse = GoHelper.Get<Transform>(transform, "node_use_num");
        TButton btn_use_sub = GoHelper.Get<TButton>(m_panUse, "-");
        TButton btn_use_add = GoHelper.Get<TButton>(m_panUse, "+");
        m_txtUseNum = GoHelper.Get<Text>(m_panUse, "txt_use_num");
        m_sliderUseNum = GoHelper.Get<Slider>(m_panUse, "sli_num");
        // Turns the slider position into a count, truncated and at least 1, e.g. max 7 at 0.5
        // gives 3. It then snaps the slider to exactly 3/7. The snap calls this handler again with
        // the flag set, which skips the work and clears the flag. When code sets the slider with
        // the flag set, the handler only clears it.
        m_sliderUseNum.onValueChanged.AddListener(delegate (float percent)
        {
            int num = (int)(percent * m_itemMaxNum);
            num = Mathf.Max(num, 1);
            if (m_ignoreChange == false)
            {
                m_ignoreChange = true;
                SetItemUseNum(num);
                m_sliderUseNum.value = (float)num / m_itemMaxNum;
            }

            m_ignoreChange = false;
        });
        // Lowers the count but never below 1, then moves the slider with the flag set so the
        // handler keeps this count.
        btn_use_sub.onClick.AddListener(() =>
        {
            m_itemUseNum--;
            m_itemUseNum = Mathf.Max(m_itemUseNum, 1);
            m_itemUseNum = Mathf.Max(m_itemUseNum, 1);
            m_ignoreChange = true;
            m_sliderUseNum.value = (float)(m_itemUseNum) / m_itemMaxNum;
            SetItemUseNum(m_itemUseNum);
        });
        // Raises the count up to the stack size, then syncs the slider the same way.
        btn_use_add.onClick.AddListener(() =>
        {
            m_itemUseNum++;
            m_itemUseNum = Mathf.Min(m_itemUseNum, m_itemMaxNum);
            m_ignoreChange = true;
            m_sliderUseNum.value = (float)(m_itemUseNum) / m_itemMaxNum;
            SetItemUseNum(m_itemUseNum);
        });
        // The detail panel stays hidden until an item is selected.
        m_itemDetail.gameObject.SetActive(false);

        // 空界面
        m_nodeEmpty = GoHelper.Get<Transform>(transform, "node_empty");

        m_bagTab = enBagTab.All;
    }
    #endregion
}

/// <summary>
/// Handles the "ui_bag_view" notification by casting its body to BagView and registering a new
/// BagMediator that wraps that view.
/// </summary>
public class BagViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->BagViewCommand.Execute()");
        var ui = noti.Body as BagView;
        AppFacade.Instance.RegisterMediator(new BagMediator(ui));
    }
}
