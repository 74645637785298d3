/// <summary>
/// exp is the number of material items (item type id material) to reach the next level.
/// </summary>
public class RoleLevelTemplateVo
{
	public int level;
	public int exp;
	public int material;
	public int unlock_talent;
}
