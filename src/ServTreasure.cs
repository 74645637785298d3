/*
 * Defines the payloads exchanged with the server for treasure features and the client models built
 * from them. TreasureList carries the full state (equipped slots, owned treasures, per-type
 * rarity-refresh failure counts) and fills TreasureInfoRes. Each Req/Res pair matches one
 * NetHelper route called from TreasureProxy. TreasureInfo can be deep-copied and ordered by
 * exLevel.
 */
using System.Collections.Generic;
using System;

public class TreasureEquipInfo
{
    public int type;
    public int level;
    public TreasureInfo treasure;
    public int evolveRarityGemTimes;

    /// <summary>
    /// New slots start with an empty TreasureInfo whose treasureId is 0, so HasExist reports false
    /// until real data is assigned.
    /// </summary>
    public TreasureEquipInfo()
    {
        treasure = new TreasureInfo();
    }
}

public class ExAttr
{
    public int attrType;
    public int attrValue;
}


/// <summary>
/// One owned treasure. attr may be null when it has no extra attributes.
/// </summary>
public class TreasureInfo : IComparable
{
    public int treasureId;
    public int treasureTypeId;
    public int exLevel;
    public List<ExAttr> attr;

    public TreasureInfo()
    {
    }

    /// <summary>
    /// Builds new ExAttr objects for the copy, so later edits to the copy's attributes leave the
    /// source untouched. A null source attr leaves attr null here too.
    /// </summary>
    public TreasureInfo(TreasureInfo info)
    {
        treasureId = info.treasureId;
        treasureTypeId = info.treasureTypeId;
        exLevel = info.exLevel;
        if (info.attr != null)
        {
            attr = new List<ExAttr>();
            foreach (ExAttr ex in info.attr)
            {
                ExAttr e = new ExAttr();
                e.attrType = ex.attrType;
                e.attrValue = ex.attrValue;
                attr.Add(e);
            }
        }
    }

    /// <summary>
    /// Sorts higher exLevel first. It returns 0 for equal exLevel values, and a
    /// non-TreasureInfo argument makes other null.
    /// </summary>
    public int CompareTo(object obj)
    {
        // Under List.Sort this gives descending exLevel. For this.exLevel 3 and other.exLevel 5 it
        // returns 1, so this sorts after other.
        TreasureInfo other = obj as TreasureInfo;
        if (other.exLevel == exLevel)
        {
            return 0;
        }
        if (other.exLevel > exLevel)
        {
            return 1;
        }

        return -1;
    }

    /// <summary>
    /// A treasureId of 0 is treated as an empty slot.
    /// </summary>
    public bool HasExist()
    {
        if (treasureId == 0)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Failed rarity-refresh count kept per treasureTypeId. TreasureProxy increments or drops entries
/// locally between full refreshes.
/// </summary>
public class RarityRefreshTime
{
    public int treasureTypeId;
    public int failedTimes;

    public RarityRefreshTime(int aTreasureTypeId, int aFailedTimes)
    {
        treasureTypeId = aTreasureTypeId;
        failedTimes = aFailedTimes;
    }
}

/// <summary>
/// Full treasure state in one response. TreasureProxy.SetData replaces its userTreasure and
/// rarityRefreshTimes with these lists and rebuilds the bag from treasureList.
/// </summary>
public class TreasureList
{
    public List<TreasureEquipInfo> userTreasure;
    public List<TreasureInfo> treasureList;
    public List<RarityRefreshTime> rarityRefreshTimes;
}

/// <summary>
/// An empty request body. The treasureInfo route is sent with a null body.
/// </summary>
public class TreasureInfoReq
{ }

public class TreasureInfoRes
{
    public TreasureList result;
}

public class TreasureEquipReq
{
    public int treasureId;
}

public class TreasureEquipRes
{ }

public class TreasureUnLoadReq
{
    public int type;
}

public class TreasureUnLoadRes
{ }

public class TreasureSellReq
{
    public int  treasureId;
}

public class TreasureSellRes
{ }

public class RefreshLevelResult
{
    public int changeLevel;
}

public class RefreshRatityResult
{
    public bool success;
}

public class TreasureRefreshLevelReq
{
    public int type;
    public bool safeguardGem;
}

public class TreasureRefreshLevelRes
{
    public RefreshLevelResult result;
}

/// <summary>
/// The costTreasureId treasure is consumed by the attempt. TreasureProxy removes it from the bag
/// whatever the result.
/// </summary>
public class TreasureRefreshRatityReq
{
    public int treasureId;
    public int costTreasureId;
    public bool safeguardGem;
}

public class TreasureRefreshRatityRes
{
    public RefreshRatityResult result;
}

public class TreasureAdvanceReq
{
    public int treasureId;
    public List<int> costTreasureIds;
}

public class TreasureAdvanceRes
{
    public TreasureInfo result;
}

/// <summary>
/// isCostGem adds one to the slot's evolveRarityGemTimes on the client. lockAttrType is echoed to
/// the view so the chosen attribute stays locked.
/// </summary>
public class EvolvementRefreshReq
{
    public int treasureId;
    public bool isCostGem;
    public List<int> costTreasureIds;
    public int lockAttrType;
}

public class EvolvementRefreshRes
{
    public TreasureInfo result;
}
