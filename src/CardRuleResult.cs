/// <summary>
/// 出牌检查结果: ErrorCode is the text shown to the player when Valid is false.
/// </summary>
public class CardRuleResult
{
    public bool Valid { get; set; }

    public string ErrorCode { get; set; }
}
