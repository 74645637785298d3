public class TreasureEquipVo3
{
	public int exp_min;
	public int exp_max;
}
