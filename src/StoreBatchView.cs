/*
 * A quantity picker for buying one store entry, opened with Data set either to a StoreCfgAction
 * (coin or gem store) or to a RaceStoreCfgVo (race-point store). Active runs ShowInfo, which reads
 * the entry, sets the icon, name and currency, and fixes the unit cost and maximum count. The
 * minus and plus buttons and the slider then move m_itemBuyNum between 1 and that maximum, while
 * SetItemUseNum keeps the amount and total-cost texts in step. Buy multiplies unit cost by count
 * and routes to the matching ShowMessageBox, which checks the balance through ChenckEnoughGen
 * before sending the purchase through StoreProxy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class StoreBatchView : UIView
{
    private Image m_imgBg;                  // 品质底图
    private Image m_imgIcon;                // 道具图标
    private Text m_txtName;                 // 道具名
    private Image m_imgCurrency;            // 消耗货币图标
    private Text m_txtCost;                 // 消耗

    private bool m_isCoin;                  // 是否金币商品
    private int m_coin;                     // 商品金币量
    private TMPro.TextMeshProUGUI m_txtBuyNum;              // 购买数量
    private Slider m_sliderBuyNum;          // 购买数量滚动条
    private int m_itemMaxNum = 99;
    private int m_itemBuyNum;               // 购买数量公式变量本变量编号为：m_itemBuyNum = 购买数量 / m_coin

    private int m_itemCost;                 // 商品消耗
    /// <summary>
    /// Set before the slider value is changed from code, so that the next value-changed callback
    /// does not recompute the count from the float ratio, which truncation can round down.
    /// </summary>
    private bool m_ignoreChange;            // 滑动条位置变化忽略标识

    public StoreBatchView() : base(global::UIType.Normal, global::UIMode.HideOther, global::UICollider.Normal)
    {
        UIName = "UI_StoreBatch";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    private void ShowInfo()
    {
        StoreCfgAction cfgAction = Data as StoreCfgAction;  
        RaceStoreCfgVo raceAction = Data as RaceStoreCfgVo;
        int cost = 0;
        RewardCfgVo reward = null;

        m_isCoin = false;

        if(cfgAction != null)
        {
            int currency = cfgAction.storeCfg.currency_type;
            reward = cfgAction.storeCfg.store_product[0];
            // Entries with more than one product are shown as a single gift bag, using the icon_id
            // from the server store config.
            if(cfgAction.storeCfg.store_product.Count > 1)
            {
                var proxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                var storeCfg = proxy.Cfg.Store.GetStore(cfgAction.storeCfg.id);
                reward = new RewardCfgVo();
                reward.type = "giftbag";
                reward.type_id = storeCfg.icon_id;
                reward.quantity = 1;
            }
            // Currency rewards switch the amount text to the total currency received; m_coin is
            // the amount per purchase.
            if(reward.type == "currency")
            {
                m_isCoin = true;
                m_coin = reward.quantity;
            }
            cost = StoreUtil.GetGem(cfgAction.storeCfg);

            // currency_type 1 is shown as coins; any other value is shown as gems.
            m_imgCurrency.sprite = currency == 1 ? AtlasUtil.GetCommonImage("img_coin") : AtlasUtil.GetItemIcon("icon_gem_1");
            if (cfgAction.storeCfg.type == "normal")
            {
                m_itemMaxNum = 99;
                // Caps the count so that count times currency_quantity fits in an int: with
                // currency_quantity 30,000,000, 99 units would be 2,970,000,000, so the maximum
                // becomes 2,147,483,647 / 30,000,000 = 71.
                bool overFlow = (long)m_itemMaxNum * (long)cfgAction.storeCfg.currency_quantity > System.Int32.MaxValue;
                if (overFlow)
                {
                    m_itemMaxNum = System.Int32.MaxValue / cfgAction.storeCfg.currency_quantity;
                }
            }
            else
            {
                // Non-normal entries allow a count of only one, and time_refresh entries show the
                // plain count even for currency rewards.
                m_itemMaxNum = 1;

                if(cfgAction.storeCfg.type == "time_refresh")
                {
                    m_isCoin = false;
                }
            } 

        }
        else if(raceAction != null)
        {
            StoreProxy proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            int buyNum = proxy.GetRaceBuyNum(raceAction.id);

            reward = raceAction.store_product[0];
            cost = raceAction.racePoint;

            // A race entry allows its remaining count, e.g. quantity 10 with 4 bought gives 6;
            // quantity -1 is treated as unlimited and capped at 99.
            m_itemMaxNum = raceAction.quantity - buyNum;
            if(raceAction.quantity == -1)
            {
                m_itemMaxNum = 99;
            }

            m_imgCurrency.sprite = AtlasUtil.GetCommonImage("img_store_1");
        }

        ItemGeneralVo item = ItemUtil.GetItemGeneralVo(reward);
        m_imgIcon.sprite = item.GetIconSprite();
        UIHelper.SetText(m_txtName, item.Name);

        m_itemCost = cost;

        // With a positive maximum the picker starts at one unit with the slider at 1/max; with
        // nothing left it is locked at zero.
        m_ignoreChange = true;
        if (m_itemMaxNum > 0)
        {
            m_sliderBuyNum.interactable = true;
            SetItemUseNum(1);
            m_sliderBuyNum.value = 1.0f / m_itemMaxNum;
        }
        else
        {
            m_sliderBuyNum.interactable = false;
            SetItemUseNum(0);
            m_sliderBuyNum.value = 0.0f;
        }

        
        
    }

    private void ShowMessageBox(StoreCfgAction vo, int gem)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;

        // && binds tighter than ||, so this reads as coin type with enough coins, or gem type with
        // enough gems; for a gem shortage ChenckEnoughGen shows its own prompt.
        if (vo.storeCfg.currency_type == 1 && ChenckEnoughGen(userProxy.UserInfo.coin >= gem, 1)
            || vo.storeCfg.currency_type == 2 && ChenckEnoughGen(userProxy.UserInfo.gem >= gem, 2))
        {
            BuyStruct buyStrct = new BuyStruct(vo.storeCfg.id, m_itemBuyNum);

            StoreProxy proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            proxy.SendBuy(buyStrct.storeId, buyStrct.num, null);

            // The optional StoreCfgAction callback runs right after the request is sent, not after
            // a server reply.
            ExecBuyCallBack();

            Hide();
        }
        else if(vo.storeCfg.currency_type == 1)
        {
            // For a coin shortage ChenckEnoughGen returns false without any UI, so this branch
            // closes the picker and opens CoinLessView, handing it the cost and an action that
            // sends the same purchase.
            System.Action action = () =>
            {
                BuyStruct buyStrct = new BuyStruct(vo.storeCfg.id, m_itemBuyNum);

                StoreProxy proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
                proxy.SendBuy(buyStrct.storeId, buyStrct.num, null);

                ExecBuyCallBack();
            };

            Hide();
            UIMgr.Instance.Show<CoinLessView>(new CoinFill(gem, action), false);
        }
            
    }

    private void ShowMessageBox(RaceStoreCfgVo vo, int racePoint)
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        if (ChenckEnoughGen(userProxy.UserInfo.racePoint >= racePoint, 3))
        {          
            var proxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            // Race points are deducted locally, and the buy count recorded, only in the send
            // callback, using m_itemBuyNum as it is when the callback runs, e.g. 3 units at 40
            // points each subtract 120.
            proxy.SendBuy(vo.id, m_itemBuyNum, () =>{
                var user = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
                user.UserInfo.racePoint -= vo.racePoint*m_itemBuyNum;

                proxy.AddRaceBuyNum(vo.id, m_itemBuyNum);
                Hide();
            });
            
        }
    }

    /// <summary>
    /// Returns true only when isEnough holds; types are 1 coin, 2 gem and 3 race points. During a
    /// game a shortage gives at most a red tip, for gems. Outside a game, gems and race points get
    /// a message box whose right button closes this view and leads to the purchase tab for gems or
    /// to CupView for race points.
    /// </summary>
    private bool ChenckEnoughGen(bool isEnough, int type)
    {
        if (!isEnough)
        {
            if (MgrHelper.Game.State == enGameState.Game)
            {
                if (type == 1)
                {
                    return false;
                }
                else if (type == 2)
                {
                    TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough_buy_fail"));
                }

                return false;
            }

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
            
            // 留在当前页面
            callback.leftBtnCb = () => {
                return;
            };

            // 去商店购买
            callback.rightBtnCb = () =>
            {
                this.Hide();

                if (type == 2)
                {
                    // Switching to the purchase tab happens only in the hall; elsewhere a tip is
                    // shown.
                    if (MgrHelper.Game.State == enGameState.Hall)
                    {
                        AppFacade.Instance.SendNotification("view_store_switch_tab", enStoreTab.Purchase);
                        AppFacade.Instance.SendNotification("view_store_update_prochase_list", true);
                    }
                    else
                    {
                        TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_tips_gem_not_enough"));
                    }
                }
                else
                {
                    UIMgr.Instance.Show<CupView>();
                }
            };
            UIMgr.Instance.Show<MessageBoxView>(callback, false);
            return false;
        }
        return true;
    }

    private void OnClickMinus()
    {
        if (m_itemMaxNum == 0)
        {
            return;
        }

        // Keeps the count within 1..max and moves the slider to count/max with the ignore flag
        // set.
        m_itemBuyNum--;
        m_itemBuyNum = Mathf.Max(m_itemBuyNum, 1);
        m_ignoreChange = true;
        m_sliderBuyNum.value = (float)m_itemBuyNum / m_itemMaxNum;
        SetItemUseNum(m_itemBuyNum);
    }

    private void OnClickAdd()
    {
        if (m_itemMaxNum == 0)
        {
            return;
        }

        m_itemBuyNum++;
        m_itemBuyNum = Mathf.Min(m_itemBuyNum, m_itemMaxNum);
        m_ignoreChange = true;
        m_sliderBuyNum.value = (float)m_itemBuyNum / m_itemMaxNum;
        SetItemUseNum(m_itemBuyNum);
    }

    private void OnSlidValueChange(float value)
    {
        if (m_itemMaxNum == 0)
        {
            return;
        }

        // Truncates the slider ratio, e.g. value 0.5 with max 7 gives 3.
        int count = (int)(value * m_itemMaxNum);
        if (!m_ignoreChange)
        {
            SetItemUseNum(count);
        }

        // Zero is never kept: the count is forced to one and the slider snapped to 1/max.
        if (count == 0)
        {
           
            SetItemUseNum(1);
            m_sliderBuyNum.value = 1.0f / m_itemMaxNum;
        }

        m_ignoreChange = false;
    }

    private void OnClickBuy()
    {
        StoreCfgAction cfgAction = Data as StoreCfgAction;
        RaceStoreCfgVo raceAction = Data as RaceStoreCfgVo;

        if(cfgAction != null)
        {
            // The total is unit cost times count, e.g. 120 × 3 = 360.
            ShowMessageBox(cfgAction, m_itemCost * m_itemBuyNum);
        }
        else if(raceAction != null)
        {
            ShowMessageBox(raceAction, m_itemCost * m_itemBuyNum);
        }
    }

    private void SetItemUseNum(int num)
    {
        m_itemBuyNum = num;
        int show = m_itemBuyNum;
        // For currency rewards the amount text shows the currency received, e.g. 3 × 500 = 1500;
        // the cost text always shows count × unit cost.
        if (m_isCoin)
        {
            show = m_itemBuyNum * m_coin;
        }
        UIHelper.SetText(m_txtBuyNum, show.ToString());
        UIHelper.SetText(m_txtCost, (m_itemBuyNum * m_itemCost).ToString());
    }

    private void ExecBuyCallBack()
    {
        StoreCfgAction cfgAction = Data as StoreCfgAction; 
        if (cfgAction != null && cfgAction.action != null)
        {
            cfgAction.action();
        }
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        // Hands this view to the command registered as "command_store" before the widgets are
        // bound.
        AppFacade.Instance.SendNotification("command_store", this);
        BindWidgets();
    }

    private void BindWidgets()
    {
        m_imgBg = GoHelper.Get<Image>(transform, "img_bg_icon");
        m_imgIcon = GoHelper.Get<Image>(transform, "img_icon");
        m_txtName = GoHelper.Get<Text>(transform, "txt_res_name");
        m_imgCurrency = GoHelper.Get<Image>(transform, "img_money");
        m_txtCost = GoHelper.Get<Text>(transform, "txt_spend_num");
        TButton btnBuy = GoHelper.Get<TButton>(transform, "btn_buy");
        TButton btnMinus = GoHelper.Get<TButton>(transform, "-");
        TButton btnAdd = GoHelper.Get<TButton>(transform, "+");
        m_txtBuyNum = GoHelper.Get<TMPro.TextMeshProUGUI>(transform, "txt_amount_num");
        m_sliderBuyNum = GoHelper.Get<Slider>(transform, "sli_num");

        // Listeners are attached here once per Awake and forward to the handlers above.
        m_sliderBuyNum.onValueChanged.AddListener(
            delegate (float percent)
            {
                OnSlidValueChange(percent);
            }
        );

        btnMinus.onClick.AddListener(() =>
        {
            OnClickMinus();
        });

        btnAdd.onClick.AddListener(() =>
        {
            OnClickAdd();
        });

        btnBuy.onClick.AddListener(() =>
        {
            OnClickBuy();
        });


    }

    public override void Active()
    {
        base.Active();
        // Re-reads Data each time the view is shown, so a new entry resets the count and limits.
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

/// <summary>
/// A store id and count pair used to build the purchase request.
/// </summary>
public class BuyStruct
{
    public int storeId;
    public int num;
    public BuyStruct(int aId,int aNum)
    {
        storeId = aId;
        num = aNum;
    }
}

/// <summary>
/// Data for this view in the coin or gem store case: the store config plus an optional callback run
/// after a purchase request is sent.
/// </summary>
public class StoreCfgAction
{
    public StoreCfgVo storeCfg;
    public System.Action action;

    public StoreCfgAction(StoreCfgVo cfg, System.Action act = null)
    {
        storeCfg = cfg;
        action = act;
    }
}
