/*
 * Bag entry for a rename card. Because CanUse always returns true, every click opens the user-info
 * edit view.
 */
using UnityEngine;

public class BagRenameCardView : BagItemView
{
    public override void OnClickUseBtn()
    {
        Debug.Log("click use btn");
        if (!CanUse())
        {
            //没有改名卡可用
            return;
        }
        SingletonMonoBehaviour<UIMgr>.Instance.Show<ModifyUserInfoView>();
    }

    public sealed override bool CanUse()
    {
        return true;
    }
}
