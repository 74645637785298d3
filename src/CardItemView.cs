using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card's face on its node: the rank ("img_num") in the suit's colour and the suit
/// ("img_shape"). CardVo is set before InitCardView.
/// </summary>
public class CardItemView : MonoBehaviour
{
    public CardVo CardVo;

    public void InitCardView()
    {
        Image imgNum = GoHelper.Get<Image>(transform, "img_num");
        imgNum.sprite = AtlasUtil.GetPokerCard(CardViewUtil.GetImgNameByNum(CardVo.Num));
        imgNum.color = CardViewUtil.GetColorValueByColor(CardVo.Color);
        Image imgShape = GoHelper.Get<Image>(transform, "img_shape");
        imgShape.sprite = AtlasUtil.GetPokerCard(CardViewUtil.GetSmallColorImgName(CardVo.Color));
    }
}
