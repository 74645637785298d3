/*
 * Static guild helpers that map role strings and building type ids to localized names, and decide
 * which roles may do which guild actions. Each permission check compares the role string against
 * GuildConst values. Leader passes every check; Coleader passes approving joins, editing the
 * notice and kicking members; every other string fails all of them.
 */
using UnityEngine;

public class GuildUtil
{
    public static int MAX_FRIEND;
    /// <summary>
    /// Matches the role against the three GuildConst roles in order. Any other value, including
    /// null, falls through to an empty LanguageVo rather than throwing.
    /// </summary>
    public static LanguageVo GetPositionName(string role)
    {
        if (role == GuildConst.Leader)
        {
            return I18nCfg.GetI18n("leader");
        }
        else if (role == GuildConst.Coleader)
        {
            return I18nCfg.GetI18n("coleader");
        }
        else if (role == GuildConst.Member)
        {
            return I18nCfg.GetI18n("member");
        }

        return new LanguageVo();
    }

    public static LanguageVo GetBuildName(int typeId)
    {
        // The int is cast straight to enBuildType with no range check. Ids matching none of the
        // four branches, for example an out-of-range value, return an empty LanguageVo.
        enBuildType buildType = (enBuildType)typeId;
        if (buildType == enBuildType.Total)
        {
            return I18nCfg.GetI18n("txt_headquarters");
        }
        else if (buildType == enBuildType.Bank)
        {
            return I18nCfg.GetI18n("txt_bank");
        }
        else if (buildType == enBuildType.Library)
        {
            return I18nCfg.GetI18n("txt_library");
        }
        else if (buildType == enBuildType.Casino)
        {
            return I18nCfg.GetI18n("txt_casino");
        }
        return new LanguageVo();
    }

    /// <summary>
    /// Only the leader may toggle auto-join; a coleader gets false here even though it passes
    /// CanApproveJoin.
    /// </summary>
    public static bool CanSetAutoJoin(string position)
    {
        if (position == GuildConst.Leader)
        {
            return true;
        }
        return false;
    }

    public static bool CanApproveJoin(string position)
    {
        if (position == GuildConst.Leader || position == GuildConst.Coleader)
        {
            return true;
        }
        return false;
    }

    public static bool CanModifyNotice(string position)
    {
        if (position == GuildConst.Leader || position == GuildConst.Coleader)
        {
            return true;
        }
        return false;
    }

    public static bool CanKickLowMember(string position)
    {
        if (position == GuildConst.Leader || position == GuildConst.Coleader)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Passing leadership on is limited to the leader, like CanSetAutoJoin.
    /// </summary>
    public static bool CanPassOn(string position)
    {
        if (position == GuildConst.Leader)
        {
            return true;
        }
        return false;
    }
}
