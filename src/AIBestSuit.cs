/// <summary>
/// Pairs a CardsSuitProject with an integer Score and holds no logic.
/// </summary>
public class AIBestSuit {
    public CardsSuitProject Project { get; set; }

    public int Score { get; set; }
}
