/// <summary>
/// A tooltip over the table; the table closes it with its other popups when a hand ends.
/// </summary>
public class CommonTooltipView : UIView
{
    public CommonTooltipView() : base(UIType.PopMsg, UIMode.DoNothing, UICollider.None)
    {
        UIName = "UI_CommonTooltip";
        UIPath = PathUtil.GetCommonUIPath(UIName);
    }
}
