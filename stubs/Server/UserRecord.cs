// Stand-in for the game's server: one user's record, in memory. Partial, so that each area of
// handlers can keep its own progress in its own file. Days are the user's local day numbers
// (Unix seconds plus the timeZoneOffset sent at login, read as seconds east of UTC, over 86400).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public partial class UserRecord
	{
		public const int StartCoin = 10000;
		public const int StartGem = 100;

		public UserRecord(int uid)
		{
			Uid = uid;
			Name = "Player" + uid;
			Coin = StartCoin;
			Gem = StartGem;
			RegisterDateline = GameServer.Now;
			GiveStartItems();
		}

		public int Uid;
		public string Name;
		public int Role;
		public int Title;
		public int Level = 1;
		public int Exp;
		public int Coin;
		public int Gem;
		public int Trophy;
		public int GiftPoint;
		public int SkillPoint;
		public int RacePoint;
		/// <summary>False until the player picks a name and role (userInitialize).</summary>
		public bool Initialized;
		public string Country = string.Empty;
		public string Locale = string.Empty;
		public int TimeZoneOffset;
		public int RegisterDateline;
		public int LastDateline;
		public List<ItemRecord> Items = new List<ItemRecord>();
		public GameStat GameStat = new GameStat();
		public bool AutoNextGame;

		/// <summary>Days with a login, counted once a day (the seven-day login), and the last of them.</summary>
		public int LoginDays;
		public int LastLoginDay;
		public List<int> SevenLoginRewardedDays = new List<int>();
		/// <summary>Days signed in (monthly sign-in) and the consecutive rewards taken.</summary>
		public List<int> SignedDays = new List<int>();
		public List<int> RewardedConsecutiveIds = new List<int>();
		/// <summary>Id of the next login reward and the day the last one was taken (0 for never).</summary>
		public int LoginRewardId = 1;
		public int LoginRewardDay;
		public int OnlineRewardLevel;
		public List<int> PurchaseRewardIds = new List<int>();
		/// <summary>Coins donated, by day.</summary>
		public Dictionary<int, long> Donations = new Dictionary<int, long>();
		public List<int> Friends = new List<int>();
		public List<int> BlackList = new List<int>();
		/// <summary>Mission progress by key, with the activity points and the activity boxes taken.</summary>
		public Dictionary<string, MissionState> Missions = new Dictionary<string, MissionState>();
		public int MissionActivity;
		public List<string> RewardedActivity = new List<string>();
		/// <summary>Achievements by key "achievement_{id}", each {value:{level_0..level_5}, level}.</summary>
		public JObject Achievements = new JObject();
		public List<SkillState> Skills = new List<SkillState>();
		public long SkillRemainCoin;
		/// <summary>Treasure and theme lists, in the shapes of the client's TreasureEquipInfo, TreasureInfo, RarityRefreshTime and ThemeVo.</summary>
		public JArray EquippedTreasures = new JArray();
		public JArray Treasures = new JArray();
		public JArray RarityRefreshTimes = new JArray();
		public JArray Themes = new JArray();
		public int Theme;
		/// <summary>The client's own key/value store (customDate…).</summary>
		public Dictionary<string, string> CustomData = new Dictionary<string, string>();

		public int Today => (GameServer.Now + TimeZoneOffset) / 86400;

		/// <summary>The record at a userLogin: counts a new login day.</summary>
		public void OnLogin()
		{
			LastDateline = GameServer.Now;
			if (LastLoginDay != Today)
			{
				LastLoginDay = Today;
				LoginDays++;
			}
		}

		/// <summary>
		/// Takes the coins and gems from the record, or refuses with COIN_NOT_ENOUGH (checked first)
		/// or GEM_NOT_ENOUGH and takes nothing. The amounts are longs so that a long one asked for is
		/// compared whole before it is taken as an int. The caller holds the record's lock.
		/// </summary>
		public void Pay(long coin, long gem)
		{
			if (Coin < coin)
			{
				throw new GameError("COIN_NOT_ENOUGH", $"{coin} coins wanted");
			}
			if (Gem < gem)
			{
				throw new GameError("GEM_NOT_ENOUGH", $"{gem} gems wanted");
			}
			Coin -= (int)coin;
			Gem -= (int)gem;
		}

		/// <summary>The bag in the client's BagItemVo shape, numbers as strings.</summary>
		public object BagItems()
		{
			return Items.Select(i => new
			{
				typeId = i.TypeId.ToString(),
				quantity = i.Quantity.ToString(),
				createDateline = i.CreateDateline.ToString(),
				useDateline = i.UseDateline.ToString(),
				endDateline = i.EndDateline.ToString(),
			}).ToList();
		}

		/// <summary>Another player's view of this user, the client's BriefUserInfoVo.</summary>
		public object Profile(GameServer server)
		{
			return new
			{
				uid = Uid,
				isOnline = server.IsOnline(Uid),
				name = Name,
				role = Role,
				title = Title,
				exp = Exp,
				level = Level,
				coin = Coin,
				giftPoint = GiftPoint,
				vip = false,
				trophy = Trophy,
				country = Country,
				lastDateline = LastDateline,
				gameStat = GameStat,
				talentGrid = RoleHandlers.TalentGrid(server, this),
				treasure = Enumerable.Range(1, 3).Select(type => EquippedTreasures.FirstOrDefault(e => (int)e["type"] == type) ?? JToken.FromObject(new { type, level = 0 })).ToList(),
			};
		}
	}

	public class ItemRecord
	{
		public int TypeId;
		public int Quantity;
		public int CreateDateline;
		public int UseDateline;
		public int EndDateline;
	}

	/// <summary>The client's TaskVo.</summary>
	public class MissionState
	{
		public int id;
		public int value;
		public bool isDone;
	}

	/// <summary>The client's SkillInfo.</summary>
	public class SkillState
	{
		public int typeId;
		public int level;
		public int usedNum;
	}

	/// <summary>The client's GameStatVo.</summary>
	public class GameStat
	{
		public int playCount;
		public int winCount;
		public int loseCount;
		public int drawCount;
		public int disconnectCount;
		public int winStreak;
		public int last100WinRate;
	}
}
