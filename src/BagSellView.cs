/*
 * Bag entry labelled "sale". Its button opens the sell popup for the item.
 */
using System.Collections.Generic;
using DG.Tweening;

public class BagSellView : BagItemView
{
    public override LanguageVo GetOperatorText()
    {
        return I18nCfg.GetI18n("txt_sale");
    }
    public override void OnClickUseBtn()
    {
		// This pair becomes the popup's Data, and the owned count becomes the slider maximum.
		var param = new KeyValuePair<string, int> (Data.typeId, (int)Data.num);
		SingletonMonoBehaviour<UIMgr>.Instance.Show<BagItemSellView>(param,false);
    }

    public sealed override bool CanUse()
    {
        return true;
    }
}
