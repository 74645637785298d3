/*
 * Data shapes for store and paid-purchase traffic: buy requests and results, per-entry discount
 * and bought state, and the purchasable product catalog with its limited-time, VIP and buy-record
 * data. It also covers the start and completion steps of an SDK purchase. The classes hold only
 * auto-properties and no logic. The store request and result types are marked Serializable, while
 * the purchase types are not.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 商城记录
/// </summary>

[Serializable]
public class StoreBuyReq
{
    /// <summary>
    /// Id of the store entry to buy; quantity is how many to buy.
    /// </summary>
    public int id
    {
        get;
        set;
    }

    public int quantity
    {
        get;
        set;
    }
}

[Serializable]
public class StoreBuyRes
{
    public StoreBuyResult result
    {
        get;
        set;
    }
}

[Serializable]
public class StoreInfoRes
{
	public StoreInfoResult result {
		get;
		set;
	}
}

/// <summary>
/// Per-entry state read by StoreItemView: bought grays out time_refresh entries and stops the buy
/// button from opening the batch view.
/// </summary>
[Serializable]
public class StoreDiscountPriceVo
{
	public StoreDiscountPriceVo()
	{
	}

	public int id
	{
		get;
		set;
	}

	public int discount
	{
		get;
		set;
	}

	public int currency_type
	{
		get;
		set;
	}

	public int currency_quantity
	{
		get;
		set;
	}

    /// <summary>
    /// Compared with TJTimeMgr.GetServerTime, which StoreMediator treats as seconds since 1970; the
    /// difference is the countdown in seconds.
    /// </summary>
    public int refreshDateline
    {
        get;
        set;
    }

    public bool bought
    {
        get;
        set;
    }
}

[Serializable]
public class StoreInfoResult
{
	public StoreInfoResult()
	{
	}

	/// <summary>
	/// Each entry's discount state, keyed by an int.
	/// </summary>
	public Dictionary<int, StoreDiscountPriceVo> commonStore
	{
		get;
		set;
	}

	public Dictionary<int, int> raceStoreBuy
	{
		get;
		set;
	}
}

[Serializable]
public class StoreBuyResult
{
    public StoreBuyResult()
    {
     
    }

    /// <summary>
    /// Rewards granted by a buy; StoreMediator turns them into the success tip and passes them to
    /// the role and treasure guides.
    /// </summary>
    public List<RewardVo> product
    {
        get;
        set;
    }

}

public class StoreActivityInfo 
{
    public StoreActivityInfo() {
        
    }

    public enStoreActivityType type
    {
        get;
        set;
    }

    public LanguageVo title
    {
        get;
        set;
    }

    public LanguageVo day
    {
        get;
        set;
    }

    public LanguageVo desc
    {
        get;
        set;
    }  

    public string bg
    {
        get;
        set;
    }
}

public class PurchaseGetRes {

    public PurchaseGetResult result {
        get;
        set;
    }
}

public class PurchaseGetResult {

    public PurchaseGetAllProducts products {
        get;
        set;
    }
}

public class PurchaseGetAllProducts {
    public Dictionary<string, PurchaseGetProducts> list {
        get;
        set;
    }
    public PurchaseLimitTimePackage limitedTimePackage {
        get;
        set;
    }
    public PurchaseVip vip {
        get;
        set;
    }
    public Dictionary<string, int> buyRecord {
        get;
        set;
    }
    /// <summary>
    /// Drives the coin list refresh countdown in StoreMediator.
    /// </summary>
    public int refreshDateline {
        get;
        set;
    }
}

public class PurchaseLimitTimePackage {
    public bool canBuy {
        get;
        set;
    }
    public int selectedProductId {
        get;
        set;
    }
    public int expireDateline {
        get;
        set;
    }
}

public class PurchaseVip {
    public bool canBuy {
        get;
        set;
    }
    public int endDateline {
        get;
        set;
    }
}

public class PurchaseGetProducts {
    public int id {
        get;
        set;
    }
    public List<RewardSaleVo> reward {
        get;
        set;
    }

    public List<string> stamp {
        get;
        set;
    }
}

public class PurchaseStartReq {
    public int id {
        get;
        set;
    }
    public string channel {
        get;
        set;
    }
    public string gateway {
        get;
    set;
    }
}

public class PurchaseStartRes {
    public PurchaseStarResult result {
        get;
        set;
    }
}

/// <summary>
/// pid returned when a purchase starts. PurchaseCompleteReq sends pid back as an int, while
/// SdkPurchaseComplete carries it as a string.
/// </summary>
public class PurchaseStarResult {

    public int pid {
        get;
    set;
    }
}

public class SdkPurchaseComplete {

    public bool result {
        get;
        set;
    }

    public string orderId {
        get;
        set;
    }
    public string productId {
        get;
        set;
    }
    public string pid {
        get;
        set;
    }
}

public class PurchaseCompleteReq {
    public int pid {
        get;
        set;
    }
}

public class PurchaseCompleteRes {

     public PurchaseCompleteResult result {
        get;
        set;
    }
}

/// <summary>
/// Record returned for a completed purchase; startDateline and dateline are ints like the other
/// datelines.
/// </summary>
public class PurchaseCompleteResult {
    public int channelPid {
        get;
        set;
    }
    public int uid {
        get;
        set;
    }
    public string channel {
        get;
        set;
    }
    public int id {
        get;
        set;
    }
    public string productId {
        get;
        set;
    }
    public string status {
        get;
        set;
    }
    public int startDateline {
        get;
        set;
    }
    public int dateline {
        get;
        set;
    }
}
