using System.Collections.Generic;

/// <summary>
/// Checks on player data shared by several views.
/// </summary>
public class DataWrapperHelper
{
    /// <summary>
    /// True when any treasure slot holds a treasure.
    /// </summary>
    public static bool HasEquipTreasure(List<UserTreasure> treasureList)
    {
        if (treasureList == null)
        {
            return false;
        }
        foreach (UserTreasure slot in treasureList)
        {
            if (slot != null && slot.treasure != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A nickname may not be longer than NicknameMaxLength or hold the characters of rich text or
    /// of a line break; a refused one shows a red tip. An empty name passes here, callers check it.
    /// </summary>
    public static bool UserNicknameTip(string name)
    {
        if (name.Length <= NicknameMaxLength && name.IndexOfAny(NicknameForbidden) < 0)
        {
            return true;
        }
        TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_user_info_name_invalid"));
        return false;
    }

    private const int NicknameMaxLength = 12;
    private static readonly char[] NicknameForbidden = { '<', '>', '\n', '\r' };
}
