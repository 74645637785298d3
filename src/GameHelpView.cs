/*
 * Shows a help popup that lists eight localized rule texts. It opens with a popup animation and
 * closes with a fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GameHelpView : UIView
{
    
    public GameHelpView() : base(UIType.Normal, UIMode.DoNothing, UICollider.Normal)
    {
        UIName = "UI_Description_2";
        UIPath = PathUtil.GetUIPath(UIName);
    }
    
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        

        Button btnClose = GoHelper.Get<Button>(transform, "btn_close", false);
        btnClose.onClick.AddListener(() => { Hide(); });

        // Fills txt_1 to txt_8 with the texts for keys txt_rule_detail_1 to txt_rule_detail_8,
        // matching each index.
        for (int i = 1; i <= 8; ++i)
        {
            Text txtInfo = GoHelper.Get<Text>(transform, $"txt_{i}", false);
            UIHelper.SetText(txtInfo, I18nCfg.GetI18n($"txt_rule_detail_{i}"));
        }
    }

    public override void Active()
    {
        base.Active();
        PopupHelper.Popup(this, transform.Find("node_content"), true);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Hide()
    {
        ScrollRect scrollRext = GoHelper.Get<ScrollRect>(transform, "pan_description", false);
        // The scroll is reset to the top before closing, so the next time the popup opens it
        // starts at the first rule.
        scrollRext.verticalNormalizedPosition = 1;

        // base.Hide runs in the fade's completion callback, so the view is hidden only after the
        // fade has finished.
        PopupHelper.Fade(this, transform.Find("node_content"), () =>
        {
            base.Hide();
        });


    }
}
