/// <summary>
/// unlock_type is "default", "role_level" (value: the level) or "vip".
/// </summary>
public class RoleTalentGridTemplateVo
{
	public string unlock_type;
	public int value;
}
