public class RoleCfgVo
{
	public int role_id;
}
