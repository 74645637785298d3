/// <summary>
/// Holds the full-table player count and the image names indexed by matching count, with index 0
/// empty.
/// </summary>
public class SelectConst
{
    public const int FullMan = 4;

    public static string[] MatchingNumImg = new string[]
        {
            string.Empty,
            "pk_msz_8_1",
            "pk_msz_8_2",
            "pk_msz_8_3"
        };
}
