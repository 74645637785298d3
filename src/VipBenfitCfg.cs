public class VipBenfitCfg
{
	public int id;
	public int param1;
	public int param2;
}
