using System.Collections.Generic;

/// <summary>
/// The user's roles (every role of the catalogue, from roleInfo) and the role actions. The talent
/// grids are the user's own (UserResResult.talentGrid): userGet brings them, roleInfo renews them.
/// After each action the role info is fetched again rather than patched.
/// </summary>
public class RoleProxy : Proxy, IProxy
{
    public static string NAME = "RoleProxy";

    public List<RoleInfo> m_roleList = new List<RoleInfo>();

    public RoleProxy() : base(NAME)
    {
    }

    public void OnRecv(RoleInfoRes res)
    {
        m_roleList = res.result.roles;

        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        userProxy.UserInfo.talentGrid = res.result.talentGrid;
    }

    #region 请求
    /// <summary>
    /// isUpdateView: the role screen redraws its list once the reply is in.
    /// </summary>
    public void RoleInfoReq(bool isUpdateView, System.Action callback = null)
    {
        NetHelper.Instance.Send<RoleInfoRes>("roleInfo", null, delegate (RoleInfoRes res)
        {
            OnRecv(res);
            if (isUpdateView)
            {
                AppFacade.Instance.SendNotification("VIEW_ROLE_LSIT");
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    public void RoleUseReq(int roleId, System.Action callback)
    {
        RoleUseReq req = new RoleUseReq();
        req.roleId = roleId;
        NetHelper.Instance.Send<RoleUseRes>("roleUse", req, delegate (RoleUseRes res)
        {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            userProxy.UserInfo.role = roleId;

            AppFacade.Instance.SendNotification("VIEW_ROLE_UPDATE");
            AppFacade.Instance.SendNotification("VIEW_ROLE_LSIT");
            if (callback != null)
            {
                callback();
            }
        });
    }

    public void RoleBuyReq(int storeId)
    {
        RoleBuyReq req = new RoleBuyReq();
        req.storeId = storeId;
        NetHelper.Instance.Send<RoleBuyRes>("roleBuy", req, delegate (RoleBuyRes res)
        {
            SendMeImportantInfo();
            RoleInfoReq(true);
        });
    }

    public void RoleEventReq()
    {
        NetHelper.Instance.Send<RoleEventRes>("roleEvent", null, delegate (RoleEventRes res)
        {
            AppFacade.Instance.SendNotification("VIEW_ROLE_EVENT");
        });
    }

    /// <summary>
    /// Takes the role one level up for the material items of its level; with isCostGem, gems
    /// pay for the items that are missing.
    /// </summary>
    public void RoleUpgradeReq(int roleId, bool isCostGem)
    {
        RoleUpgradeReq req = new RoleUpgradeReq();
        req.roleId = roleId;
        req.isCostGem = isCostGem;
        NetHelper.Instance.Send<RoleUpgradeRes>("roleUpgrade", req, delegate (RoleUpgradeRes res)
        {
            SendMeImportantInfo();
            RoleInfoReq(false, delegate ()
            {
                AppFacade.Instance.SendNotification("VIEW_ROLE_UPGRADE", roleId);
            });
        });
    }

    /// <summary>
    /// id is the talent's id (TalentInfo.id); grid 0 lets the server take the first free grid.
    /// </summary>
    public void RoleTalentEquipReq(int id, int grid)
    {
        RoleTalentEquipReq req = new RoleTalentEquipReq();
        req.talentId = id;
        req.grid = grid;
        NetHelper.Instance.Send<RoleTalentEquipRes>("roleTalentEquip", req, delegate (RoleTalentEquipRes res)
        {
            RoleInfoReq(false, delegate ()
            {
                AppFacade.Instance.SendNotification("VIEW_ROLE_TALENT_EQUIP_OR_UNEQUIP");
            });
        });
    }

    public void RoleTalentUnequipReq(int grid)
    {
        RoleTalentUnequipReq req = new RoleTalentUnequipReq();
        req.grid = grid;
        NetHelper.Instance.Send<RoleTalentUnequipRes>("roleTalentUnequip", req, delegate (RoleTalentUnequipRes res)
        {
            RoleInfoReq(false, delegate ()
            {
                AppFacade.Instance.SendNotification("VIEW_ROLE_TALENT_EQUIP_OR_UNEQUIP");
            });
        });
    }

    private void SendMeImportantInfo()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        userProxy.SendMeImportantInfo(delegate ()
        {
            AppFacade.Instance.SendNotification("VIEW_CURRENCY_ANIMATION", 0f);
        });
    }
    #endregion

    #region 角色
    public List<RoleInfo> GetRoleList()
    {
        return m_roleList;
    }

    /// <summary>
    /// Null for a type id that is not in the catalogue.
    /// </summary>
    public RoleInfo GetRole(int roleId)
    {
        foreach (RoleInfo role in m_roleList)
        {
            if (role.typeId == roleId)
            {
                return role;
            }
        }
        return null;
    }

    /// <summary>
    /// Role ids for display: the role in use, then the roles the user has, then the others, each
    /// group in catalogue order.
    /// </summary>
    public List<int> GetRoleOrderList()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        int roleInUse = userProxy.UserInfo.role;

        List<int> list = new List<int>();
        List<int> others = new List<int>();
        if (GetRole(roleInUse) != null)
        {
            list.Add(roleInUse);
        }
        foreach (RoleInfo role in m_roleList)
        {
            if (role.typeId == roleInUse)
            {
                continue;
            }
            if (role.IsExist())
            {
                list.Add(role.typeId);
            }
            else
            {
                others.Add(role.typeId);
            }
        }
        list.AddRange(others);
        return list;
    }

    public List<int> GetRoleOrderMaleList(List<int> orderList)
    {
        return GetRoleOrderGenderList(orderList, true);
    }

    public List<int> GetRoleOrderFemaleList(List<int> orderList)
    {
        return GetRoleOrderGenderList(orderList, false);
    }

    private List<int> GetRoleOrderGenderList(List<int> orderList, bool isMale)
    {
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;

        List<int> list = new List<int>();
        foreach (int roleId in orderList)
        {
            RoleTemplateVo template = roleServCfg.GetRoleTempate(roleId);
            if (template != null && roleServCfg.IsMale(template.gender) == isMale)
            {
                list.Add(roleId);
            }
        }
        return list;
    }
    #endregion

    #region 天赋
    /// <summary>
    /// The user's grid of that id (1 to 3).
    /// </summary>
    public GridInfo GetGridInfoByGrid(int grid)
    {
        GridInfo info = null;
        GetTalentGrid().TryGetValue(grid.ToString(), out info);
        return info;
    }

    /// <summary>
    /// The grid that holds the talent of that id; null when it is not equipped.
    /// </summary>
    public GridInfo GetGridInfoByTalentId(int id)
    {
        foreach (GridInfo grid in GetTalentGrid().Values)
        {
            if (grid.talent != null && grid.talent.id == id)
            {
                return grid;
            }
        }
        return null;
    }

    public bool IsGridEquip(int id)
    {
        return GetGridInfoByTalentId(id) != null;
    }

    /// <summary>
    /// Sums the values of the equipped talents by their effect.
    /// </summary>
    public TalentEffect GetTalentEffect()
    {
        TalentEffect effect = new TalentEffect();
        ServCfgProxy servCfgProxy = AppFacade.Instance.RetrieveProxy(ServCfgProxy.NAME) as ServCfgProxy;
        RoleServCfg roleServCfg = servCfgProxy.Cfg.role;
        foreach (GridInfo grid in GetTalentGrid().Values)
        {
            if (grid.talent == null)
            {
                continue;
            }
            RoleTalentTemplateVo talent = roleServCfg.GetRoleTalent(grid.talent.talentTypeId);
            if (talent == null)
            {
                continue;
            }
            switch ((enTalentType)talent.effect_id)
            {
                case enTalentType.Attr_BankruptAid:
                    effect.bankruptAid += talent.value;
                    break;
                case enTalentType.Attr_CreateCoinRoom:
                    effect.createCoinRoom += talent.value;
                    break;
                case enTalentType.Attr_SignInCoin:
                    effect.signInCoin += talent.value;
                    break;
                case enTalentType.Attr_SkillCoin:
                    effect.skillCoin += talent.value;
                    break;
            }
        }
        return effect;
    }

    private Dictionary<string, GridInfo> GetTalentGrid()
    {
        UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        return userProxy.UserInfo.talentGrid;
    }
    #endregion
}
