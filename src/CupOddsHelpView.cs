/*
 * Pop-up help panel for cup odds; its only behavior is a close button, bound once in Awake, that
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CupOddsHelpView: UIView
{
    Text titleTex;
    Text contentTex;
    Button closeBtn;
    Text betLimitDescTex;

    public CupOddsHelpView() : base(UIType.PopMsg, UIMode.HideOther, UICollider.None)
    {
        UIName = "UI_CupOddsHelp";
        UIPath = PathUtil.GetUIPath(UIName);
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        BindWidgets();
    }
    
    public override void Active()
    {
        base.Active();
    }

    void BindWidgets()
    {
        closeBtn = GoHelper.Get<Button>(transform, "btn_close", false);

        closeBtn.onClick.AddListener(delegate () {
            Hide();
        });
    }
}
