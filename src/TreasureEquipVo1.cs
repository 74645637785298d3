public class TreasureEquipVo1
{
	public int coin_min;
	public int coin_max;
}
