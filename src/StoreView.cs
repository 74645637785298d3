/*
 * Builds and drives a four-tab store screen: coin packs, paid products, common items, and a
 * race-point shop shown on the VIP tab. Awake hands the view to StoreViewCommand through the
 * "command_store" notification so that a StoreMediator is registered, then binds widgets by child
 * name and wires the tab toggles. Turning a toggle on sends a tab notification; the Update*List
 * methods rebuild that tab's content from its detached item template. UpdateItemPriceColor later
 * walks the common and race content children to refresh affordability and buy counts. The command
 * classes at the end register or remove the store and activity mediators.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using TMPro;
using UnityEngine.Events;

public class StoreView : UIView
{
    /// <summary>
    /// Root of the "pan_store/panel_vip" object, assigned at the end of BindWidgets; initView
    /// searches it for the "bnt_vip" button and then hides it.
    /// </summary>
    GameObject m_vipGo = null;

    Transform m_vipLock = null;
    Image m_imgLock = null;

    //coin
    ScrollRect m_coinScroll = null;
    /// <summary>
    /// Parent of the instantiated coin items; cleared and refilled by UpdateCoinList.
    /// </summary>
    Transform m_coinContent = null;
    /// <summary>
    /// Coin item prototype; BindWidgets deactivates it and moves it under
    /// varBridge.ViewTemplateRoot, so it is not among m_coinContent's children when the list is
    /// rebuilt.
    /// </summary>
    Transform m_coinItemTemplate = null;
    const int m_coinPageCapacity = 3;
    /// <summary>
    /// Countdown text driven by a TimerHelper in ShowCoinRefreshTime.
    /// </summary>
    TextMeshProUGUI m_txtCoinRefreshTime = null;

    //purchase
    ScrollRect m_purchaseScroll = null;
    /// <summary>
    /// Parent of the product items; rebuilt by UpdateProductList.
    /// </summary>
    Transform m_purchaseContent = null;
    Transform m_purchaseItemTemplate = null;
    const int m_purchasePageCapacity = 3;

    //common
    GameObject m_commonGo = null;
    ScrollRect m_commonScroll = null;
    /// <summary>
    /// Parent of the common items; UpdateItemPriceColor expects every child here to carry a
    /// StoreItemView.
    /// </summary>
    Transform m_commonContent = null;
    Transform m_commonItemTemplate = null;


    //VIP
    ScrollRect m_vipScroll = null;
    /// <summary>
    /// Parent of the race items; UpdateItemPriceColor expects every child here to carry a
    /// RaceItemView.
    /// </summary>
    Transform m_vipContent = null;
    Transform m_vipPageTemplate = null;
    Transform m_vipItemTemplate = null;
    /// <summary>
    /// The "img_bg_refresh" panel; ShowTime shows it only for a positive countdown.
    /// </summary>
    Transform m_panRefresh = null;
    TextMeshProUGUI m_txtClearTime = null;
    /// <summary>
    /// Displays the user's race points; written by SetRacePoint.
    /// </summary>
    TextMeshProUGUI m_txtRacePoint = null;

    //view
    Toggle m_coinTog = null;
    Toggle m_purchaseTog = null;
    Toggle m_commonTog = null;
    Toggle m_vipTog = null;

    /// <summary>
    /// Set only in SetValue_InitView from a server-time comparison.
    /// </summary>
    bool m_isVip = false;


    /// <summary>
    /// Registers both store commands as soon as the view object is built, so "command_store", sent
    /// later from Awake, already has a handler.
    /// </summary>
    public StoreView() : base(UIType.Normal, UIMode.HideOther, UICollider.Normal)
    {
        UIName = "UI_Store";
        UIPath = PathUtil.GetUIPath(UIName);
        AppFacade.Instance.RegisterCommand("command_store", typeof(StoreViewCommand));
        AppFacade.Instance.RegisterCommand("command_close_store", typeof(StoreViewCloseCommand));
    }
    /// <summary>
    /// Removes the tab listeners, schedules SelectTog 0.3 s later, then re-adds them at once, so
    /// the listeners are attached again before the delayed selection runs and the toggle changes
    /// send their notifications. RemoveAllListeners also drops the animator listeners added in
    /// BindWidgets, and AddAllToggerListener does not add them back.
    /// </summary>
    public void SwitchTabManual(enStoreTab tab)
    {
        RemoveAllToggerListener();
        TJScheduleMgr.Instance.RunAfterTime(0.3f, () =>
        {
            SelectTog(tab);
        });
        AddAllToggerListener();
    }
    /// <summary>
    /// Turns on only the toggle that matches the tab: Item maps to the common toggle and Race maps
    /// to the VIP toggle. Each assignment that changes a value fires that toggle's onValueChanged.
    /// </summary>
    public  void SelectTog(enStoreTab tab)
    {
        m_coinTog.isOn = tab == enStoreTab.Coin;
        m_purchaseTog.isOn = tab == enStoreTab.Purchase;
        m_commonTog.isOn = tab == enStoreTab.Item;
        m_vipTog.isOn = tab == enStoreTab.Race;
    }

    /// <summary>
    /// vip is compared with server time as a timestamp. For example, server time 1000 and vip 1200
    /// give -200, which is negative, so m_isVip is true; when vip is 1000 or lower the result is
    /// false.
    /// </summary>
    public void SetValue_InitView(int vip)
    {
        m_isVip = TJTimeMgr.Instance.GetServerTime() - vip < 0 ? true : false;
        SetActive_Vip();
    }

    /// <summary>
    /// Clears the content and creates one active CoinItemView per dictionary entry, in enumeration
    /// order. The entry's value is the list of activity states for that product. The scroll returns
    /// to the top afterwards.
    /// </summary>
    public void UpdateCoinList(Dictionary<ProductCfgVo, List<enStoreActivityType>> coins)
    {
        GoHelper.ClearChild(m_coinContent);
        var enumerator = coins.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kv = enumerator.Current;
            var cfg = kv.Key;
            var go = GameObject.Instantiate(m_coinItemTemplate);
            go.gameObject.SetActive(true);
            go.SetParent(m_coinContent);
            go.transform.localScale = Vector3.one;
            var vo = go.gameObject.AddComponent<CoinItemView>();
            vo.SetProductCfgVo(cfg);
            vo.States = kv.Value;
            vo.SetData();
        }
        ResetScrollPosition(enStoreTabIndex.Coin);

    }
    /// <summary>
    /// Unlike coin items, product items are created inactive and nothing here activates them.
    /// Whether they show depends on PurchaseItemView.SetData, which receives isUIDealy.
    /// </summary>
    public void UpdateProductList(Dictionary<ProductCfgVo, List<enStoreActivityType>> products, bool isUIDealy)
    {
        GoHelper.ClearChild(m_purchaseContent);
        var enumerator = products.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kv = enumerator.Current;
            var cfg = kv.Key;
            var go = GameObject.Instantiate(m_purchaseItemTemplate);
            go.gameObject.SetActive(false);
            go.SetParent(m_purchaseContent);
            go.transform.localScale = Vector3.one;
            var vo = go.gameObject.AddComponent<PurchaseItemView>();
            vo.SetProductCfgVo(cfg);
            vo.States = kv.Value;
            vo.SetData(isUIDealy);
        }
        ResetScrollPosition(enStoreTabIndex.Product);
    }

    /// <summary>
    /// The common tab has no dedicated item view here; CreateProps builds it from StoreCfgVo
    /// entries.
    /// </summary>
    public void UpdateCommonList(List<StoreCfgVo> list)
    {
        Transform root, temp;
        root = m_commonContent;
        temp = m_commonItemTemplate;
        CreateProps(list, root, temp);
        ResetScrollPosition(enStoreTabIndex.Common);
    }

    /// <summary>
    /// Only the item template is passed to CreateRaces; template is assigned but not used.
    /// </summary>
    public void UpdateRaceList(Dictionary<RaceStoreCfgVo, List<enStoreActivityType>> list)
    {
        //temp:模版,
        Transform root, template, temp;
        root = m_vipContent;
        template = m_vipPageTemplate;
        temp = m_vipItemTemplate;
        CreateRaces(list, root, temp);
        ResetScrollPosition(enStoreTabIndex.Vip);
    }

    /// <summary>
    /// Reuses the TimerHelper on the text if one is there, otherwise adds one, so repeated calls
    /// restart a single timer. A second of zero or less hides the refresh panel.
    /// </summary>
    public void ShowTime(int second)
    {
        var helper = m_txtClearTime.GetComponent<TimerHelper>();
        if (helper == null)
        {
            helper = m_txtClearTime.gameObject.AddComponent<TimerHelper>();
        }
        helper.SetFormatType(enTimerFormatType.DAY);
        helper.SetBegin(second);
        helper.OverCallback = () =>
        {

        };
        m_panRefresh.gameObject.SetActive(second > 0);
    }

    /// <summary>
    /// The timer starts five seconds past the given value: an input of 60 begins the countdown at
    /// 65.
    /// </summary>
    public void ShowCoinRefreshTime(int second)
    {
        var helper = m_txtCoinRefreshTime.GetComponent<TimerHelper>();
        if (helper == null)
        {
            helper = m_txtCoinRefreshTime.gameObject.AddComponent<TimerHelper>();
        }
        helper.SetFormatType(enTimerFormatType.DAY);
        helper.SetBegin(second + 5);
        helper.OverCallback = () =>
        {
        };
    }

    public void SetRacePoint(int racePoint)
    {
        UIHelper.SetText(m_txtRacePoint, racePoint.ToString());
    }

    #region private

    /// <summary>
    /// 创建道具item
    /// </summary>
    private void CreateProps(List<StoreCfgVo> list, Transform constent, Transform itemTempalte)
    {
        GoHelper.ClearChild(constent);
        var user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        int myGem = user.UserInfo.gem;
        foreach (var v in list)
        {
            StoreCfgVo cfg = v;
            var discountPrice = StoreUtil.GetDiscountPrice(cfg.id);
            if (cfg.type == "once" && discountPrice.bought)
            {
                continue;
            }
            var gemEnough = myGem >= StoreUtil.GetGem(cfg);
            var go = GameObject.Instantiate(itemTempalte);
            go.gameObject.SetActive(true);
            go.SetParent(constent);
            go.localScale = Vector3.one;
            var vo = go.gameObject.AddComponent<StoreItemView>();
            vo.SetStoreVo(cfg);
            vo.CurrencyEnough = gemEnough;
            vo.SetData();
        }
    }

    /// <summary>
    /// Each race item gets its activity states and an initial CurrencyEnough based on gems.
    /// UpdateItemPriceColor later recomputes that flag against race points.
    /// </summary>
    private void CreateRaces(Dictionary<RaceStoreCfgVo, List<enStoreActivityType>> list,Transform constent, Transform itemTempalte)
    {
        GoHelper.ClearChild(constent);
        var user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int myGem = user.UserInfo.gem;
        var enumerator = list.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kv = enumerator.Current;
            // cfg is declared inside the loop, so each button's closure captures its own entry.
            RaceStoreCfgVo cfg = kv.Key;
            var gemEnough = myGem >= StoreUtil.GetGem(cfg);
            var go = GameObject.Instantiate(itemTempalte);
            go.gameObject.SetActive(true);
            go.SetParent(constent);
            go.localScale = Vector3.one;
            var vo = go.gameObject.AddComponent<RaceItemView>();
            vo.SetStoreVo(cfg);
            vo.States = kv.Value;
            vo.CurrencyEnough = gemEnough;
            vo.SetData();
            // Every race item template must contain a "btn_buy" child with a TButton.
            var btn_buy = go.Find("btn_buy").GetComponent<TButton>();
            btn_buy.onClick.AddListener(() =>
            {
                StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
                // The bought count is read when the button is clicked, not when the list is built,
                // so purchases made after the build are counted.
                int buyNum = storeProxy.GetRaceBuyNum(cfg.id);
                int num = cfg.quantity - buyNum;
                // A quantity of -1 skips the limit. For example, quantity 3 with 3 bought gives 0,
                // which shows the red limit tip; quantity -1 with 5 bought gives -6 but still
                // opens StoreBatchView.
                if (num <= 0 && cfg.quantity != -1)
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_buy_num_limit"), 0);
                    return;
                }
                UIMgr.Instance.Show<StoreBatchView>(cfg);
            });
        }
    }

    /// <summary>
    /// Re-reads the user's currencies and refreshes the existing items without rebuilding them.
    /// Children are walked by index from the last to the first.
    /// </summary>
    public void UpdateItemPriceColor()
    {
        var user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int myGem = user.UserInfo.gem;
        int coin = user.UserInfo.coin;
        int racePoint = user.UserInfo.racePoint;
        SetRacePoint(racePoint);
        var store = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;

        for (int i = m_vipContent.childCount - 1; i >= 0; i--)
        {
            var go = m_vipContent.GetChild(i);
            var vo = go.GetComponent<RaceItemView>();
            vo.UpdateBuyNum();
            // Race items are compared against race points, not gems.
            vo.CurrencyEnough = racePoint >= StoreUtil.GetGem(vo.Store);
        }

        for (int i = m_commonContent.childCount - 1; i >= 0; i--)
        {
            var go = m_commonContent.GetChild(i);
            var vo = go.GetComponent<StoreItemView>();
            // currency_type 1 is checked against gems here; any other value is checked against
            // coins.
            if (vo.Store.currency_type == 1)
            {
                vo.CurrencyEnough = myGem >= StoreUtil.GetGem(vo.Store);
            }
            else
            {
                vo.CurrencyEnough = coin >= StoreUtil.GetGem(vo.Store);
            }
        }
    }


    #region init view

    /// <summary>
    /// Must run after BindWidgets, because it uses the toggles, m_vipGo and m_panRefresh. The VIP
    /// button hides the store before showing VipView.
    /// </summary>
    private void initView()
    {
        AddAllToggerListener();
        var btnVip = GoHelper.Get<TButton>(m_vipGo.transform, "bnt_vip");
        if (btnVip)
        {
            btnVip.onClick.AddListener(() =>
            {
                Hide();
                UIMgr.Instance.Show<VipView>();
            });
        }
        else
        {
            Debug.Log("can not find bnt_vip");
        }
        m_panRefresh.gameObject.SetActive(false);
        m_vipGo.SetActive(false);
    }

    /// <summary>
    /// The null checks let this run before BindWidgets has assigned the toggles.
    /// </summary>
    public void RemoveAllToggerListener()
    {
        if (m_coinTog != null)
            m_coinTog.onValueChanged.RemoveAllListeners();
        if (m_purchaseTog != null)
            m_purchaseTog.onValueChanged.RemoveAllListeners();
        if (m_commonTog != null)
            m_commonTog.onValueChanged.RemoveAllListeners();
        if (m_vipTog != null)
            m_vipTog.onValueChanged.RemoveAllListeners();
    }

    /// <summary>
    /// Each listener acts only when its toggle turns on, so the toggle that turns off in the same
    /// switch sends nothing.
    /// </summary>
    public void AddAllToggerListener()
    {

        if (m_coinTog != null)
            m_coinTog.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    MgrHelper.Sound.PlayOnClick();
                    SendNotification("view_store_update_coin_list");
                }
            });

        if (m_purchaseTog != null)
            m_purchaseTog.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    MgrHelper.Sound.PlayOnClick();
                    // false is sent with this notification; the insufficient-gem path in
                    // ChenckEnoughGen sends true instead.
                    SendNotification("view_store_update_prochase_list",false);
                }
            });

        if (m_commonTog != null)
            m_commonTog.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    MgrHelper.Sound.PlayOnClick();
                    SendNotification("view_store_update_common_list");
                }
            });

        if (m_vipTog != null)
            m_vipTog.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    MgrHelper.Sound.PlayOnClick();
                    // SetActive_Vip runs before the list request for this tab.
                    SetActive_Vip();
                    SendNotification("view_store_update_securities_list");
                }
            });
    }

    /// <summary>
    /// A verticalNormalizedPosition of 1 puts the scroll at the top.
    /// </summary>
    void ResetScrollPosition(enStoreTabIndex index)
    {
        if (index == enStoreTabIndex.Product)
        {
            if (m_purchaseScroll != null)
                m_purchaseScroll.verticalNormalizedPosition = 1;
        }
        else if (index == enStoreTabIndex.Common)
        {
            if (m_commonScroll != null)
            {
            }
        }
        else if (index == enStoreTabIndex.Vip)
        {
            if (m_vipScroll != null)
                m_vipScroll.verticalNormalizedPosition = 1;
        }
        else if (index == enStoreTabIndex.Coin)
        {
            if (m_coinScroll != null)
                m_coinScroll.verticalNormalizedPosition = 1;
        }
    }

    /// <summary>
    /// Returns true when isEnough is true. Otherwise it returns false; for type 1 it shows nothing.
    /// Type 2 shows a gem prompt whose confirm button switches to the Purchase tab and requests the
    /// product list with true. Type 3 shows a race-point prompt whose confirm button opens CupView.
    /// </summary>
    bool ChenckEnoughGen(bool isEnough, int type)
    {
        if (!isEnough)
        {
            MessageBoxCallback callback = new MessageBoxCallback();
            if (type == 1)
            {
                return false;
            }
            else if (type == 2)
            {
                callback.content = I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough_goto_bug");
            }
            else if (type == 3)
            {
                callback.content = I18nCfg.GetI18nWithLang("txt_tips_racePoint_not_enough_goto_buy");
            }
            callback.leftBtnCb = () => {
            };
            callback.rightBtnCb = () =>
            {
                if (type == 2)
                {
                     SendNotification("view_store_switch_tab", enStoreTab.Purchase);
                     SendNotification("view_store_update_prochase_list", true);
                }
                else
                {
                    UIMgr.Instance.Show<CupView>();
                }
            };
            UIMgr.Instance.Show<MessageBoxView>(callback);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The cost comes from StoreUtil.GetGem. Because || short-circuits, only the check for the
    /// item's own currency_type runs: type 1 checks coins silently and type 2 checks gems with a
    /// prompt. When coins are short for type 1, the else branch opens CoinLessView with the cost
    /// and a buy action. For example, 50 coins against a price of 80 opens CoinLessView with 80.
    /// </summary>
    void ShowMessageBox(StoreCfgVo vo)
    {
        var user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var gen = StoreUtil.GetGem(vo);
        if ((vo.currency_type == 1 && ChenckEnoughGen(user.UserInfo.coin >= gen, 1)) ||
            ((vo.currency_type == 2 && ChenckEnoughGen(user.UserInfo.gem >= gen, 2))))
        {
            MessageBoxCallback callback = new MessageBoxCallback();
            // Only the first store_product entry is described, so the list must have at least one
            // entry.
            var gift = vo.store_product[0];
            var item = ItemUtil.GetItemGeneralVo(gift);
            LanguageVo str;
            // A quantity above 1 appends the count to the item name; a quantity of 1 shows the
            // name alone.
            if (gift.quantity > 1)
            {
                str = MultLanguageUtil.AppendStr(item.Name, gift.quantity.ToString());
            }
            else
            {
                str = item.Name;
            }
            if (vo.currency_type == 1)
            {
                callback.content = string.Format(I18nCfg.GetI18nWithLang("txt_cost_coin_to_buy"), StoreUtil.GetGem(vo), MultLanguageUtil.Get(str));
            }
            else
            {
                callback.content = string.Format(I18nCfg.GetI18nWithLang("txt_cost_gem_to_buy"), StoreUtil.GetGem(vo), MultLanguageUtil.Get(str));
            }
            callback.leftBtnCb = () => {

            };
            callback.rightBtnCb = () =>
            {
                Debug.Log("Onclick sure");
                // The purchase itself is left to whoever handles "view_store_buy"; this only sends
                // the item id.
                SendNotification("view_store_buy", vo.id);

            };
            UIMgr.Instance.Show<MessageBoxView>(callback);
        }
        else if (vo.currency_type == 1)
        {
            Action act = () =>
            {
                SendNotification("view_store_buy", vo.id);
            };
            UIMgr.Instance.Show<CoinLessView>(new CoinFill(gen, act));
        }
    }

    /// <summary>
    /// Compares race points with vo.racePoint using type 3, so a shortfall shows the race-point
    /// prompt.
    /// </summary>
    void ShowMessageBox(RaceStoreCfgVo vo)
    {
        var user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        var gen = vo.racePoint;
        if (ChenckEnoughGen(user.UserInfo.racePoint >= gen, 3))
        {
            MessageBoxCallback callback = new MessageBoxCallback();
            var gift = vo.store_product[0];
            var item = ItemUtil.GetItemGeneralVo(gift);
            string color = "af6700ff";
            // The same colour string is passed twice to wrap the parts of the localized text.
            LanguageVo content = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_buy_with_race_point"), new object[] { color, vo.racePoint, color, MultLanguageUtil.Get(item.Name)});
            callback.content = MultLanguageUtil.Get(content);
            callback.leftBtnCb = () =>
            {

            };
            callback.rightBtnCb = () =>
            {
                Debug.Log("Onclick sure");
                StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
                // Buys one unit. The success callback deducts race points locally and adds
                // vo.quantity to the stored buy count for this id.
                storeProxy.SendBuy(vo.id, 1, () =>
                {
                    UserProxy userP = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                    userP.UserInfo.racePoint -= vo.racePoint;
                    storeProxy.AddRaceBuyNum(vo.id, vo.quantity);
                });
            };
            UIMgr.Instance.Show<MessageBoxView>(callback);
        }
    }

    void SetActive_Vip()
    {
    }
    #endregion

    #endregion

    #region override

    /// <summary>
    /// Order matters: "command_store" registers the mediator before BindWidgets assigns the
    /// widgets, and initView needs the bound widgets.
    /// </summary>
    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        go.AddComponent<ScreenSafeAreaAdapter>();
        SendNotification("command_store", this);
        BindWidgets();
        initView();
    }

    /// <summary>
    /// Looks up all widgets by fixed child names under this view. Every Get result except the
    /// animators is used without a null check, so a renamed child fails here.
    /// </summary>
    private void BindWidgets()
    {
        m_coinTog = GoHelper.Get<Toggle>(transform, "tog_coin");
        m_purchaseTog = GoHelper.Get<Toggle>(transform, "tog_purchase");
        m_commonTog = GoHelper.Get<Toggle>(transform, "tog_common");
        m_vipTog = GoHelper.Get<Toggle>(transform, "tog_vip");

        // An animator listener is added to each toggle, but only the coin and purchase toggles
        // play "tog_choice" at once if they start on.
        Animator coinAnimator = GoHelper.Get<Animator>(m_coinTog.transform, "tog_btn");
        if (coinAnimator != null)
        {
            m_coinTog.onValueChanged.AddListener((bool bOn) =>
            {
                coinAnimator.Play(bOn ? "tog_choice" : "tog_not_choice");
            });
            if (m_coinTog.isOn)
            {
                coinAnimator.Play("tog_choice");
            }
        }
        Animator purchaseAnimator = GoHelper.Get<Animator>(m_purchaseTog.transform, "tog_btn");
        if (purchaseAnimator != null)
        {
            m_purchaseTog.onValueChanged.AddListener((bool bOn) =>
            {
                purchaseAnimator.Play(bOn ? "tog_choice" : "tog_not_choice");
            });
            if (m_purchaseTog.isOn)
            {
                purchaseAnimator.Play("tog_choice");
            }
        }
        Animator commonAnimator = GoHelper.Get<Animator>(m_commonTog.transform, "tog_btn");
        if (commonAnimator != null)
        {
            m_commonTog.onValueChanged.AddListener((bool bOn) =>
            {
                commonAnimator.Play(bOn ? "tog_choice" : "tog_not_choice");
            });
        }
        Animator vipAnimator = GoHelper.Get<Animator>(m_vipTog.transform, "tog_btn");
        if (vipAnimator != null)
        {
            m_vipTog.onValueChanged.AddListener((bool bOn) =>
            {
                vipAnimator.Play(bOn ? "tog_choice" : "tog_not_choice");
            });
        }

        var coins = transform.Find("pan_store/panel_coin");
        m_coinScroll = GoHelper.Get<ScrollRect>(coins, "sv_coin");
        m_coinContent = GoHelper.Get<Transform>(m_coinScroll.transform, "list_coin");
        m_coinItemTemplate = GoHelper.Get<Transform>(m_coinContent, "item_coin");
        m_coinItemTemplate.gameObject.SetActive(false);
        // Moving the template out of the content keeps it out of the children that UpdateCoinList
        // clears.
        m_coinItemTemplate.SetParent(varBridge.ViewTemplateRoot);
        m_txtCoinRefreshTime = GoHelper.Get<TextMeshProUGUI>(coins, "refresh_time_num");

        //提示框
        TButton btnCoinInfo = GoHelper.Get<TButton>(coins, "btn_info");
        Transform panCoinInfo = GoHelper.Get<Transform>(transform, "coin_info");
        TButton btnCoinClosee = GoHelper.Get<TButton>(panCoinInfo, "btn_coin_close");
        panCoinInfo.gameObject.SetActive(false);

        // The coin info panel starts hidden; the info button opens it and its close button hides
        // it.
        btnCoinInfo.onClick.AddListener(() =>
        {
            panCoinInfo.gameObject.SetActive(true);
        });
        btnCoinClosee.onClick.AddListener(() => {
            panCoinInfo.gameObject.SetActive(false);
        });

        //purchase
        var purchases = transform.Find("pan_store/panel_purchase");
        m_purchaseScroll = GoHelper.Get<ScrollRect>(purchases, "sv_purchase");
        m_purchaseContent = GoHelper.Get<Transform>(m_purchaseScroll.transform, "list_purchase");
        m_purchaseItemTemplate = GoHelper.Get<Transform>(m_purchaseContent, "item_purchase");
        m_purchaseItemTemplate.gameObject.SetActive(false);
        m_purchaseItemTemplate.SetParent(varBridge.ViewTemplateRoot);
        // The purchase panel starts hidden.
        purchases.gameObject.SetActive(false);

        var commons = transform.Find("pan_store/panel_common");
        m_commonGo = commons.gameObject;
        m_commonScroll = GoHelper.Get<ScrollRect>(commons, "sv_common");
        m_commonContent = GoHelper.Get<Transform>(m_commonScroll.transform, "list_common");
        // The common template is looked up under the name "item_purchase", as are the purchase and
        // VIP templates.
        m_commonItemTemplate = GoHelper.Get<Transform>(m_commonContent, "item_purchase");
        m_commonItemTemplate.gameObject.SetActive(false);
        m_commonItemTemplate.SetParent(varBridge.ViewTemplateRoot);
        m_commonGo.SetActive(false);

        // Hidden by initView through m_vipGo.
        var vips = transform.Find("pan_store/panel_vip");
        m_vipScroll = GoHelper.Get<ScrollRect>(vips, "sv_vip");
        m_vipContent = GoHelper.Get<Transform>(m_vipScroll.transform, "list_vip");
        m_vipItemTemplate = GoHelper.Get<Transform>(m_vipContent, "item_purchase");
        m_vipItemTemplate.gameObject.SetActive(false);
        m_vipItemTemplate.SetParent(varBridge.ViewTemplateRoot);
        m_txtClearTime = GoHelper.Get<TextMeshProUGUI>(vips, "refresh_time_num");
        m_txtRacePoint = GoHelper.Get<TextMeshProUGUI>(vips, "coupons_num");


        Transform panCouponsInfo = GoHelper.Get<Transform>(transform, "coupons_info");
        Transform panRefreshInfo = GoHelper.Get<Transform>(transform, "refresh_info");
        Transform imgBgCoupons = GoHelper.Get<Transform>(vips, "img_bg_coupons");
        m_panRefresh = GoHelper.Get<Transform>(vips, "img_bg_refresh");
        TButton btnCouponsInfo = GoHelper.Get<TButton>(imgBgCoupons, "btn_info");
        TButton btnRefreshInfo = GoHelper.Get<TButton>(m_panRefresh, "btn_info");
        TButton btnCouponsClose = GoHelper.Get<TButton>(panCouponsInfo, "btn_coupons_close");
        TButton btnRefreshClose = GoHelper.Get<TButton>(panRefreshInfo, "btn_refresh_close");
        // Each info button opens its panel and each close button hides it; both panels start
        // hidden.
        btnCouponsInfo.onClick.AddListener(() => {
            panCouponsInfo.gameObject.SetActive(true);
        });
        btnRefreshInfo.onClick.AddListener(() => {
            panRefreshInfo.gameObject.SetActive(true);
        });
        btnCouponsClose.onClick.AddListener(() =>
        {
            panCouponsInfo.gameObject.SetActive(false);
        });
        btnRefreshClose.onClick.AddListener(() => {
            panRefreshInfo.gameObject.SetActive(false);
        });
        panCouponsInfo.gameObject.SetActive(false);
        panRefreshInfo.gameObject.SetActive(false);
        m_vipGo = vips.gameObject;
    }

    /// <summary>
    /// Sends the view's Data with "view_store_init" on every activation.
    /// </summary>
    public override void Active()
    {
        base.Active();
        SendNotification("view_store_init", Data);
    }

    public override void Refresh()
    {
        base.Refresh();

    }

    /// <summary>
    /// After hiding, it also retrieves MidautumnProxy and calls its SendInfo.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        var proxy = AppFacade.Instance.RetrieveProxy(MidautumnProxy.NAME) as MidautumnProxy;
        proxy.SendInfo();
    }


    #endregion
}

/// <summary>
/// Handles "command_store": the notification body must be the StoreView. A new StoreMediator is
/// registered each time the command runs.
/// </summary>
public class StoreViewCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->StoreViewCommand.Execute()");

        var view = noti.Body as StoreView;
        AppFacade.Instance.RegisterMediator(new StoreMediator(view));
    }
}

/// <summary>
/// Handles "command_close_store" by removing the mediator registered under the name
/// "StoreMediator".
/// </summary>
public class StoreViewCloseCommand : SimpleCommand
{
    public override void Execute(INotification noti)
    {
        Debug.Log("Command----->StoreViewCloseCommand.Execute()");
        AppFacade.Instance.RemoveMediator("StoreMediator");
    }
}

//活动
public class StoreActivityViewCommand : SimpleCommand
{
    /// <summary>
    /// Registers a StoreActivityediator for the StoreActivityView carried in the notification body.
    /// </summary>
    public override void Execute(INotification noti)
    {
        
        var view = noti.Body as StoreActivityView;
        AppFacade.Instance.RegisterMediator(new StoreActivityediator(view));
    }
}
