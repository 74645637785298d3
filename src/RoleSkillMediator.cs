using System.Collections.Generic;

/// <summary>
/// Mediates the role upgrade and talent screen (registered by RoleSkillViewCommand).
/// </summary>
public class RoleSkillMediator : Mediator
{
    /// <summary>
    /// Registration and lookup of this mediator go by this name.
    /// </summary>
    public new const string NAME = "RoleSkillMediator";

    public RoleSkillMediator(RoleSkillView view) : base(NAME, view)
    {
    }

    private RoleSkillView View
    {
        // Casts the view given to the constructor; the cast throws if ViewComponent is later set
        // to another type.
        get { return (RoleSkillView)ViewComponent; }
    }

    /// <summary>
    /// Only the names listed here reach HandleNotification, so a case added to its switch needs its
    /// name added here too.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_ROLE_UPGRADE");
        list.Add("VIEW_ROLE_TALENT_EQUIP_OR_UNEQUIP");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        // Notifications that arrive while the view is inactive are dropped, not queued.
        if (!View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case "VIEW_ROLE_UPGRADE":
                View.SetUpgradeEffActive(true);
                View.ShowRoleInfo();
                View.ShowCurTabContent();
                break;
            case "VIEW_ROLE_TALENT_EQUIP_OR_UNEQUIP":
                View.ShowCurTabContent();
                break;
        }
    }
}
