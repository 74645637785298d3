using System.Collections.Generic;

/// <summary>
/// 功能：商城Util. Prices and amounts of the store's goods as the store shows them: a product's
/// gems and coins (twice the configured amount while its purchase list entry carries the
/// first_double stamp), a good's price after the server's discount, a race good's race points.
/// </summary>
public class StoreUtil
{
    /// <summary>
    /// Gems a product gives.
    /// </summary>
    public static int GetGem(ProductCfgVo vo)
    {
        return vo.gem * GetFirstDoubleTimes(vo.id);
    }

    /// <summary>
    /// Price of a good in its own currency (currency_type), after the server's discount.
    /// </summary>
    public static int GetGem(StoreCfgVo vo)
    {
        return GetDiscountPrice(vo.id).currency_quantity;
    }

    /// <summary>
    /// Race goods are priced in race points.
    /// </summary>
    public static int GetGem(RaceStoreCfgVo vo)
    {
        return vo.racePoint;
    }

    /// <summary>
    /// Coins a product gives: its currency rewards of type id 1.
    /// </summary>
    public static int GetCoin(ProductCfgVo vo)
    {
        int coin = 0;
        foreach (RewardCfgVo reward in vo.reward)
        {
            if (reward.type == ItemConst.RewardType_Currency && reward.type_id == 1)
            {
                coin += reward.quantity;
            }
        }
        return coin * GetFirstDoubleTimes(vo.id);
    }

    /// <summary>
    /// The server's price of a good; before the store info arrives, or for a good it does not
    /// list, the configured price, not bought.
    /// </summary>
    public static StoreDiscountPriceVo GetDiscountPrice(int storeId)
    {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        StoreDiscountPriceVo vo = storeProxy.GetStoreDiscountPrice(storeId);
        if (vo == null)
        {
            ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
            StoreCfgVo cfg = servCfgProxy.Cfg.Store.GetStore(storeId);
            vo = new StoreDiscountPriceVo();
            vo.id = storeId;
            vo.currency_type = cfg.currency_type;
            vo.currency_quantity = cfg.currency_quantity;
        }
        return vo;
    }

    /// <summary>
    /// The product's entry in the purchase list (rewards and stamps), null before the list arrives.
    /// </summary>
    public static PurchaseGetProducts GetPurchaseProductsInfo(int productId)
    {
        StoreProxy storeProxy = AppFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
        if (storeProxy.PurchaseGetAllProducts == null || storeProxy.PurchaseGetAllProducts.list == null)
        {
            return null;
        }
        foreach (KeyValuePair<string, PurchaseGetProducts> kv in storeProxy.PurchaseGetAllProducts.list)
        {
            if (kv.Value.id == productId)
            {
                return kv.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Id of the month card product, 0 when none is configured.
    /// </summary>
    public static int GetMonthCardProductId()
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        foreach (KeyValuePair<string, ProductCfgVo> kv in servCfgProxy.Cfg.Product.list)
        {
            if (kv.Value.type == "month_card")
            {
                return kv.Value.id;
            }
        }
        return 0;
    }

    private static int GetFirstDoubleTimes(int productId)
    {
        PurchaseGetProducts info = GetPurchaseProductsInfo(productId);
        return info != null && info.stamp != null && info.stamp.Contains("first_double") ? 2 : 1;
    }
}
