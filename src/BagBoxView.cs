/*
 * Bag entry for box items. Its button reads "open". Clicking it either shows a red tip that names
 * the key item the box needs, or passes this view to the open-box UI through a notification.
 */
using Hall;
public class BagBoxView : BagItemView
{
    public override LanguageVo GetOperatorText()
    {
        return I18nCfg.GetI18n("txt_item_oper_open");
    }

    public override void OnClickUseBtn ()
    {
        UnityEngine.Debug.Log("click use btn");
        if (!CanUse())
        {
            int itemType = ItemUtil.GetKeyTypeId(Data.typeId);
            LanguageVo tips = MultLanguageUtil.Format(I18nCfg.GetI18n("txt_item_box_error"), ItemUtil.GetName(itemType.ToString()));
            TipsNoticeView.Instance.ShowTipsRed(MultLanguageUtil.Get(tips));
            return;
        }

        AppFacade.Instance.SendNotification(NotiConst.BAG_VIEW_OPEN_BOX_UI, this);
    }

    public sealed override bool CanUse()
    {
        int needKeyNum = ItemUtil.GetKeyNum(Data.typeId);
        if (needKeyNum < 0)
            return true; // 不需要鑰匙
        // A negative key count means no key is needed and gives true. Zero gives false, which
        // tints the operator text red and makes the click show the key tip.
        return needKeyNum > 0;
    }
}
