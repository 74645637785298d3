/// <summary>
/// Use button for a month card. It shows a red tip while the user proxy reports an active month
/// card; otherwise it uses one card.
/// </summary>
public class BagMonthCardView : BagItemView
{
    public override void OnClickUseBtn()
    {
        UnityEngine.Debug.Log("click use btn");
        if (!CanUse())
        {
            TipsNoticeView.Instance.ShowTipsRed(I18nCfg.GetI18nWithLang("txt_item_month_card_error"));
            return;
        }

        this.OnUseItem(1);
    }

    public sealed override bool CanUse()
    {
        var proxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
        return proxy.IsInMonthCard() == false;
    }
}
