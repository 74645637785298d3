/*
 * Static helpers turn VIP benefit ids and the server product config into display data for the VIP
 * view. Names and descriptions come from VipCfg, and icons come from one of two atlases depending
 * on the benefit. Price and discount strings come from the first product whose type is "vip", and
 * the string "error" is returned when that product or a needed field is missing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能：Vip系统Util.
/// </summary>
public class VipUtil
{
    /// <summary>
    /// 获取Vip福利名称.
    /// </summary>
    public static LanguageVo GetName(enVipBenefit benefit)
    {
        return VipCfg.GetName(benefit);
    }

    /// <summary>
    /// 获取Vip福利Icon.
    /// </summary>
    public static Sprite GetIcon(enVipBenefit benefit)
    {
        // Icon names live in VipCfg. enRechargeNew, enGemEveryDay and enCoin resolve against the
        // item atlas, and every other benefit resolves against the task atlas.
        var strIconName = VipCfg.GetIcon(benefit);
        if(benefit == enVipBenefit.enRechargeNew
            || benefit == enVipBenefit.enGemEveryDay
            || benefit == enVipBenefit.enCoin)
            return AtlasUtil.GetItemIcon(strIconName);
        return AtlasUtil.GetTaskIcon(strIconName);
    }

    /// <summary>
    /// 获取VIP产品.
    /// </summary>
    public static ProductCfgVo GetVipProduce()
    {
        // Scans the server product list in dictionary order and returns the first "vip" entry, or
        // null when there is none. Both the price and discount getters depend on this lookup.
        var servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        foreach (KeyValuePair<string,ProductCfgVo> item in servCfgProxy.Cfg.Product.list) {
            var itemProduct = item.Value;
            if (itemProduct.type== "vip") {
                return itemProduct;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取价格.
    /// </summary>
    public static string GetPrice()
    {
        var productCfg = GetVipProduce();
        if (productCfg == null) {
            // The "error" string acts as a signal: VipView.SetVipState disables and greys the buy
            // button when it receives it.
            return "error";
        }
        if (productCfg.price == null) {
            return "error";
        }
        return productCfg.price;
    }

    /// <summary>
    /// 获取折扣.
    /// </summary>
    public static string GetDiscount()
    {
        var productCfg = GetVipProduce();
        if (productCfg == null) {
            return "error";
        }
        // A product without a price, or without a data block to read the discount from, has none.
        if (productCfg.price == null || productCfg.data == null) {
            return "error";
        }
        return productCfg.data.discount.ToString();
    }

    /// <summary>
    /// 获取福利描述.
    /// </summary>
    public static LanguageVo GetBenefitDesc(ref VipBenfitCfg cfg)
    {
        // The config id is cast straight to the enum, so an id with no matching case falls to
        // default, which logs it and yields an empty LanguageVo.
        var bt = (enVipBenefit)cfg.id;
        switch (bt)
        {
            default:
                Debug.LogFormat("Vip Error, Invalid vip benefit = {0}", bt);
                return new LanguageVo();
            case enVipBenefit.enCoin:
            case enVipBenefit.enGemEveryDay:
            case enVipBenefit.enBankruptcyAdd:
            case enVipBenefit.enFriendAddNum:
            case enVipBenefit.enPrerogativeStore:
            case enVipBenefit.enSignRewardDouble:
            case enVipBenefit.enVipTask:
            case enVipBenefit.enRechargeNew:
            case enVipBenefit.enCoinEveryDay:
            case enVipBenefit.enDoubleExp:
            case enVipBenefit.enTalentSkills:
                return MultLanguageUtil.Format(VipCfg.GetDesc(bt), cfg.param1);
            case enVipBenefit.enRechargeGemAdd:
                // enRechargeGemAdd is the only benefit whose template takes two parameters;
                // enTitle takes none and returns the description as is.
                return MultLanguageUtil.Format(VipCfg.GetDesc(bt), cfg.param1, cfg.param2);
            case enVipBenefit.enTitle:
                return VipCfg.GetDesc(bt);
        }
    }
}
