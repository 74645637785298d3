/// <summary>
/// The server's game configuration, as it arrives in JSON with the login batch.
/// </summary>
public class ServCfgVo
{
	/// <summary>
	/// A section the JSON leaves out stays null, so readers must check before use.
	/// </summary>
	public UserServCfg User;
	public GameServCfg Game;
	public StoreServCfg Store;
	public ProductServCfg Product;
	public ItemServCfg Item;
	public TreasureCfgVo treasure;
	public RoleServCfg role;
	public GuildServCfg guild;
	public CupRaceServCfg cupRace;
	public SkillServCfg skill;
	public CoolieServCfg coolie;
	public MissionServCfg Mission;
	public AchievementServCfg Achievement;
	public SignInServCfg sign_in;
	public ItemFormulaServCfg item_formula;
	public SevenDayRewardCfg seven_day_reward;
	public DonationServCfg Donation;
	public RateServCfg rate;
	public StatisticsPurchaseRewardCfg purchase_reward;
	public OnlineRewardServCfg online_reward;
	public RankServCfg Rank;
	public FriendServCfg friend;
	public GiftServCfg Gift;
}
