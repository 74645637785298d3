using UnityEngine;

/// <summary>
/// Help page of the role upgrade and talent screen.
/// </summary>
public class RoleSkillHelpView : UIView
{
    public RoleSkillHelpView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_RoleDescription";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        TButton btnClose = GoHelper.Get<TButton>(transform, "btn_close");
        btnClose.onClick.AddListener(() =>
        {
            Hide();
        });
    }
}
