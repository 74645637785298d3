/// <summary>
/// 出牌记录: who played and what; Cards is null or empty for a pass.
/// </summary>
public class PlayerCardsLog
{
    public Player Player { get; set; }

    public CardListVo Cards { get; set; }
}
