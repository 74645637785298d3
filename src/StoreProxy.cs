using System;
using System.Collections.Generic;
using Hall;

/// <summary>
/// The store: the goods of the server configuration sorted into the store's tabs, the server's
/// store state (prices after discount, goods bought, race goods bought), the purchase list (buy
/// records, stamps, the limited-time package), and the store's requests. Goods are bought with
/// gems, coins or race points on the server; products are paid with real money through the SDK's
/// billing, and only its answer completes a purchase.
/// </summary>
public class StoreProxy : Proxy
{
    public new const string NAME = "StoreProxy";

    /// <summary>
    /// Coin packs and gem packs, each with its activity states.
    /// </summary>
    public Dictionary<ProductCfgVo, List<enStoreActivityType>> Coin { get; private set; }
    public Dictionary<ProductCfgVo, List<enStoreActivityType>> Product { get; private set; }

    /// <summary>
    /// Goods bought with coins or gems.
    /// </summary>
    public List<StoreCfgVo> Common { get; private set; }

    /// <summary>
    /// Goods bought with race points.
    /// </summary>
    public Dictionary<RaceStoreCfgVo, List<enStoreActivityType>> Race { get; private set; }

    /// <summary>
    /// The last purchase list, null until it arrives.
    /// </summary>
    public PurchaseGetAllProducts PurchaseGetAllProducts { get; private set; }

    private StoreInfoResult m_storeInfo;

    public StoreProxy() : base(NAME)
    {
        Coin = new Dictionary<ProductCfgVo, List<enStoreActivityType>>();
        Product = new Dictionary<ProductCfgVo, List<enStoreActivityType>>();
        Common = new List<StoreCfgVo>();
        Race = new Dictionary<RaceStoreCfgVo, List<enStoreActivityType>>();
    }

    /// <summary>
    /// Sorts the goods of the server configuration into the tabs again.
    /// </summary>
    public void InitData()
    {
        Coin.Clear();
        Product.Clear();
        Common.Clear();
        Race.Clear();

        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        foreach (KeyValuePair<string, ProductCfgVo> kv in servCfgProxy.Cfg.Product.list)
        {
            if (kv.Value.type == "coin")
            {
                Coin.Add(kv.Value, new List<enStoreActivityType>());
            }
            else if (kv.Value.type == "gem")
            {
                Product.Add(kv.Value, new List<enStoreActivityType>());
            }
        }
        foreach (KeyValuePair<string, StoreCfgVo> kv in servCfgProxy.Cfg.Store.list)
        {
            Common.Add(kv.Value);
        }
        foreach (KeyValuePair<string, RaceStoreCfgVo> kv in servCfgProxy.Cfg.Store.race)
        {
            Race.Add(kv.Value, new List<enStoreActivityType>());
        }
    }

    public StoreDiscountPriceVo GetStoreDiscountPrice(int storeId)
    {
        StoreDiscountPriceVo vo = null;
        if (m_storeInfo != null && m_storeInfo.commonStore != null)
        {
            m_storeInfo.commonStore.TryGetValue(storeId, out vo);
        }
        return vo;
    }

    public int GetRaceBuyNum(int storeId)
    {
        int num = 0;
        if (m_storeInfo != null && m_storeInfo.raceStoreBuy != null)
        {
            m_storeInfo.raceStoreBuy.TryGetValue(storeId, out num);
        }
        return num;
    }

    public void AddRaceBuyNum(int storeId, int num)
    {
        if (m_storeInfo == null)
        {
            m_storeInfo = new StoreInfoResult();
        }
        if (m_storeInfo.raceStoreBuy == null)
        {
            m_storeInfo.raceStoreBuy = new Dictionary<int, int>();
        }
        m_storeInfo.raceStoreBuy[storeId] = GetRaceBuyNum(storeId) + num;
    }

    /// <summary>
    /// Times the product was bought in the current period of the purchase list.
    /// </summary>
    public int GetCoinBuyTimes(int productId)
    {
        int times = 0;
        if (PurchaseGetAllProducts != null && PurchaseGetAllProducts.buyRecord != null)
        {
            PurchaseGetAllProducts.buyRecord.TryGetValue(productId.ToString(), out times);
        }
        return times;
    }

