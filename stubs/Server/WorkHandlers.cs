// Stand-in for the game's server: part-time work ("coolie", servcfg.json "coolie"). One job at a
// time: it pays its coin_per_minute, plus the effect of the work's skill (the skill its company
// upgrades ask for), for each minute worked until its duration is up, and every EventSeconds worked
// brings an event with a bonus. Collecting early pays the minutes worked so far. A company, once
// opened, fills its coin pool by itself up to its limit, at the level the user's skill allows.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The work of each type the user has touched.</summary>
		public Dictionary<int, WorkRecord> Works = new Dictionary<int, WorkRecord>();
	}

	public class WorkRecord
	{
		/// <summary>The job: its start (0 with none), length in seconds, pay a minute and events.</summary>
		public int Start;
		public int Expires;
		public int CoinPerMinute;
		public List<WorkEventRecord> Events = new List<WorkEventRecord>();
		public int CompanyLevel;
		public long CoinPool;
		public int PoolDateline;
	}

	/// <summary>The client's WorkEvent.</summary>
	public class WorkEventRecord
	{
		public int eventId;
		public int coin;
		public int dateline;
	}

	public class WorkHandlers : IHandlerArea
	{
		public const int EventSeconds = 7200;
		/// <summary>The bonus of an event, by work type: the ranges the client's check-out view names.</summary>
		static readonly int[][] EventCoin = { null, new[] { 300, 1500 }, new[] { 500, 2500 }, new[] { 1000, 4200 } };
		static readonly Random random = new Random();

		public void Register(GameServer server)
		{
			// WorkReq{typeId, duration} → {}: starts a job when none is under way.
			server.Handle("coolieWork", (s, req) =>
			{
				UserRecord u = s.User;
				int typeId = req.Get<int>("typeId");
				int duration = req.Get<int>("duration");
				lock (u)
				{
					JToken cfg = Cfg(server, typeId);
					if (duration <= 0 || duration > 86400)
					{
						throw new GameError("COOLIE_DURATION_INVALID", "duration " + duration);
					}
					if (u.Works.Values.Any(w => w.Start != 0))
					{
						throw new GameError("COOLIE_WORKING", "a job is under way");
					}
					WorkRecord work = Work(u, typeId);
					SkillState skill = SkillHandlers.Skills(server, u).FirstOrDefault(k => k.typeId == SkillType(cfg));
					JToken skillCfg = skill == null ? null : SkillHandlers.Level(server, skill.typeId, skill.level);
					work.Start = GameServer.Now;
					work.Expires = duration;
					work.CoinPerMinute = (int)cfg["coin_per_minute"] + (skillCfg == null ? 0 : (int)skillCfg["effect"]);
					work.Events.Clear();
					return new object();
				}
			});

			// WorkRewardReq{typeId} → {result:{coin}}: the pay and events of the job, which ends.
			server.Handle("coolieReward", (s, req) =>
			{
				UserRecord u = s.User;
				int typeId = req.Get<int>("typeId");
				lock (u)
				{
					Cfg(server, typeId);
					WorkRecord work = Work(u, typeId);
					if (work.Start == 0)
					{
						throw new GameError("COOLIE_NOT_WORKING", "no job of type " + typeId);
					}
					int coin = Pay(work) + Events(work, typeId).Sum(e => e.coin);
					u.Coin += coin;
					work.Start = 0;
					work.Events.Clear();
					return new { result = new { coin } };
				}
			});

			// CompanyUpgradeReq{typeId} → {result:{level, coinPool}}: opens the company or raises it a
			// level, for the skill level and coins its next level asks.
			server.Handle("coolieCompanyUpgrade", (s, req) =>
			{
				UserRecord u = s.User;
				int typeId = req.Get<int>("typeId");
				lock (u)
				{
					JToken cfg = Cfg(server, typeId);
					WorkRecord work = Work(u, typeId);
					Fill(server, u, typeId, work);
					JToken current = Company(cfg, work.CompanyLevel);
					JToken next = Company(cfg, work.CompanyLevel + 1) ?? throw new GameError("COOLIE_COMPANY_MAX_LEVEL", "the company is at its top level");
					int skillLevel = (int)next["upgrade"]["skillLevel"];
					if (skillLevel == 0 && current != null)
					{
						skillLevel = (int)current["upgrade"]["skillLevel"];
					}
					if (SkillLevel(server, u, cfg) < skillLevel)
					{
						throw new GameError("COOLIE_SKILL_LEVEL", "skill level " + skillLevel + " needed");
					}
					u.Pay((int)next["upgrade"]["coin"], 0);
					work.CompanyLevel++;
					work.PoolDateline = GameServer.Now;
					return new { result = new { level = work.CompanyLevel, coinPool = work.CoinPool } };
				}
			});

			// CompanyRewardReq{typeId} → {result: coins}: empties the company's pool.
			server.Handle("coolieCompanyReward", (s, req) =>
			{
				UserRecord u = s.User;
				int typeId = req.Get<int>("typeId");
				lock (u)
				{
					Cfg(server, typeId);
					WorkRecord work = Work(u, typeId);
					Fill(server, u, typeId, work);
					if (work.CoinPool == 0)
					{
						throw new GameError("COOLIE_POOL_EMPTY", "the company has made nothing yet");
					}
					int coin = (int)work.CoinPool;
					u.Coin += coin;
					work.CoinPool = 0;
					return new { result = coin };
				}
			});
		}

		/// <summary>The client's WorkInfos: every work type of the config, with its job and company.</summary>
		public static object Info(GameServer server, UserRecord u)
		{
			lock (u)
			{
				List<object> workinfos = new List<object>();
				foreach (JProperty type in server.ServCfg["coolie"]["list"].Children<JProperty>())
				{
					int typeId = int.Parse(type.Name);
					WorkRecord work = Work(u, typeId);
					Fill(server, u, typeId, work);
					object coolieInfo = work.Start == 0 ? null : new
					{
						coin = Pay(work),
						startDateline = work.Start,
						expires = work.Expires,
						lastUpdateDateline = Math.Min(GameServer.Now, work.Start + work.Expires),
						events = Events(work, typeId),
					};
					var company = new { level = work.CompanyLevel, coinPool = work.CoinPool, levelLimit = LevelLimit(server, u, type.Value) };
					workinfos.Add(new { typeId, coolieInfo, company });
				}
				return new { workinfos, dateline = GameServer.Now };
			}
		}

		static JToken Cfg(GameServer server, int typeId)
		{
			return server.ServCfg["coolie"]["list"][typeId.ToString()] ?? throw new GameError("COOLIE_NOT_FOUND", "no work of type " + typeId);
		}

		static WorkRecord Work(UserRecord u, int typeId)
		{
			if (!u.Works.TryGetValue(typeId, out WorkRecord work))
			{
				u.Works[typeId] = work = new WorkRecord();
			}
			return work;
		}

		/// <summary>The pay of the minutes worked, up to the job's end.</summary>
		static int Pay(WorkRecord work)
		{
			int worked = Math.Min(GameServer.Now - work.Start, work.Expires);
			return worked / 60 * work.CoinPerMinute;
		}

		/// <summary>The job's events, one for each EventSeconds worked, drawn as their time comes.</summary>
		static List<WorkEventRecord> Events(WorkRecord work, int typeId)
		{
			int worked = Math.Min(GameServer.Now - work.Start, work.Expires);
			while (work.Events.Count < worked / EventSeconds)
			{
				int[] range = EventCoin[Math.Min(typeId, EventCoin.Length - 1)] ?? EventCoin[1];
				int id = work.Events.Count + 1;
				work.Events.Add(new WorkEventRecord { eventId = id, coin = random.Next(range[0], range[1] + 1), dateline = work.Start + id * EventSeconds });
			}
			return work.Events;
		}

		/// <summary>The company levels of the config, by level.</summary>
		static JToken Company(JToken cfg, int level)
		{
			return cfg["company"].Children<JProperty>().Select(p => p.Value).FirstOrDefault(c => (int)c["level"] == level);
		}

		/// <summary>The skill a work's company asks for (the same on every level).</summary>
		static int SkillType(JToken cfg)
		{
			return cfg["company"].Children<JProperty>().Select(p => (int)p.Value["upgrade"]["skillType"]).FirstOrDefault();
		}

		static int SkillLevel(GameServer server, UserRecord u, JToken cfg)
		{
			int skillType = SkillType(cfg);
			return SkillHandlers.Skills(server, u).FirstOrDefault(k => k.typeId == skillType)?.level ?? 0;
		}

		/// <summary>The top company level whose skill level the user has.</summary>
		static int LevelLimit(GameServer server, UserRecord u, JToken cfg)
		{
			int skillLevel = SkillLevel(server, u, cfg);
			return cfg["company"].Children<JProperty>().Select(p => p.Value)
				.Where(c => (int)c["upgrade"]["skillLevel"] <= skillLevel).Select(c => (int)c["level"]).DefaultIfEmpty(0).Max();
		}

		/// <summary>Adds to the company's pool the coins of the whole minutes since it was last filled.</summary>
		static void Fill(GameServer server, UserRecord u, int typeId, WorkRecord work)
		{
			JToken cfg = Cfg(server, typeId);
			JToken company = Company(cfg, Math.Min(work.CompanyLevel, LevelLimit(server, u, cfg)));
			int minutes = (GameServer.Now - work.PoolDateline) / 60;
			if (work.CompanyLevel == 0 || company == null || minutes <= 0)
			{
				return;
			}
			work.CoinPool = Math.Min((long)company["coin_limit"], work.CoinPool + (long)minutes * (int)company["coin_per_minute"]);
			work.PoolDateline += minutes * 60;
		}
	}
}
