public class RoomCfgVo
{
	public int pass_timeout;
}
