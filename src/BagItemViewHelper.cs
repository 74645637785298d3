/*
 * Attaches the BagItemView subclass that matches an item's configured type to a transform, and
 * returns the BagItemView component found there.
 */
using UnityEngine;

using UnityEngine;

public class BagItemViewHelper
{
    public static BagItemView AddComponent(string typeId, Transform view)
    {
        switch (ItemUtil.GetItemType(typeId))
        {
            case enItemType.enItemType_RenameCard:
                GoHelper.Add<BagRenameCardView>(view);
                break;
            case enItemType.enItemType_Box:
                GoHelper.Add<BagBoxView>(view);
                break;
            case enItemType.enItemType_Normal:
                GoHelper.Add<BagNormalView>(view);
                break;
            case enItemType.enItemType_Other:
                GoHelper.Add<BagOtherView>(view);
                break;
        }
        // For a type with no case above nothing is added, so the result is any BagItemView already
        // on the transform, or null.
        return view.GetComponent<BagItemView>();
    }
}
