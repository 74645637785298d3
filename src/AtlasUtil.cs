using UnityEngine;

/// <summary>
/// Sprites by name from the game's atlases, each a folder under Resources/Atlas.
/// </summary>
public class AtlasUtil
{
    /// <summary>
    /// Each path names one atlas for AtlasMgr; moving a folder under Resources means changing its
    /// constant here.
    /// </summary>
    private const string CommonAtlas = "Atlas/UI/Comm/ui_common";
    private const string ItemAtlas = "Atlas/UI/Comm/ui_bag_item";
    private const string ItemMiniAtlas = "Atlas/UI/Comm/ui_bag_item_mini";
    private const string ItemOpenAtlas = "Atlas/UI/Comm/ui_bag_item_open";
    private const string AvatarAtlas = "Atlas/UI/Avatar/ui_avatar";
    private const string TableMiniAtlas = "Atlas/UI/Table/ui_table_mini";
    private const string PokerAtlas = "Atlas/UI/Table/ui_poker";
    private const string TaskAtlas = "Atlas/UI/Task/ui_task";
    private const string TitleAtlas = "Atlas/UI/Title/ui_title";
    private const string ActivityMiniAtlas = "Atlas/UI/Activity/ui_activity_mini";
    private const string GuildBuildAtlas = "Atlas/UI/Guild/ui_guild_build";
    private const string StickerAtlas = "Atlas/UI/Sticker/ui_sticker";
    private const string StoreAtlas = "Atlas/UI/Store/ui_store";
    private const string ThemeAtlas = "Atlas/UI/Theme/ui_theme";
    private const string TreasureAtlas = "Atlas/UI/Treasure/ui_treasure";

    /// <summary>
    /// All getters pass the name through unchanged, so it must match a sprite in that atlas.
    /// </summary>
    public static Sprite GetCommonImage(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(CommonAtlas, name);
    }

    public static Sprite GetItemIcon(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(ItemAtlas, name);
    }

    public static Sprite GetItemMiniIcon(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(ItemMiniAtlas, name);
    }

    public static Sprite GetItemOpenIcon(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(ItemOpenAtlas, name);
    }

    /// <summary>
    /// The avatar of a role.
    /// </summary>
    public static Sprite GetAvatar(int role)
    {
        // Sprite names follow img_avatar_ plus the role: role 3 asks for img_avatar_3.
        return GetAvatar("img_avatar_" + role);
    }

    /// <summary>
    /// The int overload and the robot avatar both end here.
    /// </summary>
    public static Sprite GetAvatar(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(AvatarAtlas, name);
    }

    /// <summary>
    /// Shares the avatar atlas; only the sprite name is fixed.
    /// </summary>
    public static Sprite GetRobotAvatar()
    {
        return GetAvatar("img_avatar_robot");
    }

    public static Sprite GetTableMiniIcon(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(TableMiniAtlas, name);
    }

    public static Sprite GetPokerCard(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(PokerAtlas, name);
    }

    public static Sprite GetTaskIcon(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(TaskAtlas, name);
    }

    public static Sprite GetTitle(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(TitleAtlas, name);
    }

    public static Sprite GetActivityMini(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(ActivityMiniAtlas, name);
    }

    /// <summary>
    /// typeId 2 asks for img_build_2 in the guild build atlas.
    /// </summary>
    public static Sprite GetGuildBuildImg(int typeId)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(GuildBuildAtlas, "img_build_" + typeId);
    }

    public static Sprite GetStickerIcon(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(StickerAtlas, name);
    }

    public static Sprite GetStoreBam(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(StoreAtlas, name);
    }

    public static Sprite GetThemeIcon(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(ThemeAtlas, name);
    }

    public static Sprite GetTreasureIcon(string name)
    {
        return MgrHelper.Atlas.LoadAtlasSprite(TreasureAtlas, name);
    }
}
