/// <summary>
/// Talent effects the client knows, by the effect_id of the role config's talent table.
/// </summary>
public enum enTalentType
{
    /// <summary>
    /// The player may lead the first trick.
    /// </summary>
    Attr_AutoPosition = 4,
    Attr_BankruptAid = 5,
    Attr_CreateCoinRoom = 6,
    Attr_SignInCoin = 7,
    Attr_SkillCoin = 8,
}
