/// <summary>
/// Holds the string identifiers for three account binding types.
/// </summary>
public class BindingTypeConst
{
    public const string GoolgePaly = "google";
    public const string Facebook = "facebook";
    public const string GameCenter = "game_center";
}
