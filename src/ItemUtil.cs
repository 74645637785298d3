/*
 * Turns item and reward type ids into display data: quality backgrounds, icons, names,
 * descriptions, inventory counts, item categories and reward summaries. Item questions go either
 * to static config lookups (ItemCfg, TitleCfg, TreasureCfg, RoleCfg) or to proxies fetched from
 * AppFacade: ServCfgProxy for item config and ItemProxy for counts held. Rewards are first
 * normalised to RewardCfgVo, then dispatched by their type string into an ItemGeneralVo.
 * GetRewardTips then folds a list of those into one comma-separated line. The class keeps no state
 * of its own, so calls can come in any order once the facade has its proxies.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only static members; every method that needs a proxy looks it up from AppFacade again on each
/// call rather than caching it.
/// </summary>
public class ItemUtil
{
    /// <summary>
    /// 获取图片背景
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public static Sprite GetColorBg(enQuality quality)
    {
        // Quality maps to a common-atlas sprite name: Red gives pz_4, Orange pz_3 and Blue pz_2.
        // Any other quality, white included, falls through to pz_1.
        string pz = string.Empty;
        if (quality == enQuality.enQuality_Red)
        {
            pz = "pz_4";
        }
        else if (quality == enQuality.enQuality_Orange)
        {
            pz = "pz_3";
        }
        else if (quality == enQuality.enQuality_Blue)
        {
            pz = "pz_2";
        }
        else
        {
            pz = "pz_1";
        }
        return AtlasUtil.GetCommonImage(pz);
    }


    /// <summary>
    /// 获取物品数量
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static int GetNum(string typeId)
    {
        // The count comes from the player's inventory in ItemProxy, not from config, so it
        // reflects items currently held.
        ItemProxy itemProxy = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        return itemProxy.GetItemNum(typeId);
    }

    /// <summary>
    /// 获取宝箱特效物品
    /// </summary>
    public static string GetBoxEffectItem(string typeId)
    {
        return ItemCfg.GetBoxEffectItem(typeId);
    }

    /// <summary>
    /// 获取宝箱预览值
    /// </summary>
    public static string GetBoxPreviewValue(string typeId)
    {
        return ItemCfg.GetBoxPreviewValue(typeId);
    }

    /// <summary>
    /// 获取物品图标
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static string GetIcon(string typeId)
    {
        return ItemCfg.GetItemIcon(typeId);
    }

    /// <summary>
    /// 获取打开的物品图标
    /// </summary>
    public static string GetIconOpen(string typeId)
    {
        return ItemCfg.GetItemIconOpen(typeId);
    }

    /// <summary>
    /// 获取物品图标
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static Sprite GetItemSprite(string typeId)
    {
        // Two steps: config gives the icon name for the type id, then the item atlas resolves that
        // name to a Sprite.
        string Icon = GetIcon(typeId);
        return AtlasUtil.GetItemIcon(Icon);
    }

    /// <summary>
    /// 获取物品名称
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static LanguageVo GetName(string typeId)
    {
        return ItemCfg.GetItemName(typeId);
    }

    /// <summary>
    /// 获取物品描述
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static LanguageVo GetDesc(string typeId)
    {
        return ItemCfg.GetItemDesc(typeId);
    }

    /// <summary>
    /// 获取物品品质颜色
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static Color GetColor(string typeId)
    {
        // Rarity is read from the server item config and cast straight to enQuality, so the
        // config's rarity numbers must line up with the enum values.
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        ItemCfgVo item = servCfgProxy.GetItem(typeId);
        // An unknown type id does not throw here; it logs and falls back to the white quality
        // colour.
        if (item == null)
        {
            Debug.LogFormat("item error, type_id = {0}", typeId);
            return ItemConst.getColor(enQuality.enQuality_White);
        }
        return ItemConst.getColor((enQuality)item.rarity);
    }
    /// <summary>
    /// 获取开启宝箱的钥匙信息
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static int GetKeyTypeId(string typeId)
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        ItemCfgVo item = servCfgProxy.GetItem(typeId);
        // The key id comes from the box's config entry; GetKeyNum treats a result of zero or below
        // as "this box needs no key".
        return item.GetBoxKey();
    }

    /// <summary>
    /// 获取钥匙的数量
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static int GetKeyNum(string typeId)
    {
        int keyTypeId = GetKeyTypeId(typeId);
        // Returns -1 rather than 0 so callers can tell "no key needed" apart from "key needed but
        // none held".
        if (keyTypeId <= 0) return -1;
        ItemProxy itemProxy = AppFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        // The inventory is keyed by string type ids, so the numeric key id is converted before
        // lookup.
        return itemProxy.GetItemNum(keyTypeId.ToString());
    }

    /// <summary>
    /// 获取物品类型
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static enItemType GetItemType(BagItemVo item)
    {
        // Both overloads only forward the typeId of the bag entry to the string version.
        return GetItemType(item.typeId);
    }
    public static enItemType GetItemType(BagItemData item)
    {
        return GetItemType(item.typeId);
    }
    /// <summary>
    /// Category checks run in a fixed order and the first match wins. Ids 16 to 21 appear in both
    /// IsBuffFunctionItem and IsNormalItem. Because the buff check comes first, those ids always
    /// classify as BuffFunction. Through this method only 2, 22, 23 and 24 end up Normal. Example:
    /// "20" fails IsBox and IsRenameCard, then matches IsBuffFunctionItem and returns BuffFunction.
    /// </summary>
    public static enItemType GetItemType(string typeId)
    {
        if (IsBox(typeId))
        {
            return enItemType.enItemType_Box;
        }

        if (IsRenameCard(typeId))
        {
            return enItemType.enItemType_RenameCard;
        }

        if (IsBuffFunctionItem(typeId))
        {
            return enItemType.enItemType_BuffFunction;
        }

        if (IsNormalItem(typeId))
        {
            return enItemType.enItemType_Normal;
        }

        // 其他
        if (typeId == "33" || typeId == "34" || typeId == "40") // 功能:昵称保护卡,颜值保护卡,精英转移
        {
            return enItemType.enItemType_RoleChip;
        }

        // Any id not claimed by the hard-coded lists becomes Pebble if the item config knows it,
        // otherwise Other.
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        ItemServCfg itemServCfg = servCfgProxy.Cfg.Item;
        ItemCfgVo item = itemServCfg.GetItem(typeId);
        if (item != null)
        {
            return enItemType.enItemType_Pebble;
        }
        return enItemType.enItemType_Other;
    }

    /// <summary>
    /// 重命名卡
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static bool IsRenameCard(string typeId)
    {
        // Ids are compared as exact strings with no numeric parsing, so a value such as "01" does
        // not match "1".
        if (typeId == "1")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否是宝箱
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static bool IsBox(string typeId)
    {
        // 普通物品
        if (typeId == "11" || typeId == "12" || typeId == "13" || typeId == "14" || typeId == "15" ||
            typeId == "25" || typeId == "39" || typeId == "41") // 公会宝箱
        {
            // Matches 11 to 15, 25, 39 and 41 as boxes; this check runs first in GetItemType, so
            // these ids never reach the later categories.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否是buff属性道具
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static bool IsBuffFunctionItem(string typeId)
    {
        // 钻石
        // 蓝钴
        // 加速道具
        // 迁城符
        // 钥匙
        // 冰雪巨人钥匙
        if (typeId == "7" || typeId == "29" || typeId == "8" || typeId == "9" || typeId == "10"
                || typeId == "17" || typeId == "16" || typeId == "30" || typeId == "18" || typeId == "31" || typeId == "19"
                || typeId == "20" || typeId == "21")
        {
            // Matches 7 to 10, 16 to 21, 29, 30 and 31.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否是钻石
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static bool IsGem(string type, int typeId)
    {
        // 钻石
        if (type == "currency" && typeId == 2)
        {
            // Both the type string and the id must match. The id 2 is the same one GetGem builds
            // and the currency switch treats as diamonds.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否是金币
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static bool IsCoin(string type, int typeId)
    {
        // 金币
        if (type == "currency" && typeId == 1)
        {
            // Pairs with GetCoin: a "currency" reward with type_id 1 is a coin.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否是普通道具
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static bool IsNormalItem(string typeId)
    {
        // 像素城池
        // 英雄遗物名片库
        // 王座之戒礼包
        // 冰鸟
        // 炼金箱
        // 豪华方舟
        if (typeId == "2" || typeId == "16" || typeId == "17" || typeId == "18" || typeId == "19" || typeId == "20" || typeId == "21"
                || typeId == "22" || typeId == "23" || typeId == "24")
        {
            // Matches 2, 16 to 24. Of these, 16 to 21 are also claimed by IsBuffFunctionItem.
            return true;
        }
        return false;
    }

    /// <summary>
    ///  是否是可以出售的物品
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public static bool IsCanSell(string typeId)
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        ItemCfgVo item = servCfgProxy.GetItem(typeId);
        // An id missing from config is treated as not sellable and logged, rather than throwing.
        if (item == null)
        {
            Debug.LogFormat("Item Error, invalid type_id = {0}", typeId);
            return false;
        }
        if (item.can_sell)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取物品、英雄、区域、雕像、聊天气泡等信息
    /// </summary>
    /// <param name="typeId"></param>
    public static ItemGeneralVo GetItemGeneralVo(string typeId)
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        ItemCfgVo itemCfgVo = servCfgProxy.GetItem(typeId);
        // Quality defaults to white when the id has no config entry. The name, description and
        // icons are still fetched in that case.
        enQuality quality = enQuality.enQuality_White;
        if (itemCfgVo != null)
        {
            quality = (enQuality)(itemCfgVo.rarity);
        }
        ItemGeneralVo _itemGeneralVo = new ItemGeneralVo();
        // RewardType is always "item" here, even when the caller reached this through a "giftbag"
        // reward.
        _itemGeneralVo.RewardType = "item";
        _itemGeneralVo.Id = typeId;
        _itemGeneralVo.Name = GetName(typeId);
        _itemGeneralVo.Desc = GetDesc(typeId);
        string Icon = GetIcon(typeId);
        string IconOpen = GetIconOpen(typeId);
        _itemGeneralVo.SetIcon(Icon);
        // The same icon name is used for both the full-size and the mini icon.
        _itemGeneralVo.SetMiniIcon(Icon);
        _itemGeneralVo.SetOpenIcon(IconOpen);
        _itemGeneralVo.Rarity = quality;
        return _itemGeneralVo;
    }

    /// <summary>
    /// 获取物品、英雄、区域、雕像、聊天气泡等信息
    /// </summary>
    /// <param name="vo"></param>
    public static ItemGeneralVo GetItemGeneralVo(RewardVo vo)
    {
        // Copies type, id and quantity into a RewardCfgVo so that a single switch handles every
        // reward shape.
        return GetItemGeneralVo(new RewardCfgVo()
        {
            type = vo.type,
            type_id = vo.typeId,
            quantity = vo.quantity
        });
    }

    /// <summary>
    /// 得到金币
    /// </summary>
    /// <returns></returns>
    public static RewardCfgVo GetCoin()
    {
        // Quantity 1 gives a unit coin reward. It goes through the "currency" case 1 of
        // GetItemGeneralVo.
        return new RewardCfgVo()
        {
            type = "currency",
            type_id = 1,
            quantity = 1
        };
    }

    /// <summary>
    /// 得到钻石
    /// </summary>
    /// <returns></returns>
    public static RewardCfgVo GetGem()
    {
        // Same shape as GetCoin but with type_id 2, which the currency switch resolves to
        // diamonds.
        return new RewardCfgVo()
        {
            type = "currency",
            type_id = 2,
            quantity = 1
        };
    }

    /// <summary>
    /// 通过RewardCfgVo获取奖励
    /// </summary>
    /// <param name="vo"></param>
    /// <returns></returns>
    public static ItemGeneralVo GetItemGeneralVo(RewardCfgVo vo)
    {
        // The reward type string picks how the view object is built. Most branches return
        // directly. Only types left unhandled fall out of the switch to the log and null at the
        // end.
        switch (vo.type)
        {
            // 公会奖励
            case "guild":
                ItemGeneralVo guildItem = new ItemGeneralVo();
                guildItem.RewardType = vo.type;
                guildItem.Id = vo.type_id.ToString();
                // Only guild id 1 is built. Other guild ids return null straight away, skipping
                // the log at the end of the method.
                if (vo.type_id == 1)
                {
                    // The description is the localised name with the quantity appended, so 50
                    // guild coins shows the name followed by 50.
                    guildItem.Name = I18nCfg.GetI18n("txt_guild_coin2");
                    guildItem.Desc = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_guild_coin2"), vo.quantity.ToString());
                    guildItem.SetIcon("icon_coin_1");
                    guildItem.SetMiniIcon("tb_jb");
                    guildItem.Rarity = enQuality.enQuality_Orange;
                    return guildItem;
                }
                return null;
            // 物品奖励
            case "item":
            // Gift bags share the item path, so their name, icon and rarity come from item config
            // keyed by the id as a string.
            case "giftbag":
                return GetItemGeneralVo(vo.type_id.ToString());

            // 货币奖励
            case "currency":
                ItemGeneralVo currencyItem = new ItemGeneralVo();
                currencyItem.RewardType = vo.type;
                currencyItem.Id = vo.type_id.ToString();
                // Ids 1 to 5 are built here, all with Orange rarity.
                switch (vo.type_id)
                {
                    // 金币
                    case 1:
                        currencyItem.Name = I18nCfg.GetI18n("txt_coin");
                        currencyItem.Desc = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_coin"), vo.quantity.ToString());
                        currencyItem.SetIcon("icon_coin_1");
                        currencyItem.SetMiniIcon("img_coin");
                        currencyItem.Rarity = enQuality.enQuality_Orange;
                        break;
                    // 钻石
                    case 2:
                        currencyItem.Name = I18nCfg.GetI18n("txt_gem");
                        currencyItem.Desc = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_activity_rank_3"), vo.quantity.ToString());
                        currencyItem.SetIcon("icon_gem_1");
                        currencyItem.SetMiniIcon("tb_zs");
                        currencyItem.Rarity = enQuality.enQuality_Orange;
                        break;
                    // 经验
                    case 3:
                        currencyItem.Name = I18nCfg.GetI18n("txt_exp_value");
                        currencyItem.Desc = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_exp_value"), vo.quantity.ToString());
                        currencyItem.SetIcon("exp");
                        currencyItem.SetMiniIcon("exp");
                        currencyItem.Rarity = enQuality.enQuality_Orange;
                        break;
                    // 技能点
                    case 4:
                        currencyItem.Name = I18nCfg.GetI18n("txt_skill_point");
                        currencyItem.Desc = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_skill_point"), vo.quantity.ToString());
                        // Cases 4 and 5 set empty icon names, so these rewards carry text but no
                        // icon.
                        currencyItem.SetIcon(string.Empty);
                        currencyItem.SetMiniIcon(string.Empty);
                        currencyItem.Rarity = enQuality.enQuality_Orange;
                        break;
                    // 天赋点
                    case 5:
                        currencyItem.Name = I18nCfg.GetI18n("txt_coupons");
                        currencyItem.Desc = MultLanguageUtil.AppendStr(I18nCfg.GetI18n("txt_coupons"), vo.quantity.ToString());
                        currencyItem.SetIcon(string.Empty);
                        currencyItem.SetMiniIcon(string.Empty);
                        currencyItem.Rarity = enQuality.enQuality_Orange;
                        break;
                    // An unknown currency id makes the method return null without logging. Callers
                    // such as GetRewardTips do their own logging on null.
                    default:
                        // 实物奖励
                        currencyItem = null;

                        break;
                }
                return currencyItem;

            // 称号奖励
            case "title":

                ItemGeneralVo titleItem = new ItemGeneralVo();
                titleItem.RewardType = vo.type;
                titleItem.Id = vo.type_id.ToString();
                int titleId = vo.type_id;
                // The title name is a localised format combined with the title's own name. The
                // icon and mini icon share the title image name.
                titleItem.Name = MultLanguageUtil.Append(I18nCfg.GetI18n("txt_title_name_format"), TitleCfg.GetName(titleId));
                string imgName = TitleCfg.GetImgName(titleId);
                titleItem.SetIcon(imgName);
                titleItem.SetMiniIcon(imgName);
                titleItem.Desc = TitleCfg.GetDesc(titleId);
                titleItem.Rarity = enQuality.enQuality_Orange;
                return titleItem;

            // 宝物奖励
            case "treasure":

                ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                // Two lookups are involved. The reward id picks a treasure item, and that item's
                // own type_id (and rarity, for the sprite) picks the treasure whose name and
                // description are shown.
                TreasureItemCfgVo treasui = servCfgProxy.Cfg.treasure.GetTreasureItem(vo.type_id);
                ItemGeneralVo treasureItem = new ItemGeneralVo();
                treasureItem.RewardType = vo.type;
                treasureItem.Id = vo.type_id.ToString();
                treasureItem.Name = TreasureCfg.GetName(TreasureCfg.GetTreasureByType(treasui.type_id));
                treasureItem.Desc = TreasureCfg.GetDesc(TreasureCfg.GetTreasureByType(treasui.type_id));
                treasureItem.SetIcon(TreasureCfg.GetTreasureSpriteName(treasui.type_id, treasui.rarity));
                // Unlike the title branch, this one does not set a mini icon.
                treasureItem.Rarity = enQuality.enQuality_Orange;
                return treasureItem;

            // 英雄奖励
            case "role":
                ServCfgProxy servCfgProxy2 = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
                ItemGeneralVo roleItem = new ItemGeneralVo();
                // The role is found through the item config, and the Id shown is the role's
                // role_id rather than the reward's type_id.
                RoleCfgVo roleCfg = servCfgProxy2.Cfg.Item.GetRole(vo.type_id);
                roleItem.RewardType = vo.type;
                roleItem.Id = roleCfg.role_id.ToString();
                roleItem.Name = RoleCfg.GetName(roleCfg.role_id);
                roleItem.Desc = RoleCfg.GetDesc(roleCfg.role_id);
                roleItem.SetIcon(RoleCfg.GetRole(roleCfg.role_id).avatar);
                roleItem.Rarity = enQuality.enQuality_Orange;
                return roleItem;
            // 聊天气泡
            case "chatbubble":
                // Chat bubbles, avatars and unknown types leave the switch and reach the log and
                // null below.
                break;
            // 头像
            case "avatar":
                break;
            default:
                break;
        }
        Debug.LogFormat("Reward Error, invalid reward_type = {0}", vo.type);
        return null;
    }

    /// <summary>
    /// 获取奖励文字提示
    /// </summary>
    /// <param name="rewardList"></param>
    /// <returns></returns>
    public static string GetRewardTips(List<RewardVo> rewardList)
    {
        // Converts the list and delegates, so both overloads produce the same text.
        List<RewardCfgVo> cfgVoList = ObjectUtil.RewardVo2RewardCfgVo(rewardList);
        return GetRewardTips(cfgVoList);
    }

    /// <summary>
    /// 获取奖励文字提示
    /// </summary>
    /// <param name="rewardList"></param>
    /// <returns></returns>
    public static string GetRewardTips(List<RewardCfgVo> rewardList)
    {
        string temp = string.Empty;
        // An empty list gives an empty string.
        for (int i = 0; i < rewardList.Count; i++)
        {
            RewardCfgVo rewardVo = rewardList[i];
            ItemGeneralVo itemGeneralVo = GetItemGeneralVo(rewardVo);
            // A reward that cannot be resolved is logged and skipped; the remaining entries still
            // appear.
            if (itemGeneralVo == null)
            {
                Debug.LogFormat("Reward Item Error, Invalid type = {0}, id = {1}", rewardVo.type, rewardVo.type_id);
                continue;
            }
            // The comma is added only once text already exists, so skipped leading entries leave
            // no stray separator. Example: 100 coins then one item give the coin name with ×100, a
            // comma, then the item name.
            if (temp.Length > 0) temp += ",";
            temp += MultLanguageUtil.Get(GetNameDesc(itemGeneralVo.Name, rewardVo.quantity));
        }
        return temp;
    }


    /// <summary>
    /// 获取名字+描述
    /// </summary>
    public static LanguageVo GetNameDesc(LanguageVo name, int quantity)
    {
        // Only quantities above 1 get a suffix: 100 gives the name followed by "×100". A quantity
        // of 1, 0 or below returns the name unchanged.
        if (quantity > 1)
        {
            return MultLanguageUtil.AppendStr(name, "\u00D7" + quantity);
        }
        return name;
    }
}
