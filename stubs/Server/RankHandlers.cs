// Stand-in for the game's server: the rankings (rankList), worked out from the users' records (and
// the guilds) when asked. Each place's lastRank is the one it had when the ranking was last listed.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class RankHandlers : IHandlerArea
	{
		/// <summary>Places listed.</summary>
		public const int Size = 50;
		/// <summary>The client's enRankTab.</summary>
		public const int Rich = 1, Win = 2, Popularity = 3, Guild = 4, Strength = 5, Level = 6;

		/// <summary>The places of the last listing of each ranking: uid → rank.</summary>
		readonly Dictionary<int, Dictionary<int, int>> lastRanks = new Dictionary<int, Dictionary<int, int>>();

		public void Register(GameServer server)
		{
			// RankListReq{id} → {result:{list:[RankRoleVo or, for the guilds, RankGuildVo], myRankData}}.
			server.Handle("rankList", (s, req) =>
			{
				int id = req.Get<int>("id");
				if (id == Guild)
				{
					return new { result = GuildRanks(server, s.Uid) };
				}
				Func<UserRecord, int> value = Value(id) ?? throw new GameError("RANK_NOT_FOUND", "no ranking " + id);
				List<UserRecord> users = server.Users.All().OrderByDescending(u => { lock (u) { return value(u); } }).ThenBy(u => u.Uid).Take(Size).ToList();
				lock (lastRanks)
				{
					if (!lastRanks.TryGetValue(id, out Dictionary<int, int> last))
					{
						lastRanks[id] = last = new Dictionary<int, int>();
					}
					var list = users.Select((u, i) => new
					{
						rankId = id,
						roleId = u.Uid.ToString(),
						value = value(u),
						lastRank = last.TryGetValue(u.Uid, out int lastRank) ? lastRank : 0,
						rank = i + 1,
						profile = u.Profile(server),
					}).ToList();
					lastRanks[id] = list.ToDictionary(p => int.Parse(p.roleId), p => p.rank);
					return new { result = new { list, myRankData = list.FirstOrDefault(p => p.roleId == s.Uid.ToString()) } };
				}
			});
		}

		/// <summary>The guilds in the guild area's order (the coins invested), each with its level as the value.</summary>
		object GuildRanks(GameServer server, int uid)
		{
			lock (server.Guilds)
			{
				lock (lastRanks)
				{
					Dictionary<int, int> last = lastRanks.TryGetValue(Guild, out Dictionary<int, int> ranks) ? ranks : new Dictionary<int, int>();
					var list = GuildHandlers.Ranked(server.Guilds).Take(Size).Select((g, i) => new
					{
						rankId = Guild,
						roleId = g.Gid,
						value = g.Level,
						lastRank = last.TryGetValue(g.Gid, out int lastRank) ? lastRank : 0,
						rank = i + 1,
						profile = Profile(server, g, i + 1),
					}).ToList();
					lastRanks[Guild] = list.ToDictionary(p => p.roleId, p => p.rank);
					int gid = server.Guilds.OfUser(uid)?.Gid ?? 0;
					return new { list, myRankData = list.FirstOrDefault(p => p.roleId == gid) };
				}
			}
		}

		/// <summary>The guild's profile; its row names the guild by the leader's guildName.</summary>
		static JObject Profile(GameServer server, Guild g, int rank)
		{
			JObject profile = JObject.FromObject(GuildHandlers.Profile(server, g, rank));
			profile["leaderProfile"]["guildName"] = g.Name;
			return profile;
		}

		/// <summary>What a ranking counts; the level ranking adds up the levels of the user's roles.</summary>
		static Func<UserRecord, int> Value(int id)
		{
			switch (id)
			{
				case Rich: return u => u.Coin;
				case Win: return u => u.GameStat.winCount;
				case Popularity: return u => u.GiftPoint;
				case Strength: return u => u.Trophy;
				case Level: return u => u.Roles.Values.Sum(r => r.level);
				default: return null;
			}
		}
	}
}
