public class RoleTalentTemplateVo
{
	public int effect_id;
	public string icon;
	public int chance;
	public int value;
}
