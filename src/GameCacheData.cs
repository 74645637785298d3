/// <summary>
/// Table switches kept for this run of the game only.
/// </summary>
public class GameCacheData
{
    public static bool IsUseHighLevelAI { get; set; }

    public static bool IsOpenAutoPlay { get; set; }

    public static bool IsOpenCardsRecord { get; set; }

    public static bool IsOpenHistoryRecord { get; set; }
}
