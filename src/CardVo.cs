/// <summary>
/// 卡牌: a rank and a suit. Two cards with the same rank and suit are equal, so a card that comes
/// back from the server or from a copy still matches the one in hand.
/// </summary>
public class CardVo
{
    public CardVo(enCardNum num, enCardColor color)
    {
        Num = num;
        Color = color;
    }

    /// <summary> 点数 </summary>
    public enCardNum Num { get; private set; }

    /// <summary> 花色 </summary>
    public enCardColor Color { get; private set; }

    /// <summary>
    /// 单牌比较, in the order of the installed rule (CardRule).
    /// </summary>
    public enCardCompare Compare(CardVo rhm)
    {
        return CardRule.CompareCard(this, rhm);
    }

    public override bool Equals(object obj)
    {
        CardVo card = obj as CardVo;
        return card != null && card.Num == Num && card.Color == Color;
    }

    public override int GetHashCode()
    {
        return (int)Num * 10 + (int)Color;
    }
}
