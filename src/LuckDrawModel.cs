/*
 * Plain data holders for the donate request and response, and for the donate rank list with
 * yesterday's coin total.
 */
using System.Collections.Generic;

public class DonateReq {
    public long coin { get; set; }
}

public class DonateResult {
    public long coin { get;set; }
}

public class DonateRes {
	public DonateResult result { get;set; }
}

public class DonateRankResult{
	public List<DonateRoleRankVo> list { get;set; }
	public long yesterdaySumCoin{ get;set; }
}

public class DonateRankRes{
	public DonateRankResult result { get;set; }
}
