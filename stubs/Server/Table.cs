// Stand-in for the game's server: one card table and its hands, run as the client expects of its
// server (notes/protocol.md 5.1). A table is created with its room type, zone and bet, takes its
// seats (players, and bots: stand-in users of the server) and is started on demand, so the classic
// queue, private rooms and cup tables all run their hands here. Every change happens under the
// table's lock; the table's one timer (a bot's move, a player's deadline, the next hand) runs under
// it too. Seats are 1..4 and play goes 1→2→3→4→1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class Seat
	{
		/// <summary>The seat's number, 1..4.</summary>
		public int Player;
		public UserRecord User;
		/// <summary>The seat's cards, lowest first.</summary>
		public List<Card> Hand = new List<Card>();
		public bool Ready;
		/// <summary>Wants the next hand at this table.</summary>
		public bool Next;
		/// <summary>Coins won (or lost) at this table so far.</summary>
		public int Accumulated;

		public bool IsBot => User.IsBot;
	}

	public partial class Table
	{
		public const string MatchRoom = "match_room";
		/// <summary>Bots move this many milliseconds after their turn comes (a random delay in the range); tests shorten it.</summary>
		public static int BotDelayMin = 500, BotDelayMax = 1000;
		/// <summary>Milliseconds the client spends on its deal animation before the first move of a hand.</summary>
		public static int DealDelay = 4000;
		/// <summary>Seconds each seat has to ask for the next hand.</summary>
		public const int NextTimeout = 30;
		/// <summary>Milliseconds between a reply and the hand it starts, so the reply comes first.</summary>
		const int ReplyGap = 200;
		static readonly object botSync = new object();

		readonly object sync = new object();
		readonly GameServer server;
		readonly Seat[] seats = new Seat[4];
		Timer timer;
		int timerStep;
		int hands;
		int turn;
		int deadline;
		int winner;
		bool isFirst;
		string firstRule;
		PlayerMeld lastMeld = new PlayerMeld { meld = B2Rules.Pass() };
		List<PlayerMeld> history = new List<PlayerMeld>();
		Multiple multiple = new Multiple();

		public Table(GameServer server, string roomType, int zone, int bet)
		{
			this.server = server;
			RoomType = roomType;
			Zone = zone;
			Bet = bet;
		}

		/// <summary>match_room, custom_coin, custom_score or cupRace_room: the client's room types.</summary>
		public string RoomType { get; }
		public int Zone { get; }
		public int Bet { get; }
		/// <summary>queueing, waiting, start, request_move or end: the client's table states.</summary>
		public string State { get; private set; } = "queueing";
		public bool Closed { get; private set; }
		/// <summary>What the seats stake and how a hand pays it: coins, unless the room keeps a score of its own (a cup's, with Floor 1).</summary>
		public Func<UserRecord, int> Balance = u => u.Coin;
		public Action<UserRecord, int> Pay = (u, change) => u.Coin += change;
		/// <summary>The least a seat must keep not to be bankrupt; null for the config's bankruptcy line.</summary>
		public int? Floor;
		/// <summary>The config's bankruptcy line: coins under it are bankrupt (0 without one).</summary>
		int BankruptcyLine => (int?)server.ServCfg?["User"]?["Bankruptcy"]?["min_coin"] ?? 0;

		public List<Seat> Seats
		{
			get { lock (sync) { return seats.Where(s => s != null).ToList(); } }
		}

		public Seat SeatOf(UserRecord user)
		{
			lock (sync)
			{
				return seats.FirstOrDefault(s => s != null && s.User == user);
			}
		}

		/// <summary>The zone's row of the server config (min_coin, max_coin, bet), or null.</summary>
		public static JToken ZoneCfg(GameServer server, int zone) => server.ServCfg?["Game"]?["zone"]?[zone.ToString()];

		/// <summary>The client's range rule: at least min_coin, and at most max_coin unless that is 0.</summary>
		public static bool InZone(JToken zone, int coin)
		{
			int max = (int)zone["max_coin"];
			return coin >= (int)zone["min_coin"] && (max <= 0 || coin <= max);
		}

		/// <summary>
		/// Seats the user at the first free seat while the table is still filling, telling the seats
		/// already there (playerQueue_s); null when it is full or playing.
		/// </summary>
		public Seat Sit(UserRecord user)
		{
			lock (sync)
			{
				int i = Array.IndexOf(seats, null);
				if (i < 0 || State != "queueing" || Closed)
				{
					return null;
				}
				Seat seat = seats[i] = new Seat { Player = i + 1, User = user, Ready = user.IsBot, Next = user.IsBot };
				user.Table = this;
				Push(seats.Where(s => s != seat), "playerQueue_s", PlayerInfo(seat));
				return seat;
			}
		}

		/// <summary>After a bot's delay, bots take the free seats and every seat is asked to get ready (waiting_s).</summary>
		public void FillAndWait()
		{
			lock (sync)
			{
				Schedule(BotDelay(), () =>
				{
					FillWithBots();
					State = "waiting";
					Push(seats, "waiting_s", new object());
				});
			}
		}

		public void FillWithBots()
		{
			lock (sync)
			{
				while (Array.IndexOf(seats, null) >= 0)
				{
					Sit(FreeBot());
				}
			}
		}

		/// <summary>playerReady: the hand starts once every seat is ready.</summary>
		public void Ready(UserRecord user)
		{
			lock (sync)
			{
				Seat seat = SeatOf(user);
				if (seat != null)
				{
					seat.Ready = true;
					if (State == "waiting" && seats.All(s => s != null && s.Ready))
					{
						Schedule(ReplyGap, Start);
					}
				}
			}
		}

		/// <summary>
		/// Deals a shuffled deck to the four seats (start_s, each player seeing only their own 13
		/// cards) and asks the leader to move: the holder of 3♦ at the table's first hand, the last
		/// hand's winner after that.
		/// </summary>
		public void Start()
		{
			lock (sync)
			{
				List<Card> deck = (from suit in Enumerable.Range(1, 4) from rank in Enumerable.Range(1, 13) select new Card(suit, rank)).OrderBy(c => Random.Shared.Next()).ToList();
				for (int i = 0; i < 4; i++)
				{
					Seat seat = seats[i];
					seat.Hand = deck.Skip(i * 13).Take(13).OrderBy(c => c.Value).ToList();
					seat.Ready = seat.Next = seat.IsBot;
					lock (seat.User)
					{
						seat.User.SkillOpen = false;
					}
				}
				history = new List<PlayerMeld>();
				multiple = new Multiple();
				lastMeld = new PlayerMeld { meld = B2Rules.Pass() };
				firstRule = hands++ == 0 ? "rank3" : "winer";
				turn = firstRule == "rank3" ? seats.First(s => s.Hand.Contains(B2Rules.FirstCard)).Player : winner;
				isFirst = true;
				deadline = Deadline();
				State = "start";
				foreach (Seat seat in seats.Where(s => !s.IsBot))
				{
					server.Push(seat.User.Uid, IsCustom ? "customRoomStart_s" : "start_s", new { status = Status(seat.User) });
				}
				State = "request_move";
				RequestMove(turn);
			}
		}

		/// <summary>The client's ClassicTableRespondStatus as the user sees the table.</summary>
		public JObject Status(UserRecord viewer)
		{
			lock (sync)
			{
				Seat me = SeatOf(viewer);
				return WithRoom(JObject.FromObject(new
				{
					state = State,
					bet = Bet,
					exp = 0,
					zone = Zone,
					multiple,
					players = seats.Where(s => s != null).Select(PlayerInfo).ToList(),
					stateData = StateData(),
					history,
					me = new { player = me.Player, doubleExp = viewer.DoubleExp > GameServer.Now, countCard = viewer.CountCard > GameServer.Now, historyRecord = viewer.HistoryRecord > GameServer.Now, highLevelAiAuto = viewer.HighLevelAiAuto > GameServer.Now, cards = me.Hand },
					enemys = EnemyHandlers.Pairs(seats.Where(s => s != null).Select(s => s.User)),
				}));
			}
		}

		/// <summary>playerMove: the seat's play or pass, refused when it is out of turn or breaks the rules.</summary>
		public void Move(UserRecord user, string type, List<Card> cards)
		{
			lock (sync)
			{
				Seat seat = SeatOf(user);
				if (seat == null || State != "request_move" || seat.Player != turn)
				{
					throw new GameError("NOT_YOUR_TURN", "not this seat's turn");
				}
				Meld meld = type == "pass" ? B2Rules.Pass() : B2Rules.Classify(cards);
				string refusal = meld == null || meld.type != type ? "the cards form no " + type : Refusal(seat, meld);
				if (refusal != null)
				{
					throw new GameError("INVALID_MOVE", refusal);
				}
				Play(seat, meld);
			}
		}

		/// <summary>
		/// playerRequestNext: the seat's choice is told to all (requestNext_s); a seat that declines, or
		/// whose coins left the zone, leaves with roomEnd_s, and once every seat wants it the next hand
		/// is dealt.
		/// </summary>
		public void RequestNext(UserRecord user, bool next)
		{
			lock (sync)
			{
				Seat seat = SeatOf(user);
				if (seat == null || State != "end")
				{
					return;
				}
				JToken zone = ZoneCfg(server, Zone);
				bool stays = next && (RoomType != MatchRoom || zone == null || InZone(zone, user.Coin));
				Push(seats, "requestNext_s", new { player = seat.Player, next = stays });
				if (!stays)
				{
					// After the reply: the client takes a room end that follows its request as the cue to queue anew.
					Task.Delay(ReplyGap).ContinueWith(_ =>
					{
						lock (sync)
						{
							if (seat.User == user)
							{
								Drop(seat, next ? "coin" : "leave");
							}
						}
					});
					return;
				}
				seat.Next = true;
				StartWhenAllNext();
			}
		}

		/// <summary>playerExitRoom: the seat goes to a bot, or the table closes when no player is left.</summary>
		public void Leave(UserRecord user)
		{
			lock (sync)
			{
				Seat seat = SeatOf(user);
				if (seat != null && !LeaveRoom(seat))
				{
					Vacate(seat);
				}
			}
		}

		/// <summary>Sends a push to every player at the table.</summary>
		public void PushAll(string action, object payload)
		{
			lock (sync)
			{
				Push(seats, action, payload);
			}
		}

		void Push(IEnumerable<Seat> to, string action, object payload)
		{
			foreach (Seat seat in to.Where(s => s != null && !s.IsBot))
			{
				server.Push(seat.User.Uid, action, payload);
			}
		}

		object PlayerInfo(Seat seat)
		{
			return new { player = seat.Player, cardCount = seat.Hand.Count, profile = seat.User.Profile(server), currency = Balance(seat.User), ready = seat.Ready, isBot = seat.IsBot, cardFitting = 0, entryShow = 0 };
		}

		/// <summary>The client's StateDataVo; timeout is the absolute deadline.</summary>
		object StateData()
		{
			return new { player = turn, isFirst, restrictRank3 = isFirst && firstRule == "rank3", lastMeld, timeout = deadline, firstRule };
		}

		int Deadline()
		{
			int passTimeout = (int?)server.ServCfg?["Game"]?["room"]?["pass_timeout"] ?? 15;
			return GameServer.Now + passTimeout + (isFirst ? DealDelay / 1000 : 0);
		}

		static int BotDelay() => Random.Shared.Next(BotDelayMin, BotDelayMax + 1);

		/// <summary>Asks the seat to move (requestMove_s): a bot plays after its delay, a player who lets the deadline pass is played for.</summary>
		void RequestMove(int player)
		{
			turn = player;
			deadline = Deadline();
			Push(seats, "requestMove_s", StateData());
			Seat seat = seats[player - 1];
			int dealDelay = isFirst ? DealDelay : 0;
			if (seat.IsBot)
			{
				Schedule(dealDelay + BotDelay(), () => Play(seat, PlainMove(seat)));
			}
			else
			{
				Schedule((deadline - GameServer.Now + 1) * 1000, () => Play(seat, Leading(seat) ? PlainMove(seat) : B2Rules.Pass()));
			}
		}

		bool Leading(Seat seat) => lastMeld.player == 0 || lastMeld.player == seat.Player;

		/// <summary>Why the seat may not make this play now, or null when it may (the rules of the client's B2Rule and CommonTableMediator.SendMove).</summary>
		string Refusal(Seat seat, Meld meld)
		{
			Card highest = seat.Hand[seat.Hand.Count - 1];
			bool nextHoldsOne = seats[seat.Player % 4].Hand.Count == 1;
			if (meld.type == "pass")
			{
				if (Leading(seat))
				{
					return "the leader may not pass";
				}
				List<Card> last = lastMeld.meld.cards;
				return nextHoldsOne && last.Count == 1 && highest.Value > last[0].Value ? "the next player holds one card: beat the single" : null;
			}
			if (meld.cards.Distinct().Count() != meld.cards.Count || meld.cards.Any(c => !seat.Hand.Contains(c)))
			{
				return "cards not in hand";
			}
			if (isFirst && firstRule == "rank3" && !meld.cards.Contains(B2Rules.FirstCard))
			{
				return "the first play must hold the three of diamonds";
			}
			if (!Leading(seat) && !B2Rules.Beats(meld, lastMeld.meld))
			{
				return "the play does not beat the last one";
			}
			if (nextHoldsOne && meld.cards.Count == 1 && !meld.cards[0].Equals(highest))
			{
				return "the next player holds one card: play your highest single";
			}
			return null;
		}

		/// <summary>The plain play: the lowest one the rules allow (a single when leading), or a pass.</summary>
		Meld PlainMove(Seat seat)
		{
			IEnumerable<Meld> melds = B2Rules.Melds(seat.Hand, Leading(seat) ? 1 : lastMeld.meld.cards.Count);
			return melds.Where(m => Refusal(seat, m) == null).OrderBy(B2Rules.Rank).FirstOrDefault() ?? B2Rules.Pass();
		}

		/// <summary>Makes the move and tells every seat (moved_s, the mover too); a bomb raises the multiple, an empty hand ends it.</summary>
		void Play(Seat seat, Meld meld)
		{
			seat.Hand.RemoveAll(meld.cards.Contains);
			PlayerMeld move = new PlayerMeld { player = seat.Player, meld = meld };
			history.Add(move);
			Push(seats, "moved_s", move);
			isFirst = false;
			if (meld.type != "pass")
			{
				lastMeld = move;
				if (B2Rules.IsBomb(meld))
				{
					// Each bomb counts in the hand's random multiple and adds its multiple to the
					// hand's, which the client shows as 1 + effectNum × randomMultiple.multiple.
					multiple.randomMultiple.effectNum++;
					multiple.multiple = 1 + multiple.randomMultiple.effectNum * multiple.randomMultiple.multiple;
					multiple.history.Add(new MultipleRecord { player = seat.Player, type = "bomb", subType = meld.type, multiple = multiple.randomMultiple.multiple });
					Push(seats, "randomMultiple_s", new { multiple });
					Push(seats, "multipleNotify_s", new { multiple });
				}
				if (seat.Hand.Count == 0)
				{
					End(seat);
					return;
				}
			}
			RequestMove(turn % 4 + 1);
		}

		/// <summary>
		/// Settles the hand (allMoved_s): each loser pays cards left × bet × multiple, at most all
		/// their coins, to the winner (in a score room the same counts as scores, and coins stay); the
		/// records' coins and game stats follow, and the hand's record.
		/// </summary>
		void End(Seat win)
		{
			State = "end";
			winner = win.Player;
			int bankruptcy = Floor ?? BankruptcyLine;
			Dictionary<Seat, int> change = new Dictionary<Seat, int>();
			foreach (Seat seat in seats.Where(s => s != win))
			{
				lock (seat.User)
				{
					int owed = seat.Hand.Count * Bet * multiple.multiple;
					change[seat] = -(RoomType == CustomScore ? owed : Math.Min(owed, Balance(seat.User)));
				}
			}
			change[win] = -change.Values.Sum();
			var players = new List<object>();
			foreach (Seat seat in seats)
			{
				UserRecord u = seat.User;
				int exp;
				JObject treasure;
				lock (u)
				{
					Pay(u, change[seat]);
					u.GameStat.playCount++;
					if (seat == win)
					{
						u.GameStat.winCount++;
						u.GameStat.winStreak++;
					}
					else
					{
						u.GameStat.loseCount++;
						u.GameStat.winStreak = 0;
					}
					u.LastHandWon = seat == win;
					u.LastHandCurrency = change[seat];
					u.SkillOpen = true;
					exp = Progress.HandSettled(server, u, seat == win);
					// The treasures take effect where the hand pays coins: not in a score room, nor at a cup table.
					treasure = RoomType == MatchRoom || RoomType == CustomCoin ? TreasureHandlers.HandSettled(server, u) : null;
				}
				seat.Accumulated += change[seat];
				var result = new
				{
					result = seat == win ? "win" : "lose",
					cardLeft = seat.Hand.Count,
					cardLeftMultiplier = multiple.multiple,
					cardScore = seat.Hand.Count * multiple.multiple,
					doubleExp = u.DoubleExp > GameServer.Now,
					isBankruptcy = Balance(u) < bankruptcy,
					currency = change[seat],
					exp,
					treasure,
					reward = new JArray(),
					luckySkillReward = new JArray(),
				};
				players.Add(new { player = seat.Player, cards = seat.Hand, result, accumulateCurrency = seat.Accumulated, accumulateExp = 0, resultCurrency = Balance(u), stamp = new JArray(), profile = u.Profile(server), isBot = seat.IsBot });
			}
			Push(seats, "allMoved_s", new { players, requestNext = RoundsLeft, requestNextDateline = GameServer.Now + NextTimeout, multiple });
			EnemyHandlers.HandSettled(seats, win);
			GuildHandlers.HandSettled(server, seats);
			Record(change);
			if (!RoundsLeft)
			{
				EndRoom();
				return;
			}
			foreach (Seat bot in seats.Where(s => s.IsBot))
			{
				Push(seats, "requestNext_s", new { player = bot.Player, next = true });
			}
			Schedule(NextTimeout * 1000, () =>
			{
				foreach (Seat seat in seats.Where(s => !s.IsBot && !s.Next).ToList())
				{
					Drop(seat, "timeout");
				}
				StartWhenAllNext();
			});
		}

		void StartWhenAllNext()
		{
			if (!Closed && seats.All(s => s.Next))
			{
				Schedule(ReplyGap, Start);
			}
		}

		/// <summary>The seat is vacated, then the room ends for this player (roomEnd_s).</summary>
		void Drop(Seat seat, string reason)
		{
			UserRecord user = seat.User;
			Vacate(seat);
			server.Push(user.Uid, "roomEnd_s", new { reason });
		}

		/// <summary>A bot takes the seat (and its cards), or the table closes when no player is left.</summary>
		void Vacate(Seat seat)
		{
			seat.User.Table = null;
			if (!seats.Any(s => s != null && s != seat && !s.IsBot))
			{
				Close();
				return;
			}
			seat.User = FreeBot();
			seat.User.Table = this;
			seat.Ready = seat.Next = true;
			if (State == "queueing" || State == "waiting")
			{
				Push(seats, "playerQueueExit_s", new { player = seat.Player });
				Push(seats, "playerQueue_s", PlayerInfo(seat));
			}
			if (State == "waiting" && seats.All(s => s.Ready))
			{
				Schedule(ReplyGap, Start);
			}
			if (State == "end")
			{
				StartWhenAllNext();
			}
			if (State == "request_move" && turn == seat.Player)
			{
				RequestMove(turn);
			}
		}

		/// <summary>A bot not seated anywhere, or a new one; a bot whose coins are outside the zone gets four times its minimum.</summary>
		UserRecord FreeBot()
		{
			UserRecord bot;
			lock (botSync)
			{
				bot = server.Users.All().FirstOrDefault(u => u.IsBot && u.Table == null);
				if (bot == null)
				{
					bot = server.Users.NewBot("bot-");
				}
				bot.Table = this;
			}
			JToken zone = ZoneCfg(server, Zone);
			lock (bot)
			{
				if (zone != null && !InZone(zone, bot.Coin))
				{
					int max = (int)zone["max_coin"];
					bot.Coin = max > 0 ? Math.Min(max, (int)zone["min_coin"] * 4) : (int)zone["min_coin"] * 4;
				}
			}
			return bot;
		}

		/// <summary>Runs the action under the table's lock after the delay, unless another is scheduled first or the table closes.</summary>
		void Schedule(int milliseconds, Action action)
		{
			int step = ++timerStep;
			timer?.Dispose();
			timer = new Timer(_ =>
			{
				lock (sync)
				{
					if (step != timerStep || Closed)
					{
						return;
					}
					try { action(); }
					catch (Exception e) { Console.Error.WriteLine("server stand-in: table failed: " + e); }
				}
			}, null, Math.Max(0, milliseconds), Timeout.Infinite);
		}
	}

	/// <summary>The client's Multiple: the hand's multiple and its random multiple, which bombs effect.</summary>
	public class Multiple
	{
		public int multiple = 1;
		public RandomMultiple randomMultiple = new RandomMultiple();
		public List<MultipleRecord> history = new List<MultipleRecord>();
	}

	/// <summary>The client's MultipleStruct: id names it in the client's mult_bet table.</summary>
	public class RandomMultiple
	{
		public int id = 1;
		public int effectNum;
		public int multiple = 1;
	}

	/// <summary>The client's Multiple.PlayerRecord.</summary>
	public class MultipleRecord
	{
		public int player;
		public string type;
		public string subType;
		public int multiple;
	}
}