    /// <summary>
    /// The limited-time package on offer is the moon girl's when its product is of that type.
    /// </summary>
    public bool HasMoonGirl()
    {
        if (PurchaseGetAllProducts == null || PurchaseGetAllProducts.limitedTimePackage == null)
        {
            return false;
        }
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        foreach (KeyValuePair<string, ProductCfgVo> kv in servCfgProxy.Cfg.Product.list)
        {
            if (kv.Value.id == PurchaseGetAllProducts.limitedTimePackage.selectedProductId)
            {
                return kv.Value.type == "moon_girl";
            }
        }
        return false;
    }

    /// <summary>
    /// The good that sells the high-level auto-play item, null when the store has none.
    /// </summary>
    public StoreCfgVo GetHighLevelAIAutoTool()
    {
        foreach (StoreCfgVo vo in Common)
        {
            RewardCfgVo reward = vo.store_product[0];
            if (reward.type == ItemConst.RewardType_Item && reward.type_id.ToString() == ItemConst.HighLevelAIAutoTool)
            {
                return vo;
            }
        }
        return null;
    }

    #region 协议

    /// <summary>
    /// With isUpdateView the store's list of goods is drawn again once the state arrives.
    /// </summary>
    public void SendStoreInfo(bool isUpdateView)
    {
        NetHelper.Instance.Send<StoreInfoRes>("storeInfo", null, res =>
        {
            m_storeInfo = res.result;
            if (isUpdateView)
            {
                AppFacade.Instance.SendNotification(NotiConst.VIEW_STORE_UPDATE_COMMON_LIST);
            }
        });
    }

    /// <summary>
    /// Buys num of a good (or a race good) on the server. The callback runs on success, before the
    /// result goes to the store screen and the player's currencies and bag are fetched again.
    /// </summary>
    public void SendBuy(int storeId, int num, Action callback)
    {
        StoreBuyReq req = new StoreBuyReq();
        req.id = storeId;
        req.quantity = num;
        NetHelper.Instance.Send<StoreBuyRes>("storeBuy", req, res =>
        {
            if (callback != null)
            {
                callback();
            }
            AppFacade.Instance.SendNotification(NotiConst.VIEW_STORE_BUY_RES, new KeyValuePair<int, StoreBuyResult>(storeId, res.result));
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendMeImportantInfo();
        });
    }

    public void SendPurchaseGet()
    {
        NetHelper.Instance.Send<PurchaseGetRes>("purchaseGet", null, res =>
        {
            PurchaseGetAllProducts = res.result.products;
            AppFacade.Instance.SendNotification(NotiConst.VIEW_HALL_UPDATE_SALE_ICON);
            AppFacade.Instance.SendNotification(NotiConst.VIEW_STORE_UPDATE_COIN_LIST);
        });
    }

    /// <summary>
    /// Opens a purchase on the server, then hands its pid to the SDK's billing. Only the billing's
    /// answer that the product was paid completes the purchase.
    /// </summary>
    public void SendPurchaseStart(enPurchaseSType type, ProductCfgVo vo)
    {
        PurchaseStartReq req = new PurchaseStartReq();
        req.id = vo.id;
        req.channel = AppConst.PayStore;
        NetHelper.Instance.Send<PurchaseStartRes>("purchaseStart", req, res =>
        {
            ElvoBexBridgingMgr.Instance.PurchaseBilling(type, vo.id.ToString(), res.result.pid.ToString(), json =>
            {
                SdkPurchaseComplete billing = JsonUtil.DeserializeJsonToObject<SdkPurchaseComplete>(json);
                if (billing.result)
                {
                    SendPurchaseComplete(type, int.Parse(billing.pid));
                }
            });
        });
    }

    private void SendPurchaseComplete(enPurchaseSType type, int pid)
    {
        PurchaseCompleteReq req = new PurchaseCompleteReq();
        req.pid = pid;
        NetHelper.Instance.Send<PurchaseCompleteRes>("purchaseComplete", req, res =>
        {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.SendUserGet();
            if (type == enPurchaseSType.Sale)
            {
                AppFacade.Instance.SendNotification(HasMoonGirl() ? NotiConst.VIEW_MOON_GIRL_BUY_SUCCESS : NotiConst.VIEW_SALE_BUY_SUCCESS);
            }
            SendPurchaseGet();
        });
    }

    #endregion
}
