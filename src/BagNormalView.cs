/// <summary>
/// Bag entry that always uses exactly one item when its button is clicked.
/// </summary>
public class BagNormalView : BagItemView
{
    public override void OnClickUseBtn()
    {
        UnityEngine.Debug.Log("click use btn");
        if (!CanUse())
        {
            return;
        }
        this.OnUseItem(1);
    }

    public sealed override bool CanUse()
    {
        return true;
    }
}
