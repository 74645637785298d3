using UnityEngine;

/// <summary>
/// A card's node name and its sprite names in the poker atlas: the rank ("pk_num_A" to
/// "pk_num_K") drawn red for hearts and diamonds and black for clubs and spades, and the small
/// suit ("pk_color_small_spades"…).
/// </summary>
public class CardViewUtil
{
    /// <summary>
    /// For example "card_10_Hearts".
    /// </summary>
    public static string GetCardName(CardVo vo)
    {
        return string.Format("card_{0}_{1}", GetNumName(vo.Num), vo.Color);
    }

    public static string GetImgNameByNum(enCardNum num)
    {
        return "pk_num_" + GetNumName(num);
    }

    public static string GetSmallColorImgName(enCardColor color)
    {
        return "pk_color_small_" + color.ToString().ToLower();
    }

    public static Color GetColorValueByColor(enCardColor color)
    {
        if (color == enCardColor.Hearts || color == enCardColor.Diamonds)
        {
            return Color.red;
        }
        return new Color(0f, 0f, 0f, 1f);
    }

    private static string GetNumName(enCardNum num)
    {
        switch (num)
        {
            case enCardNum.enA:
                return "A";
            case enCardNum.enJ:
                return "J";
            case enCardNum.enQ:
                return "Q";
            case enCardNum.enK:
                return "K";
            default:
                return ((int)num).ToString();
        }
    }
}
