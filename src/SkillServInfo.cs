/// <summary>
/// A skill level: what it does (effect), how often (number), and what it costs to reach.
/// </summary>
public class SkillServInfo
{
	public int effect;
	public int number;
	public int coin;
	public int skill_point;
}
