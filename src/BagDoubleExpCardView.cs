/// <summary>
/// Use button for a double-experience card. If the user proxy reports a card already in effect, it
/// shows a red error tip; otherwise it uses one card through OnUseItem.
/// </summary>
public class BagDoubleExpCardView : BagItemView
{
    public override void OnClickUseBtn()
    {
        UnityEngine.Debug.Log("click use btn");
        if (!CanUse())
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_item_double_exp_error"));
            return;
        }

        this.OnUseItem(1);
    }

    public sealed override bool CanUse()
    {
        var proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        return proxy.InDoubleExpCard() == false;
    }
}
