/*
 * Holds the item ids and category keys, the payload shapes for listing, using and selling bag
 * items, and two display helpers. Bag entries arrive as BagItemVo with a string quantity. They
 * convert to and from BagItemData, which keeps the count as an int. ItemGeneralVo is a display
 * record whose RewardType and Id choose the atlas its icon is read from. ItemMiniItemView draws
 * one RewardVo, shows a title object instead of the icon for title rewards, and opens a detail
 * view on click.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ids and type keys are strings compared by value against typeId, Id and type fields; the id
/// numbers are not contiguous.
/// </summary>
public class ItemConst
{
    //道具ID
    public const string RenameCard = "1";   // 改名卡
    public const string ReSign = "2";       // 重签卡
    public const string WoodKey = "3";      // 铂金钥匙
    public const string SilverKey = "4";    // 银钥匙
    public const string GoldKey = "5";      // 金钥匙
    public const string DiamondKey = "6";   // 钻石钥匙
    public const string MonthCard = "7";    // 月卡
    public const string DoubleExp_4h = "8";// 双倍卡4h
    public const string DoubleExp_24h = "9"; //双倍卡24h
    public const string DoubleExp_7d = "10"; //双倍卡7d

    public const string Box = "11";        //盲盒
    public const string WoodBox = "12";    //铂金宝箱
    public const string SliverBox = "13";  //银宝箱
    public const string GoldBox = "14";    //金宝箱
    public const string DiamonBox = "15";  //钻石宝箱

    public const string FinalBox = "39"; //终极宝箱
    public const string FinalRoleChip = "40";
    public const string FinalDiamonBox = "41";  //终极钻石盒

    public const string RecordCardTool_4h = "16";      //记牌器4小时
    public const string RecordCardTool_24h = "17"; //记牌器1天
    public const string RecordCardTool_7d = "18"; //记牌器7天

    public const string HistoryRecordTool_4h = "19";     //记录器4小时
    public const string HistoryRecordTool_24h = "20";//记录器一天
    public const string HistoryRecordTool_7d = "21";//记录器7天

    public const string HighLevelAIAutoTool = "22";  //高倍生存率展示

    //vip专属
    public const string PlayTipsTool = "23";    //托管牌形显示 PlayTipsTool

    public const string Eraser = "24";      //断线橡皮

    public const string CoinBox = "25";     //金币宝箱

    public const string DoubleExp_1h = "29";    //双倍卡1小时

    public const string RecordCardTool_1h = "30"; //记牌器1小时

    public const string HistoryRecordTool_1h = "31";//记录器一小时


    public const string Role_Female = "33";//角色卡片（女性）
    public const string Role_Male = "34";//角色卡片（男性）

    //道具类型
    public const string TypeTab_Function = "function";    //功能性道具
    public const string TypeTab_Box = "box";              //宝箱
    public const string TypeTab_Material = "material";    //合成材料

    //奖励类型
    public const string RewardType_Item = "item";//道具
    public const string RewardType_Currency = "currency";//货币
    public const string RewardType_Title = "title";//称号
    public const string RewardType_Guild = "guild";//公会
    public const string RewardType_Treasure = "treasure";
    public const string RewardType_Role = "role";//角色
    public const string RewardType_GiftBag = "giftbag";

    public static Color getColor(enQuality quality)
    {
        return ColorHelper.GetColor(quality);
    }
}

/// <summary>
/// Displays one reward; set Vo first, because SetData returns without changes while it is null.
/// </summary>
public class ItemMiniItemView : MonoBehaviour
{
    RewardVo m_rewardVo;
    public void SetData()
    {
        if (null == m_rewardVo)
            return;

        // Expects a node_item child holding reward_title, icom and num; a missing node_item or num
        // throws on the following lookup.
        var node_valid = transform.Find("node_item");
        var reward_title = node_valid.Find("reward_title");
        var icon = GoHelper.Find<Image>(node_valid, "icom");
        var num = node_valid.Find("num").GetComponent<TextMeshProUGUI>();

        // Emptied first so that calling SetData again does not stack title objects.
        GoHelper.ClearChild(reward_title);

        UIHelper.SetText(num, Vo.quantity.ToString());

        if (m_rewardVo.type == ItemConst.RewardType_Title)
        {
            icon.gameObject.SetActive(false);
            // Title rewards show a title object under reward_title instead of the icon sprite.
            GameObject title = PathUtil.GetTitleGo(TitleCfg.GetImgName(m_rewardVo.typeId));
            title.transform.parent = reward_title;
            title.transform.localPosition = Vector3.one;
            title.transform.localScale = Vector3.one;
        }
        else
        {
            icon.gameObject.SetActive(true);
            ItemGeneralVo itemGeneralVo = ItemUtil.GetItemGeneralVo(ObjectUtil.RewardVo2RewardCfgVo(Vo));
            // With no general data the icon stays visible and keeps whatever sprite it already
            // had.
            if (null != itemGeneralVo)
            {
                icon.sprite = itemGeneralVo.GetIconSprite();
            }
        }

        //处理点击item弹框
        var _button = transform.GetComponent<Button>();
        if (null == _button)
        {
            _button = transform.gameObject.AddComponent<Button>();
        }
        // Clearing the listeners keeps repeated SetData calls from opening the detail view more
        // than once per click.
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(() =>
        {
            // Reads Vo at click time, so it opens whatever reward is assigned at that moment.
            DetailViewUtil.Open(Vo, null);
        });
    }

    public RewardVo Vo
    {
        get { return m_rewardVo; }
        set { m_rewardVo = value; }
    }
}

[System.Serializable]
public class ItemBoxData
{
    public int key { get; set; }
}

/// <summary>
/// Bag entry as listed in ItemListRes, with every field held as a string.
/// </summary>
[System.Serializable]
public class BagItemVo
{
    public BagItemVo() { }
    /// <summary>
    /// Field-by-field copy of all five properties.
    /// </summary>
    public BagItemVo(BagItemVo item)
    {
        this.typeId = item.typeId;
        this.quantity = item.quantity;
        this.createDateline = item.createDateline;
        this.useDateline = item.useDateline;
        this.endDateline = item.endDateline;
    }
    /// <summary>
    /// The int count becomes quantity through ToString; rarity has no counterpart here and is
    /// dropped.
    /// </summary>
    public BagItemVo(BagItemData item)
    {
        this.typeId = item.typeId;
        this.quantity = item.num.ToString();
        this.createDateline = item.createDateline;
        this.useDateline = item.useDateline;
        this.endDateline = item.endDateline;
    }
    public string typeId { get; set; }
    public string quantity { get; set; }
    public string createDateline { get; set; }
    public string useDateline { get; set; }
    public string endDateline { get; set; }
    /// <summary>
    /// int.Parse throws for a null or non-numeric quantity; "3" gives 3.
    /// </summary>
    public int GetNum()
    {
        return int.Parse(quantity);
    }
}

/// <summary>
/// Working form of a bag entry with an int count and a rarity. Neither conversion with BagItemVo
/// fills rarity, so it keeps its default.
/// </summary>
public class BagItemData
{
    public BagItemData() { }
    public BagItemData(BagItemVo item)
    {
        this.typeId = item.typeId;
        // Construction throws when quantity is null or not a whole number.
        this.num = int.Parse(item.quantity);
        this.createDateline = item.createDateline;
        this.useDateline = item.useDateline;
        this.endDateline = item.endDateline;
    }
    public int GetCount()
    {
        return num;
    }
    public string typeId { get; set; }
    public int num { get; set; }
    public enQuality rarity { get; set; }
    public string createDateline { get; set; }
    public string useDateline { get; set; }
    public string endDateline { get; set; }
}

/// <summary>
/// Has no fields.
/// </summary>
[System.Serializable]
public class ItemListReq
{
}

[System.Serializable]
public class ItemListRes
{
    public List<BagItemVo> result { get; set; }
}

[System.Serializable]
public class ItemUseReq
{
    public string id { get; set; }
    public int quantity { get; set; }
    /// <summary>
    /// Typed as object, so this type does not fix the payload's shape.
    /// </summary>
    public object data { get; set; }
}

[System.Serializable]
public class ItemRewardRes
{
    public ItemRewardRes()
    {
        // Starts with an empty list, so a newly built response has a non-null reward.
        reward = new List<RewardVo>();
    }

    public List<RewardVo> reward { get; set; }
}

[System.Serializable]
public class ItemUseRes
{
    public ItemUseRes()
    {
        // Nests a fresh ItemRewardRes, so a new instance can reach result.reward without null
        // checks.
        result = new ItemRewardRes();
    }

    public ItemRewardRes result { get; set; }
}

public class ItemMonthCardsRes
{
    public bool result { get; set; }
}

/// <summary>
/// Each Res type from here through ItemHistoryRecordRes wraps one Vo under result, and each of
/// those Vos holds a single int.
/// </summary>
[System.Serializable]
public class ItemDoubleExpVo
{
    public ItemDoubleExpVo() { }
    public int doubleExp { get; set; }
}

[System.Serializable]
public class ItemDoubleExpRes
{
    public ItemDoubleExpVo result { get; set; }
}

[System.Serializable]
public class ItemHighLevelAIAutoVo
{
    public ItemHighLevelAIAutoVo() { }
    public int highLevelAiAuto { get; set; }
}

[System.Serializable]
public class ItemHighLevelAIAutoRes
{
    public ItemHighLevelAIAutoVo result { get; set; }
}

[System.Serializable]
public class ItemPlayTipsToolVo
{
    public ItemPlayTipsToolVo() { }
    public int highLevelAiTips { get; set; }
}

[System.Serializable]
public class ItemPlayTipsToolRes
{
    public ItemPlayTipsToolVo result { get; set; }
}

[System.Serializable]
public class ItemRecodeCardVo
{
    public ItemRecodeCardVo() { }
    public int countCard { get; set; }
}

[System.Serializable]
public class ItemRecodeCardRes
{
    public ItemRecodeCardVo result { get; set; }
}

[System.Serializable]
public class ItemHistoryRecordVo
{
    public ItemHistoryRecordVo() { }
    public int historyRecord { get; set; }
}

[System.Serializable]
public class ItemHistoryRecordRes
{
    public ItemHistoryRecordVo result { get; set; }
}

[System.Serializable]
public class ItemEraseToolVo
{
    public ItemEraseToolVo() { }
    public int disconnectCount { get; set; }
}

/// <summary>
/// Has no fields; no type in this file wraps ItemEraseToolVo.
/// </summary>
[System.Serializable]
public class ItemEraseToolRes
{
}

/// <summary>
/// Display record for any reward kind. Its icon names start empty and are set through the setters,
/// and RewardType together with Id decide which atlas the getters read.
/// </summary>
public class ItemGeneralVo
{
    string m_Icon = string.Empty;
    string m_MiniIcon = string.Empty;
    string m_OpenIcon = string.Empty;
    public enQuality Rarity { get; set; }

    public string RewardType { get; set; }

    public string Id { get; set; }

    public LanguageVo Name { get; set; }

    public LanguageVo Desc { get; set; }

    public void SetIcon(string icon)
    {
        m_Icon = icon;
    }

    public void SetMiniIcon(string icon)
    {
        m_MiniIcon = icon;
    }

    public void SetOpenIcon(string icon)
    {
        m_OpenIcon = icon;
    }

    /// <summary>
    /// Titles, treasures and roles each have their own atlas. Item rewards use the common image
    /// atlas only for the two role-card ids. Every other case, including currency, guild and gift
    /// bags, falls back to the item icon atlas. Example: RewardType item with Id 33 reads the
    /// common atlas, and Id 3 reads the item atlas.
    /// </summary>
    public Sprite GetIconSprite()
    {
        if (RewardType == ItemConst.RewardType_Title)
        {
            return AtlasUtil.GetTitle(m_Icon);
        }
        else if (this.RewardType == ItemConst.RewardType_Treasure)
        {
            return AtlasUtil.GetTreasureIcon(m_Icon);
        }
        else if (this.RewardType == ItemConst.RewardType_Role)
        {
            return AtlasUtil.GetAvatar(m_Icon);
        }
        else if (this.RewardType == ItemConst.RewardType_Item)
        {
            if (this.Id == ItemConst.Role_Female || this.Id == ItemConst.Role_Male)
            {
                return  AtlasUtil.GetCommonImage(m_Icon);
            }
        }

        return AtlasUtil.GetItemIcon(m_Icon);
    }

    /// <summary>
    /// Uses the main icon name, not the mini or open one.
    /// </summary>
    public GameObject GetTitle()
    {
        return PathUtil.GetTitleGo(m_Icon);
    }

    public Sprite GetMiniIconSprite()
    {
        // Tries the item icon atlas first, and the mini-icon atlas only when that yields null.
        var _spr = AtlasUtil.GetItemIcon(m_MiniIcon);
        if (null == _spr)
        {
            _spr = AtlasUtil.GetItemMiniIcon(m_MiniIcon);
        }
        return _spr;
    }

    public Sprite GetOpenIconSprite()
    {
        var _spr = AtlasUtil.GetItemOpenIcon(m_OpenIcon);
        return _spr;
    }
}

   [System.Serializable]
   public class ItemSellReq
   {
       /// <summary>
       /// Sell request carrying the item id and how many to sell.
       /// </summary>
       public string id { get; set; }
       public int quantity { get; set; }
   }

   [System.Serializable]
   public class ItemSellResult
   {
    /// <summary>
    /// ItemSellResult names the list reward, while ItemSellRes holds it directly under result.
    /// </summary>
    public List<RewardVo> reward { get; set; }
}

   [System.Serializable]
   public class ItemSellRes
   {
       public List<RewardVo> result { get; set; }
   }
