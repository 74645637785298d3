// Stand-in for the game's server: private rooms (customRoom*), their invitations, the hand records
// (roomHistory) and a player's profile from them (userProfile). A room is a table of Table.cs with
// its number, host and rounds (Table.CustomRoom.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class CustomRoomHandlers : IHandlerArea
	{
		/// <summary>The private rooms by number; a closed one stays until its number is asked for.</summary>
		readonly Dictionary<int, Table> rooms = new Dictionary<int, Table>();
		/// <summary>Invitations not answered yet, by id: who invited whom to which room.</summary>
		readonly Dictionary<int, (int inviter, int invitee, int roomNum)> invitations = new Dictionary<int, (int, int, int)>();
		int lastInviteId;

		public void Register(GameServer server)
		{
			// RoomCreateReq{roomType} → {result: PersonalTableRespondStatus}: the host pays for the room
			// (a coin room the config's create_coin less the talents' createCoinRoom, a host short of
			// that plus the bankruptcy min_coin filled up to it with gems, as the room window offers; a
			// score room create_gem gems), leaves any table held and sits alone at a room with a free
			// six-digit number. A coin room plays at the free zone's bet, a score room counts each card
			// as 1 and pays no coins.
			server.Handle("customRoomCreate", (s, req) =>
			{
				UserRecord u = s.User;
				string roomType = req.Get<string>("roomType");
				JToken cfg = server.ServCfg["Game"]["zone_custom_" + (roomType == Table.CustomCoin ? "coin" : "score")];
				bool coinRoom = roomType == Table.CustomCoin;
				int cost = coinRoom ? (int)cfg["create_coin"] - CreateCoinRoomTalent(server, u) : (int)cfg["create_gem"];
				lock (u)
				{
					if (coinRoom)
					{
						StoreHandlers.PayCoins(server, u, cost, (int)server.ServCfg["User"]["Bankruptcy"]["min_coin"]);
					}
					else
					{
						u.Pay(0, cost);
					}
				}
				u.Table?.Leave(u);
				Table table = coinRoom ? new Table(server, roomType, 1, (int)Table.ZoneCfg(server, 1)["bet"]) : new Table(server, Table.CustomScore, 0, 1) { Pay = (x, change) => { } };
				table.HostUid = u.Uid;
				table.MaxRound = (int)cfg["max_round"];
				table.Cost = cost;
				lock (rooms)
				{
					do
					{
						table.RoomNum = Random.Shared.Next(100000, 1000000);
					}
					while (rooms.TryGetValue(table.RoomNum, out Table other) && !other.Closed);
					rooms[table.RoomNum] = table;
				}
				table.Sit(u);
				return new { result = table.Status(u) };
			});

			// EnterReq{uid, roomNum} → {result: PersonalTableRespondStatus}: the user takes the first
			// free seat of the room with that number, ready, which the others hear of (playerQueue_s,
			// customRoomReady_s: the host's view offers to kick the player).
			server.Handle("customRoomEnter", (s, req) =>
			{
				UserRecord u = s.User;
				Table table = Room(req.Get<int>("roomNum")) ?? throw new GameError("CUSTOM_ROOM_NOT_FOUND", "no room " + req.Get<int>("roomNum"));
				if (u.Table != table)
				{
					u.Table?.Leave(u);
					Seat seat = table.Sit(u) ?? throw new GameError("CUSTOM_ROOM_FULL", "the room is full or playing");
					table.PushAll("customRoomReady_s", new { player = seat.Player });
				}
				return new { result = table.Status(u) };
			});

			// InviteReq{uid, roomNum} → {result}: true when the inviter sits in that room and the
			// invitee is online, who then hears of it (customRoomInvite_s).
			server.Handle("customRoomInvite", (s, req) =>
			{
				UserRecord u = s.User;
				int uid = req.Get<int>("uid");
				int roomNum = req.Get<int>("roomNum");
				Table table = Room(roomNum);
				if (table == null || table.SeatOf(u) == null || !server.IsOnline(uid))
				{
					return new { result = false };
				}
				int inviteId;
				lock (invitations)
				{
					inviteId = ++lastInviteId;
					invitations[inviteId] = (u.Uid, uid, roomNum);
				}
				server.Push(uid, "customRoomInvite_s", new { inviteId, uid = u.Uid, profile = u.Profile(server), roomType = table.RoomType });
				return new { result = true };
			});

			// InviteResponeReq{inviteId, agree} → {result: {roomNum}}: the inviter hears the answer
			// (customRoomInviteResponse_s); roomNum is the room's when the invitee agreed and it is
			// still open, else 0. The invitee then enters it with customRoomEnter.
			server.Handle("customRoomInviteResponse", (s, req) =>
			{
				UserRecord u = s.User;
				bool agree = req.Get<bool>("agree");
				(int inviter, int invitee, int roomNum) invitation;
				lock (invitations)
				{
					if (!invitations.Remove(req.Get<int>("inviteId"), out invitation) || invitation.invitee != u.Uid)
					{
						return new { result = new { roomNum = 0 } };
					}
				}
				server.Push(invitation.inviter, "customRoomInviteResponse_s", new { uid = u.Uid, agree, profile = u.Profile(server) });
				return new { result = new { roomNum = agree && Room(invitation.roomNum) != null ? invitation.roomNum : 0 } };
			});

			// KickReq{uid, roomNum} → {result}: the host of that room sends the player away before the
			// first hand; false otherwise.
			server.Handle("customRoomKick", (s, req) =>
			{
				Table table = Room(req.Get<int>("roomNum"));
				return new { result = table != null && table.Kick(s.User, req.Get<int>("uid")) };
			});

			// null → {status}: the host starts the room; the hands follow with customRoomStart_s.
			server.Handle("customRoomStart", (s, req) =>
			{
				UserRecord u = s.User;
				Table table = u.Table ?? throw new GameError("NOT_IN_ROOM", "not seated at a table");
				table.StartRoom(u);
				return new { status = table.Status(u) };
			});

			// RoomHistoryReq{roomType} → {result}: the user's records of match rooms, newest first, or
			// of score rooms, oldest first (the score list shows them the other way round).
			server.Handle("roomHistory", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					return new { result = req.Get<string>("roomType") == Table.MatchRoom ? Enumerable.Reverse(u.MatchRooms).ToList() : u.ScoreRooms.ToList() };
				}
			});
		}

		/// <summary>The open room with that number, or null.</summary>
		Table Room(int roomNum)
		{
			lock (rooms)
			{
				return rooms.TryGetValue(roomNum, out Table table) && !table.Closed ? table : null;
			}
		}

		/// <summary>
		/// The coins off a coin room that the talents in the user's grids give (the client's
		/// createCoinRoom, effect 6), after the roles are refreshed as the talent grid refreshes them
		/// (a role run out is replaced, with its ROLE_UPDATE push).
		/// </summary>
		static int CreateCoinRoomTalent(GameServer server, UserRecord u)
		{
			lock (u)
			{
				RoleHandlers.Refresh(server, u);
				return SkillHandlers.TalentValue(server, u, 6);
			}
		}
	}
}
