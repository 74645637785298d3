using System.Collections.Generic;

public class SignInCfgVo
{
	public int day;
	public List<RewardCfgVo> reward;
}
