/// <summary>
/// One entry of the donation rank list: uid, coins, rank, dateline and the player's brief profile.
/// </summary>
public class DonateRoleRankVo
{
    public int id { get; set; }
    public int uid { get; set; }
    public long coin { get; set; }
    public int rank { get; set; }
    public int dateline { get; set; }
    public BriefUserInfoVo profile { get; set; }
}
