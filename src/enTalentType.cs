/// <summary>
/// Talent effects, by their id in the local talent table (role_talent) and the effect_id of the
/// server config's talents.
/// </summary>
public enum enTalentType
{
	Attr_AutoPosition = 4,
}
