// Stand-in for the game's server: the rankings (rankList), worked out from the users' records when
// asked. Each place's lastRank is the one the user had when the ranking was last listed.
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
			// RankListReq{id} → {result:{list:[RankRoleVo], myRankData}}; no guild is ranked here.
			server.Handle("rankList", (s, req) =>
			{
				int id = req.Get<int>("id");
				if (id == Guild)
				{
					return new { result = new { list = new JArray(), myRankData = (object)null } };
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
