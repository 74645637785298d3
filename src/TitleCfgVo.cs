public class TitleCfgVo
{
	public int id;
}
