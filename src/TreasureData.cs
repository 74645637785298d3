/// <summary>
/// Holds treasure detail data; the constructor defaults isSelf to true.
/// </summary>
public class TreasureData
{
    public bool isSelf;
    public enTreasureOpenFrom openFrom;
    public TreasureEquipInfo vo;
    public TreasureData()
    {
        isSelf = true;
    }
}
