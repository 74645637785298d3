/*
 * A UI view of Normal type whose load path is built from its UI name. After the base Awake it runs
 * its widget binder, and its Active, Refresh and Hide only defer to the base view.
 */
using UnityEngine.UI;

public class CompoundHelpView : UIView
{
    public CompoundHelpView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_CompositeRule";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }

    private void BindWidgets()
    {
     
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        base.Hide();
    }
    
}
