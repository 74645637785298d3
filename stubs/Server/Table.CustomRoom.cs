// Stand-in for the game's server: what a private room adds to its table (Table.cs). The room has a
// six-digit number, a host and a number of rounds (hands); its status tells them. Before the first
// hand the host sends players away and a player who leaves frees the seat; the host starts it, and
// bots take the empty seats. The host leaving closes the room for all. After the last round (in a
// coin room also once the host is bankrupt) the room ends. A score room settles scores and leaves
// coins alone. Every table keeps each hand's record for its players (roomHistory): a match room's
// coins, a score room's scores by round.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public partial class Table
	{
		public const string CustomCoin = "custom_coin";
		public const string CustomScore = "custom_score";

		/// <summary>The room's number; 0 at a table that is no private room.</summary>
		public int RoomNum;
		public int HostUid;
		public int MaxRound;
		/// <summary>What the host paid for the room (coins in a coin room, gems in a score room), given back when the host closes it.</summary>
		public int Cost;

		bool IsCustom => RoomNum > 0;

		/// <summary>
		/// Another hand follows this one: always, but in a private room only while rounds are left,
		/// and in a coin room only while the host is not bankrupt (the client's HostSelfBankruptcy).
		/// </summary>
		bool RoundsLeft => !IsCustom || hands < MaxRound && (RoomType != CustomCoin || server.Users.Get(HostUid).Coin >= BankruptcyLine);

		/// <summary>The client's PersonalTableRespondStatus: the status with the room's round, host, number and type.</summary>
		JObject WithRoom(JObject status)
		{
			if (IsCustom)
			{
				status["curRound"] = hands;
				status["maxRound"] = MaxRound;
				status["hostUid"] = HostUid;
				status["roomNum"] = RoomNum;
				status["roomType"] = RoomType;
			}
			return status;
		}

		/// <summary>customRoomStart: the host starts the room; bots take the empty seats and the first hand is dealt.</summary>
		public void StartRoom(UserRecord host)
		{
			lock (sync)
			{
				if (host.Uid != HostUid || State != "queueing" || Closed)
				{
					throw new GameError("NOT_IN_ROOM", "not the host of a room still waiting");
				}
				FillWithBots();
				State = "waiting";
				Schedule(ReplyGap, Start);
			}
		}

		/// <summary>customRoomKick: the host sends a player away before the first hand (customRoomKick_s); false when that player is not seated here.</summary>
		public bool Kick(UserRecord host, int uid)
		{
			lock (sync)
			{
				Seat seat = seats.FirstOrDefault(s => s != null && s.User.Uid == uid);
				if (host.Uid != HostUid || seat == null || uid == HostUid || State != "queueing")
				{
					return false;
				}
				Unseat(seat);
				server.Push(uid, "customRoomKick_s", new object());
				return true;
			}
		}

		/// <summary>
		/// Leaving a private room: the host closes it (customRoomDissolve_s to the others, the cost
		/// back to the host), another player frees the seat before the first hand. False where the
		/// table's own leaving applies (a bot takes the seat).
		/// </summary>
		bool LeaveRoom(Seat seat)
		{
			if (!IsCustom || (seat.User.Uid != HostUid && State != "queueing"))
			{
				return false;
			}
			if (seat.User.Uid != HostUid)
			{
				Unseat(seat);
				return true;
			}
			Push(seats.Where(s => s != null && s != seat), "customRoomDissolve_s", new object());
			lock (seat.User)
			{
				if (RoomType == CustomCoin)
				{
					seat.User.Coin += Cost;
				}
				else
				{
					seat.User.Gem += Cost;
				}
			}
			Close();
			return true;
		}

		/// <summary>The seat is empty again, and the others see it go (playerQueueExit_s).</summary>
		void Unseat(Seat seat)
		{
			seats[seat.Player - 1] = null;
			seat.User.Table = null;
			Push(seats, "playerQueueExit_s", new { player = seat.Player });
		}

		/// <summary>The last round is over: the room ends for every player (roomEnd_s).</summary>
		void EndRoom()
		{
			Push(seats, "roomEnd_s", new { reason = "roundLimit" });
			Close();
		}

		/// <summary>The table closes and lets go of the users seated at it.</summary>
		void Close()
		{
			Closed = true;
			timer?.Dispose();
			foreach (Seat seat in seats.Where(s => s != null && s.User.Table == this))
			{
				seat.User.Table = null;
			}
		}

		/// <summary>The hand's record, kept by each player at a match room (MatchRoomInfo) or a score room (ScoreRoomInfo).</summary>
		void Record(Dictionary<Seat, int> change)
		{
			if (RoomType != MatchRoom && RoomType != CustomScore)
			{
				return;
			}
			var players = seats.Select(s => new { coin = change[s], score = change[s], trophy = 0, intro = new { name = s.User.Name, uid = s.User.Uid, role = s.User.Role } }).ToList();
			JObject record = JObject.FromObject(new { round = hands, dateline = GameServer.Now, players });
			foreach (Seat seat in seats.Where(s => !s.IsBot))
			{
				lock (seat.User)
				{
					(RoomType == MatchRoom ? seat.User.MatchRooms : seat.User.ScoreRooms).Add(record);
				}
			}
		}
	}
}
