/// <summary>
/// One way to have a role for expire seconds.
/// </summary>
public class RoleCurrencyTemplateVo
{
	public int expire;
	public RoleSourceTemplateVo source;
}
