using System.Collections.Generic;

/// <summary>
/// Mediates the role screen (registered by RoleCommand, removed by RoleDestoryCommand) and
/// redraws it when the role data changes.
/// </summary>
public class RoleMediator : Mediator
{
    public new const string NAME = "RoleMediator";

    public RoleMediator(RoleView view) : base(NAME, view)
    {
    }

    private RoleView View
    {
        get { return (RoleView)ViewComponent; }
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("VIEW_ROLE_LSIT");
        list.Add("VIEW_ROLE_UPGRADE");
        list.Add("VIEW_ROLE_TALENT_EQUIP_OR_UNEQUIP");
        list.Add("VIEW_GET_ROLE_DATA");
        return list;
    }

    public override void HandleNotification(INotification noti)
    {
        if (!View.isActive())
        {
            return;
        }

        switch (noti.Name)
        {
            case "VIEW_ROLE_LSIT":
                View.UpdateRoleList();
                View.ShowTalentGrid();
                // A role that a role guide led here is offered for use once the list is in.
                if (GuideMgr.Instance.TmpGuideRoleId != 0)
                {
                    View.ShowNewRoleMsg();
                }
                break;
            case "VIEW_ROLE_UPGRADE":
                View.ShowCurRoleLv();
                break;
            case "VIEW_ROLE_TALENT_EQUIP_OR_UNEQUIP":
                View.ShowTalentGrid();
                break;
            case "VIEW_GET_ROLE_DATA":
                RoleProxy roleProxy = AppFacade.Instance.RetrieveProxy(RoleProxy.NAME) as RoleProxy;
                roleProxy.RoleInfoReq(true);
                break;
        }
    }
}
