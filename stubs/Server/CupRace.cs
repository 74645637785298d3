// Stand-in for the game's server: the cup race in its plainest working form. Each race of the
// config's cupRace.race runs for three UTC days from its ticket's startDayOfWeek: the knockout
// (sign-up and play all day), then the seed race and the final, each played from noon, the top
// lists taking bets before it. Between races the cup is closed and shows the last final's ranks.
// The entrants are the users who sign up and a field of stand-in users entered when the race is
// first asked for; they play for the race's score at cup tables (Table.cs). When a stage begins,
// the best riseInRank of the last one by score go on; finalists play for platinum (goldScore) a
// limited number of times, and when the race closes the bets on the champion are paid at their odds.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	/// <summary>One user's part in a race, the client's CupRaceMyInfo.</summary>
	public class CupEntrant
	{
		public int Uid;
		/// <summary>The last stage reached: knockoutRace from the sign-up, then seedRace or finalRace.</summary>
		public string Status = "knockoutRace";
		public int Score;
		public int GoldScore;
		/// <summary>Sponsorships taken in the stage, and hands entered in the final.</summary>
		public int AidUsed;
		public int FinalPlays;
	}

	/// <summary>A message on an entrant's board.</summary>
	public class CupMessage
	{
		public int Id;
		public int Host;
		public int Author;
		public string Text;
		public int Dateline;
		public HashSet<int> Likes = new HashSet<int>();
	}

	public class CupRace
	{
		/// <summary>The stages by index, as the client names them.</summary>
		public static readonly string[] Stages = { "knockoutRace", "seedRace", "finalRace", "closed" };
		public const int Knockout = 0, Seed = 1, Final = 2, Closed = 3;
		/// <summary>Score an entrant starts with, and platinum a finalist starts with.</summary>
		public const int StartScore = 1000;
		/// <summary>Stand-in users entered in each race.</summary>
		public const int Field = 12;
		/// <summary>The cup tables' bet: score (platinum in the final) a card left.</summary>
		public const int Bet = 10;

		/// <summary>The races each server has run; their lock guards all cup state.</summary>
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameServer, List<CupRace>> races = new System.Runtime.CompilerServices.ConditionalWeakTable<GameServer, List<CupRace>>();

		public readonly int TypeId;
		/// <summary>The Unix day of the knockout.</summary>
		public readonly int StartDay;
		public readonly JToken Cfg;
		public readonly Dictionary<int, CupEntrant> Entrants = new Dictionary<int, CupEntrant>();
		/// <summary>Coins bet, by bettor and then by the finalist bet on.</summary>
		public readonly Dictionary<int, Dictionary<int, int>> Guesses = new Dictionary<int, Dictionary<int, int>>();
		public readonly List<CupMessage> Messages = new List<CupMessage>();
		/// <summary>Cup tables still taking seats.</summary>
		public readonly List<Table> Tables = new List<Table>();
		/// <summary>The stage whose entry has been applied.</summary>
		int applied;

		CupRace(GameServer server, int typeId, int startDay)
		{
			TypeId = typeId;
			StartDay = startDay;
			Cfg = server.ServCfg["cupRace"]["race"][typeId.ToString()];
			for (int i = 0; i < Field; i++)
			{
				UserRecord bot = server.Users.NewBot("cup-");
				Entrants[bot.Uid] = new CupEntrant { Uid = bot.Uid, Score = StartScore };
			}
		}

		/// <summary>The lock of the server's cup state.</summary>
		public static object Sync(GameServer server) => races.GetOrCreateValue(server);

		/// <summary>
		/// The race running now, entered at its first asking, or null while the cup is closed; every
		/// race is brought up to its stage first.
		/// </summary>
		public static CupRace Current(GameServer server)
		{
			List<CupRace> list = races.GetOrCreateValue(server);
			lock (list)
			{
				int day = GameServer.Now / 86400;
				CupRace race = null;
				foreach (JProperty type in server.ServCfg["cupRace"]["race"].Children<JProperty>())
				{
					int sinceStart = (DayOfWeek(day) - (int)type.Value["ticket"]["time"]["startDayOfWeek"] + 7) % 7;
					if (sinceStart < Closed)
					{
						int typeId = int.Parse(type.Name);
						race = list.FirstOrDefault(r => r.TypeId == typeId && r.StartDay == day - sinceStart);
						if (race == null)
						{
							list.Add(race = new CupRace(server, typeId, day - sinceStart));
						}
					}
				}
				foreach (CupRace r in list)
				{
					r.Advance(server);
				}
				return race;
			}
		}

		/// <summary>The last race that has closed, or null.</summary>
		public static CupRace LastClosed(GameServer server)
		{
			List<CupRace> list = races.GetOrCreateValue(server);
			lock (list)
			{
				return list.Where(r => r.Stage == Closed).OrderBy(r => r.StartDay).LastOrDefault();
			}
		}

		/// <summary>The start of the next day on which a race opens.</summary>
		public static int NextOpen(GameServer server)
		{
			int day = GameServer.Now / 86400 + 1;
			List<int> starts = server.ServCfg["cupRace"]["race"].Children<JProperty>().Select(t => (int)t.Value["ticket"]["time"]["startDayOfWeek"]).ToList();
			while (!starts.Contains(DayOfWeek(day)))
			{
				day++;
			}
			return day * 86400;
		}

		/// <summary>0 for Sunday, as the config's startDayOfWeek counts (Unix day 0 was a Thursday).</summary>
		static int DayOfWeek(int day) => (day + 4) % 7;

		public int Stage => Math.Min(GameServer.Now / 86400 - StartDay, Closed);

		/// <summary>The stage's play window [start, end]: the knockout's whole day, the others' afternoon.</summary>
		public int[] Window(int stage)
		{
			int day = (StartDay + stage) * 86400;
			return new[] { stage == Knockout ? day : day + 43200, day + 86399 };
		}

		public bool InWindow(int stage)
		{
			int[] window = Window(stage);
			return Stage == stage && GameServer.Now >= window[0] && GameServer.Now <= window[1];
		}

		/// <summary>The entrant still in the stage, or null.</summary>
		public CupEntrant InStage(int uid, int stage)
		{
			return Entrants.TryGetValue(uid, out CupEntrant e) && e.Status == Stages[stage] ? e : null;
		}

		static int Value(CupEntrant e, int stage) => stage == Final ? e.GoldScore : e.Score;

		/// <summary>The entrants still in the stage, best first (the lower uid first on a tie).</summary>
		public List<CupEntrant> Ranked(int stage)
		{
			return Entrants.Values.Where(e => InStage(e.Uid, stage) != null).OrderByDescending(e => Value(e, stage)).ThenBy(e => e.Uid).ToList();
		}

		/// <summary>What a seat at a cup table of the stage stakes: the entrant's score, platinum in the final.</summary>
		public int Stake(UserRecord u, int stage)
		{
			lock (Entrants)
			{
				CupEntrant e = InStage(u.Uid, stage);
				return e == null ? 0 : Value(e, stage);
			}
		}

		public void Pay(UserRecord u, int stage, int change)
		{
			lock (Entrants)
			{
				CupEntrant e = InStage(u.Uid, stage);
				if (e != null && stage == Final)
				{
					e.GoldScore += change;
				}
				else if (e != null)
				{
					e.Score += change;
				}
			}
		}

		/// <summary>The odds of a finalist: all that is bet, and the least bet on each finalist, over what is bet on this one.</summary>
		public double Odds(int uid)
		{
			int min = (int)Cfg["finalRace"]["topBet"]["minCoin"];
			int pool = Guesses.Values.Sum(g => g.Values.Sum());
			int on = Guesses.Values.Sum(g => g.TryGetValue(uid, out int coin) ? coin : 0);
			return Math.Round((pool + Ranked(Final).Count * min) / (double)(on + min), 1);
		}

		/// <summary>A row of the client's CupRaceRankInfo in the stage.</summary>
		public object RankInfo(GameServer server, CupEntrant e, int stage, int rank)
		{
			return new { uid = e.Uid, rank, score = e.Score, goldScore = e.GoldScore, value = Value(e, stage), odds = stage == Final ? Odds(e.Uid) : 0, profile = server.Users.Get(e.Uid).Profile(server) };
		}

		public static readonly object Blank = new { status = string.Empty, score = 0, goldScore = 0, rank = 0, riseRankScore = 0, param = 0, aidUsedNum = 0 };

		/// <summary>The client's CupRaceMyInfo of the user; Blank for one who has not signed up.</summary>
		public object Me(UserRecord u)
		{
			if (!Entrants.TryGetValue(u.Uid, out CupEntrant e))
			{
				return Blank;
			}
			int stage = Array.IndexOf(Stages, e.Status);
			List<CupEntrant> ranked = Ranked(stage);
			int rank = ranked.IndexOf(e) + 1;
			int riseRankScore = rank > 1 ? Value(ranked[rank - 2], stage) - Value(e, stage) + 1 : 0;
			return new { status = e.Status, score = e.Score, goldScore = e.GoldScore, rank, riseRankScore, param = stage == Final ? e.FinalPlays : rank, aidUsedNum = e.AidUsed };
		}

		/// <summary>
		/// Applies each stage begun since the last asking: the best riseInRank with score go on to
		/// the next stage, finalists with StartScore platinum; at the close the bets on the champion
		/// are paid at its odds. Online users hear of a change by raceRaceChange_s.
		/// </summary>
		void Advance(GameServer server)
		{
			if (applied >= Stage)
			{
				return;
			}
			for (; applied < Stage; applied++)
			{
				if (applied < Final)
				{
					int rise = (int)Cfg[Stages[applied]]["riseInRank"];
					foreach (CupEntrant e in Ranked(applied).Where(e => e.Score > 0).Take(rise))
					{
						e.Status = Stages[applied + 1];
						e.AidUsed = 0;
						e.GoldScore = applied + 1 == Final ? StartScore : 0;
					}
					continue;
				}
				CupEntrant champion = Ranked(Final).FirstOrDefault();
				if (champion != null)
				{
					double odds = Odds(champion.Uid);
					foreach (KeyValuePair<int, Dictionary<int, int>> bettor in Guesses.Where(g => g.Value.ContainsKey(champion.Uid)))
					{
						UserRecord u = server.Users.Get(bettor.Key);
						lock (u)
						{
							u.Coin += (int)(bettor.Value[champion.Uid] * odds);
						}
					}
				}
			}
			server.PushAll("raceRaceChange_s", new object());
		}
	}
}
