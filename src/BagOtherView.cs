/*
 * Bag entry for display-only items. It shows an empty operator label and hides the use button
 * after the normal setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagOtherView : BagItemView
{
    public override LanguageVo GetOperatorText()
    {
        return new LanguageVo();
    }

    protected override void Start()
    {
        if(Data == null)
        {
            return;
        }

        base.InitView();

        Button btn = GoHelper.Get<Button>(transform, "btn_use");
        // This runs after InitView has already wired OnClickUseBtn, so the button is hidden rather
        // than left unwired.
        btn.gameObject.SetActive(false);
    }

    public override void OnClickUseBtn()
    {
    }

    public sealed override bool CanUse()
    {
        return true;
    }
}
