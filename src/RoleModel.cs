using System.Collections.Generic;

// Messages of the role actions (RoleProxy).

public class RoleInfoRes
{
    public RoleInfoResult result;
}

/// <summary>
/// Every role of the catalogue, and the user's talent grids by grid id.
/// </summary>
public class RoleInfoResult
{
    public List<RoleInfo> roles;
    public Dictionary<string, GridInfo> talentGrid;
}

public class RoleUseReq
{
    public int roleId;
}

public class RoleUseRes
{ }

/// <summary>
/// storeId is the roleStoreId of one of the role config's store offers.
/// </summary>
public class RoleBuyReq
{
    public int storeId;
}

public class RoleBuyRes
{ }

public class RoleEventRes
{ }

/// <summary>
/// With isCostGem, gems pay for the material items the user lacks.
/// </summary>
public class RoleUpgradeReq
{
    public int roleId;
    public bool isCostGem;
}

public class RoleUpgradeRes
{ }

/// <summary>
/// grid 0 takes the first open, empty grid.
/// </summary>
public class RoleTalentEquipReq
{
    public int talentId;
    public int grid;
}

public class RoleTalentEquipRes
{ }

public class RoleTalentUnequipReq
{
    public int grid;
}

public class RoleTalentUnequipRes
{ }
