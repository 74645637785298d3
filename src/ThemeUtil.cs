/*
 * Static helpers that resolve theme display data by id through ThemeCfg: icons through the theme
 * atlas, table images from Resources, lock messages and names.
 */
using UnityEngine;

public class ThemeUtil
{
    public static Sprite GetIcon(int id)
    {
        string strIcon = ThemeCfg.GetIcon(id);
        return AtlasUtil.GetThemeIcon(strIcon);
    }

    public static Sprite GetTableImg(int id)
    {
        string name = ThemeCfg.GetThemeTableImg(id);
        // The table sprite is loaded from Resources at Poker/Table/ followed by the configured
        // name.
        return Resources.Load<Sprite>(string.Format("Poker/Table/{0}", name));
    }

    public static string GetLockMsg(int id)
    {
        return ThemeCfg.GetThemeLockMsg(id);
    }

    public static string GetName(int id)
    {
        return ThemeCfg.GetName(id);
    }

    public static bool IsVipTheme(int id)
    {
        // Only id 2 counts as a VIP theme.
        return id == 2;
    }
}
