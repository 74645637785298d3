// Stand-in for the game's server: the cup's actions (CupRace.cs runs the race). Each is answered
// from the race running now and the user's record; a request that the stage or the entrant's state
// does not allow is refused.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class CupHandlers : IHandlerArea
	{
		/// <summary>The longest message a board takes, as CupMessageBoardView checks it.</summary>
		public const int MaxMessage = 50;

		public void Register(GameServer server)
		{
			// {} → CupRaceInfoRes{result:{typeId, status, info, me}}: the stage's dates, or while closed
			// the next opening and the last final's ranks.
			server.Handle("cupRaceInfo", (s, req) =>
			{
				lock (CupRace.Sync(server))
				{
					CupRace race = CupRace.Current(server);
					if (race == null)
					{
						CupRace last = CupRace.LastClosed(server);
						List<CupEntrant> ranked = last?.Ranked(CupRace.Final) ?? new List<CupEntrant>();
						var rank = ranked.Select((e, i) => new { value = e.GoldScore, rank = i + 1, profile = server.Users.Get(e.Uid).Profile(server) }).ToList();
						var closed = new { nextOpenDateline = CupRace.NextOpen(server), rank };
						return new { result = new { typeId = last?.TypeId ?? 0, status = "closed", info = (object)closed, me = last?.Me(s.User) ?? CupRace.Blank } };
					}
					int stage = race.Stage;
					int[] window = race.Window(stage);
					object info = stage == CupRace.Knockout
						? new { ticketEndDateline = window[1], raceDateline = window, endDateline = window[1] }
						: (object)new { raceDateline = window, endDateline = window[1] };
					return new { result = new { typeId = race.TypeId, status = CupRace.Stages[stage], info, me = race.Me(s.User) } };
				}
			});

			// {} → CupRaceSingUpRes{result: CupRaceMyInfo}: in the knockout's window, for the ticket's
			// coins; coins lacking are filled up with gems at the store's gem2coin, as CoinLessView offers.
			server.Handle("cupRaceSignUp", (s, req) =>
			{
				UserRecord u = s.User;
				lock (CupRace.Sync(server))
				{
					CupRace race = Running(server, CupRace.Knockout);
					if (race.Entrants.ContainsKey(u.Uid))
					{
						throw new GameError("CUP_RACE_SIGNED_UP", "already signed up");
					}
					lock (u)
					{
						StoreHandlers.PayCoins(server, u, (int)race.Cfg["ticket"]["coin"]);
					}
					lock (race.Entrants)
					{
						race.Entrants[u.Uid] = new CupEntrant { Uid = u.Uid, Score = CupRace.StartScore };
					}
					return new { result = race.Me(u) };
				}
			});

			// {} → CupRaceQueueRes{result: ClassicTableRespondStatus}: an entrant still in the stage, in
			// its window, with score (in the final: hands left) takes a seat at a cup table, which the
			// stage's stand-in entrants that sit nowhere fill.
			server.Handle("cupRaceQueue", (s, req) =>
			{
				UserRecord u = s.User;
				CupRace race;
				int stage;
				List<UserRecord> bots;
				lock (CupRace.Sync(server))
				{
					race = CupRace.Current(server);
					stage = race?.Stage ?? CupRace.Closed;
					CupEntrant e = race?.InStage(u.Uid, stage) ?? throw new GameError("CUP_RACE_NOT_ENTERED", "not in this stage of the cup");
					Running(server, stage);
					if (stage == CupRace.Final ? e.FinalPlays >= (int)race.Cfg["finalRace"]["timesLimit"] : e.Score <= 0)
					{
						throw new GameError("CUP_RACE_NO_SCORE", "no score or hands left");
					}
					if (stage == CupRace.Final)
					{
						e.FinalPlays++;
					}
					race.Tables.RemoveAll(t => t.Closed || t.State != "queueing");
					bots = race.Ranked(stage).Select(x => server.Users.Get(x.Uid)).Where(b => b.IsBot && b.Table == null).Take(3).ToList();
				}
				u.Table?.Leave(u);
				Table table;
				lock (race.Tables)
				{
					table = race.Tables.FirstOrDefault(t => t.Sit(u) != null);
					if (table == null)
					{
						table = new Table(server, "cupRace_room", 0, CupRace.Bet) { Floor = 1 };
						table.Balance = x => race.Stake(x, stage);
						table.Pay = (x, change) => race.Pay(x, stage, change);
						bots.ForEach(b => table.Sit(b));
						table.Sit(u);
						table.FillAndWait();
						race.Tables.Add(table);
					}
				}
				return new { result = table.Status(u) };
			});

			// {} → CupRaceAidRes{result:{score}}: an entrant still in the knockout or seed race, in its
			// window and out of score, takes the stage's next sponsorship for its gems.
			server.Handle("cupRaceAid", (s, req) =>
			{
				UserRecord u = s.User;
				lock (CupRace.Sync(server))
				{
					CupRace race = CupRace.Current(server);
					int stage = race?.Stage ?? CupRace.Closed;
					CupEntrant e = stage < CupRace.Final ? race.InStage(u.Uid, stage) : null;
					Running(server, stage);
					JToken aid = e == null || e.Score > 0 ? null : race.Cfg[CupRace.Stages[stage]]["aid"][(e.AidUsed + 1).ToString()];
					if (aid == null)
					{
						throw new GameError("CUP_RACE_AID_INVALID", "no sponsorship now");
					}
					lock (u)
					{
						u.Pay(0, (int)aid["gem"]);
					}
					lock (race.Entrants)
					{
						e.Score += (int)aid["score"];
						e.AidUsed++;
					}
					return new { result = new { score = e.Score } };
				}
			});

			// {} → CupRaceRankRes{result:{list}}: the stage's first hundred, or while closed the last final's.
			server.Handle("cupRaceScoreRank", (s, req) =>
			{
				lock (CupRace.Sync(server))
				{
					CupRace race = CupRace.Current(server) ?? CupRace.LastClosed(server);
					int stage = race == null ? CupRace.Closed : race.Stage == CupRace.Closed ? CupRace.Final : race.Stage;
					List<CupEntrant> ranked = race?.Ranked(stage).Take(100).ToList() ?? new List<CupEntrant>();
					return new { result = new { list = ranked.Select((e, i) => race.RankInfo(server, e, stage, i + 1)).ToList() } };
				}
			});

			// {} → CupRaceTopTenRes{result:{list, myGuessList}}: the finalists with their odds, and the
			// user's bets on them.
			server.Handle("cupRaceTopTen", (s, req) =>
			{
				lock (CupRace.Sync(server))
				{
					CupRace race = CupRace.Current(server);
					List<CupEntrant> ranked = race?.Ranked(CupRace.Final) ?? new List<CupEntrant>();
					var list = ranked.Select((e, i) => race.RankInfo(server, e, CupRace.Final, i + 1)).ToList();
					Dictionary<int, int> mine = race != null && race.Guesses.TryGetValue(s.Uid, out Dictionary<int, int> g) ? g : new Dictionary<int, int>();
					return new { result = new { list, myGuessList = mine.Select(b => new { topUid = b.Key, coin = b.Value }).ToList() } };
				}
			});

			// CupRaceTopGuessReq{uid, coin} → {result: true}: a bet on a finalist before the final is
			// played, the topBet's minCoin at least and its maxCoin on one finalist at most.
			server.Handle("cupRaceTopGuess", (s, req) =>
			{
				UserRecord u = s.User;
				int uid = req.Get<int>("uid");
				int coin = req.Get<int>("coin");
				lock (CupRace.Sync(server))
				{
					CupRace race = CupRace.Current(server);
					if (race?.Stage != CupRace.Final || GameServer.Now >= race.Window(CupRace.Final)[0] || race.InStage(uid, CupRace.Final) == null)
					{
						throw new GameError("CUP_RACE_BET_INVALID", "no bets on that player now");
					}
					JToken topBet = race.Cfg["finalRace"]["topBet"];
					if (!race.Guesses.TryGetValue(u.Uid, out Dictionary<int, int> mine))
					{
						race.Guesses[u.Uid] = mine = new Dictionary<int, int>();
					}
					int before = mine.TryGetValue(uid, out int bet) ? bet : 0;
					if (coin < (int)topBet["minCoin"] || before + coin > (int)topBet["maxCoin"])
					{
						throw new GameError("CUP_RACE_BET_INVALID", "the bet is out of bounds");
					}
					lock (u)
					{
						u.Pay(coin, 0);
					}
					mine[uid] = before + coin;
					return new { result = true };
				}
			});

			// CupRaceMessageBoardReq{uid} → {result:{host, messageList, likeList}}: the board of an
			// entrant of the race running now (or the last one), and the messages on it the user liked.
			server.Handle("cupRaceMessageBoard", (s, req) =>
			{
				int uid = req.Get<int>("uid");
				lock (CupRace.Sync(server))
				{
					CupRace race = CupRace.Current(server) ?? CupRace.LastClosed(server);
					if (race == null || !race.Entrants.TryGetValue(uid, out CupEntrant e))
					{
						throw new GameError("CUP_RACE_NOT_ENTERED", "not an entrant of the cup");
					}
					int stage = System.Array.IndexOf(CupRace.Stages, e.Status);
					List<CupEntrant> ranked = race.Ranked(stage);
					var host = new { uid, rank = ranked.IndexOf(e) + 1, score = stage == CupRace.Final ? e.GoldScore : e.Score, status = e.Status, profile = server.Users.Get(uid).Profile(server) };
					List<CupMessage> board = race.Messages.Where(m => m.Host == uid).ToList();
					var messageList = board.Select(m => new { message = m.Text, messageId = m.Id, profile = server.Users.Get(m.Author).Profile(server), like = m.Likes.Count, dateline = m.Dateline }).ToList();
					return new { result = new { host, messageList, likeList = board.Where(m => m.Likes.Contains(s.Uid)).Select(m => m.Id).ToList() } };
				}
			});

			// CupRaceLeaveMessageReq{uid, message} → {result:{messageId}}: on another entrant's board.
			server.Handle("cupRaceLeaveMessage", (s, req) =>
			{
				string message = req.Get<string>("message") ?? string.Empty;
				lock (CupRace.Sync(server))
				{
					return new { result = new { messageId = LeaveMessage(server, s.Uid, req.Get<int>("uid"), message) } };
				}
			});

			// CupRaceMessageLikeReq{messageId} → {}: once a message, not one's own.
			server.Handle("cupRaceMesaageLike", (s, req) =>
			{
				lock (CupRace.Sync(server))
				{
					CupRace race = CupRace.Current(server) ?? CupRace.LastClosed(server);
					CupMessage m = race?.Messages.FirstOrDefault(x => x.Id == req.Get<int>("messageId")) ?? throw new GameError("CUP_RACE_MESSAGE_INVALID", "no such message");
					if (m.Author == s.Uid || !m.Likes.Add(s.Uid))
					{
						throw new GameError("CUP_RACE_MESSAGE_INVALID", "not liked");
					}
					return new object();
				}
			});
		}

		/// <summary>Posts a message on the host's board; the new message's id.</summary>
		public static int LeaveMessage(GameServer server, int author, int hostUid, string message)
		{
			lock (CupRace.Sync(server))
			{
				CupRace race = CupRace.Current(server) ?? CupRace.LastClosed(server);
				if (race == null || !race.Entrants.ContainsKey(hostUid) || hostUid == author || message.Length == 0 || message.Length > MaxMessage)
				{
					throw new GameError("CUP_RACE_MESSAGE_INVALID", "the message is not taken");
				}
				CupMessage m = new CupMessage { Id = race.Messages.Count + 1, Host = hostUid, Author = author, Text = message, Dateline = GameServer.Now };
				race.Messages.Add(m);
				return m.Id;
			}
		}

		/// <summary>The race running now when it is in the stage and its window; refused otherwise.</summary>
		static CupRace Running(GameServer server, int stage)
		{
			CupRace race = CupRace.Current(server);
			if (race == null || !race.InWindow(stage))
			{
				throw new GameError("CUP_RACE_NOT_OPEN", "the cup is not open for that");
			}
			return race;
		}
	}
}
