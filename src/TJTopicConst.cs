/// <summary>
/// Topic strings for cup updates, each value equal to its constant name.
/// </summary>
public class TJTopicConst
{
    public const string CUP_RACE_INFO_UPDATE = "CUP_RACE_INFO_UPDATE";
    public const string CUP_RANK_ITEM_VIEW_UPDATE = "CUP_RANK_ITEM_VIEW_UPDATE";
}
