// Stand-in for the game's server: the guilds, in memory only, beside the users. A guild keeps its
// members (role, coins invested per building), the pending join requests, its buildings, its coins
// (the "guild" rewards) and the day's personal missions. Callers lock the store while they read or
// change a guild.
using System.Collections.Generic;
using System.Linq;

namespace Server
{
	public class GuildStore
	{
		readonly Dictionary<int, Guild> guilds = new Dictionary<int, Guild>();
		int lastGid;
		int lastId;

		/// <summary>A new id for a join request or a personal mission.</summary>
		public int NextId() => ++lastId;

		public Guild Create(string name, UserRecord leader)
		{
			Guild guild = new Guild { Gid = ++lastGid, Name = name, CreateDateline = GameServer.Now };
			for (int typeId = 1; typeId <= 4; typeId++)
			{
				guild.Buildings["type_" + typeId] = new Building { typeId = typeId, level = 1 };
			}
			guild.Join(leader, Guild.Leader);
			guilds[guild.Gid] = guild;
			return guild;
		}

		public Guild Get(int gid) => guilds.TryGetValue(gid, out Guild guild) ? guild : null;

		public Guild OfUser(int uid) => guilds.Values.FirstOrDefault(g => g.Members.ContainsKey(uid));

		public List<Guild> All() => guilds.Values.ToList();

		public void Remove(int gid) => guilds.Remove(gid);

		/// <summary>The uids of the user's guild, or null without a guild (the guild chat's channel).</summary>
		public List<int> MembersOf(int uid)
		{
			lock (this)
			{
				return OfUser(uid)?.Members.Keys.ToList();
			}
		}
	}

	public class Guild
	{
		public const string Leader = "leader";
		public const string Coleader = "coleader";
		public const string Member = "member";

		public int Gid;
		public string Name;
		public string Introduction = string.Empty;
		public int CreateDateline;
		public bool AutoJoin;
		/// <summary>Guild coins, from the rewards of type "guild".</summary>
		public long Coin;
		public Dictionary<int, GuildMember> Members = new Dictionary<int, GuildMember>();
		public List<GuildRequest> Requests = new List<GuildRequest>();
		/// <summary>By key "type_{typeId}": 1 headquarters, 2 bank, 3 library, 4 casino.</summary>
		public Dictionary<string, Building> Buildings = new Dictionary<string, Building>();
		public List<PersonalMission> Missions = new List<PersonalMission>();
		/// <summary>The day (UTC) each public mission's completion was last told, by mission id.</summary>
		public Dictionary<int, int> PublicToldDay = new Dictionary<int, int>();

		/// <summary>The guild's level is its headquarters'.</summary>
		public int Level => Buildings["type_1"].level;

		public long TotalCoin => Buildings.Values.Sum(b => b.totalCoin);

		public GuildMember Join(UserRecord u, string role)
		{
			GuildMember member = new GuildMember { Uid = u.Uid, Role = role, JoinDateline = GameServer.Now };
			foreach (string key in Buildings.Keys)
			{
				member.Contribution[key] = 0;
			}
			member.OfDay(1, u);
			Members[u.Uid] = member;
			return member;
		}

		/// <summary>Removes the member with the missions they host and their help on the others.</summary>
		public void Leave(int uid)
		{
			Members.Remove(uid);
			Missions.RemoveAll(m => m.Host == uid);
			Missions.ForEach(m => m.Participants.RemoveAll(p => p.Uid == uid));
		}
	}

	public class GuildMember
	{
		public int Uid;
		public string Role;
		public int JoinDateline;
		/// <summary>Coins invested, by building key, and their sum.</summary>
		public Dictionary<string, long> Contribution = new Dictionary<string, long>();
		public long TotalContribution;
		/// <summary>Investments made (the count of guildContribute), a mission counter.</summary>
		public int Investments;
		/// <summary>The mission counters when Day (UTC) began for this member: at joining, or at the day's first count.</summary>
		public int Day;
		public int[] DayBase = new int[4];

		/// <summary>A mission counter, ever growing: 1 hands played, 2 hands won (the table's game stats), 3 investments.</summary>
		public int Counter(int missionId, UserRecord u)
		{
			return missionId == 1 ? u.GameStat.playCount : missionId == 2 ? u.GameStat.winCount : missionId == 3 ? Investments : 0;
		}

		/// <summary>A mission counter since the day began for this member.</summary>
		public int OfDay(int missionId, UserRecord u)
		{
			if (Day != GameServer.Now / 86400)
			{
				Day = GameServer.Now / 86400;
				for (int id = 1; id < DayBase.Length; id++)
				{
					DayBase[id] = Counter(id, u);
				}
			}
			return missionId < DayBase.Length ? Counter(missionId, u) - DayBase[missionId] : 0;
		}
	}

	public class GuildRequest
	{
		public int Id;
		public int Uid;
		public int RequestDateline;
	}

	/// <summary>The client's BuildInfo.</summary>
	public class Building
	{
		public int typeId;
		public int level;
		public long totalCoin;
	}

	/// <summary>
	/// A personal mission of the day: offered to its host until accepted, then advanced by the
	/// counters of the host and the members who assist.
	/// </summary>
	public class PersonalMission
	{
		public int Id;
		public int MissionId;
		public int Host;
		public int Day;
		public bool Accepted;
		/// <summary>Its completion has been told to the participants.</summary>
		public bool Told;
		/// <summary>The host first, then the assistants.</summary>
		public List<Participant> Participants = new List<Participant>();
	}

	public class Participant
	{
		public int Uid;
		/// <summary>The mission's counter when this participant joined.</summary>
		public int Base;
		public bool Rewarded;
	}
}
