// Stand-in for the game's server: the card table's actions, for the classic quick match and for
// whatever table the user sits at (Table.cs runs the hands), and the result screen's skill.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class TableHandlers : IHandlerArea
	{
		/// <summary>Classic tables still filling, which a player queueing in their zone joins.</summary>
		readonly List<Table> queue = new List<Table>();

		public void Register(GameServer server)
		{
			// The table's item buffs (ItemRecodeCardRes, ItemHistoryRecordRes, ItemHighLevelAIAutoRes): each runs on
			// from its end, or from now, for the row's seconds; the table's status tells the client while it runs.
			ItemHandlers.Uses["count_card"] = (u, row, quantity, req) => new { result = new { countCard = u.CountCard = Math.Max(u.CountCard, GameServer.Now) + (int)row["seconds"] * quantity } };
			ItemHandlers.Uses["history_record"] = (u, row, quantity, req) => new { result = new { historyRecord = u.HistoryRecord = Math.Max(u.HistoryRecord, GameServer.Now) + (int)row["seconds"] * quantity } };
			ItemHandlers.Uses["high_level_ai_auto"] = (u, row, quantity, req) => new { result = new { highLevelAiAuto = u.HighLevelAiAuto = Math.Max(u.HighLevelAiAuto, GameServer.Now) + (int)row["seconds"] * quantity } };

			// LobbyQueueReq{zone} → {result: ClassicTableRespondStatus} in state "queueing": the user
			// leaves any table still held, joins a filling table of the zone or opens one, and bots
			// take its free seats shortly (playerQueue_s each, then waiting_s).
			server.Handle("playerQueue", (s, req) =>
			{
				UserRecord u = s.User;
				int zone = req.Get<int>("zone");
				JToken cfg = Table.ZoneCfg(server, zone) ?? throw new GameError("ZONE_NOT_FOUND", "no zone " + zone);
				lock (u)
				{
					// Coins short of the zone's minimum are filled up with gems at the store's gem2coin,
					// as the client's coin-shortage window offers before it queues.
					int rate = (int?)server.ServCfg["Store"]?["gem2coin"] ?? 100;
					int fill = Math.Max(0, ((int)cfg["min_coin"] - u.Coin + rate - 1) / rate);
					if (fill > 0 && u.Gem >= fill)
					{
						u.Gem -= fill;
						u.Coin += fill * rate;
					}
					if (!Table.InZone(cfg, u.Coin))
					{
						throw new GameError("ZONE_COIN_LIMIT", $"{u.Coin} coins are outside zone {zone}");
					}
				}
				u.Table?.Leave(u);
				lock (queue)
				{
					queue.RemoveAll(t => t.Closed || t.State != "queueing");
					Table table = queue.FirstOrDefault(t => t.Zone == zone && t.Sit(u) != null);
					if (table == null)
					{
						// On a day whose buff is the bet's (the client's enDailyBuff 1), the zone's bet is raised by it, as the zone list shows.
						int bet = (int)cfg["bet"];
						DailyBuffVo buff = DailyBuffHandlers.Buff(u);
						table = new Table(server, Table.MatchRoom, zone, buff.typeId == 1 ? bet + bet * buff.param1 / 100 : bet);
						table.Sit(u);
						table.FillAndWait();
						queue.Add(table);
					}
					return new { result = table.Status(u) };
				}
			});

			server.Handle("playerReady", (s, req) =>
			{
				s.User.Table?.Ready(s.User);
				return new object();
			});

			// MsgCardSuit{type, cards} → {} after moved_s; a play out of turn or against the rules is refused.
			server.Handle("playerMove", (s, req) =>
			{
				TableOf(s).Move(s.User, req.Get<string>("type"), req.Get<List<Card>>("cards") ?? new List<Card>());
				return new object();
			});

			server.Handle("playerRequestNext", (s, req) =>
			{
				TableOf(s).RequestNext(s.User, req.Get<bool>("next"));
				return new object();
			});

			server.Handle("playerExitRoom", (s, req) =>
			{
				s.User.Table?.Leave(s.User);
				return new { result = true };
			});

			// JoinRes: the table the user is still seated at (userGet's inGame), or success false.
			server.Handle("playerJoin", (s, req) =>
			{
				Table table = s.User.Table;
				if (table == null)
				{
					return new { result = new { success = false, roomType = string.Empty, status = (object)null } };
				}
				return new { result = new { success = true, roomType = table.RoomType, status = (object)table.Status(s.User) } };
			});

			// GameStickerReq{type, value} → {}, told to every seat as sendMessage_s.
			server.Handle("playerSendMessage", (s, req) =>
			{
				Table table = TableOf(s);
				table.PushAll("sendMessage_s", new { player = table.SeatOf(s.User).Player, type = req.Get<string>("type"), value = req.Get<int>("value") });
				return new object();
			});

			// GameGiftReq{to (a seat), id, quantity}: the sender pays the gift's coins, the receiver
			// gains its gift points (the config's Gift rows), and every seat sees sendGift_s.
			server.Handle("playerSendGift", (s, req) =>
			{
				UserRecord u = s.User;
				Table table = TableOf(s);
				int id = req.Get<int>("id");
				int quantity = req.Get<int>("quantity");
				Seat to = table.Seats.FirstOrDefault(x => x.Player == req.Get<int>("to")) ?? throw new GameError("PLAYER_NOT_FOUND", "no player in that seat");
				JToken gift = server.ServCfg?["Gift"]?["list"]?[id.ToString()] ?? throw new GameError("GIFT_NOT_FOUND", "no gift " + id);
				int cost = (int)gift["coin"] * quantity;
				int points = (int)gift["gift_point"] * quantity;
				lock (u)
				{
					u.Pay(cost, 0);
				}
				int giftPoint;
				lock (to.User)
				{
					giftPoint = to.User.GiftPoint += points;
				}
				table.PushAll("sendGift_s", new { fromPlayer = table.SeatOf(u).Player, toPlayer = to.Player, giftId = id, fromPlayerCoin = u.Coin, coinChange = -cost, toPlayerGiftPoint = giftPoint, giftPointChange = points, quantity });
				return new { result = new { to = to.Player, quantity, giftId = id, coinChange = -cost, coin = u.Coin, giftPoint, giftPointChange = points } };
			});

			// UserProfileReq{uid} → {result: BriefUserInfoVo}: any user, a player at the table (the bots
			// included) as userFullProfile, a player of the records as userProfile.
			ActionHandler profile = (s, req) =>
			{
				UserRecord other = server.Users.Get(req.Get<int>("uid")) ?? throw new GameError("USER_NOT_FOUND", "no such user");
				return new { result = other.Profile(server) };
			};
			server.Handle("userFullProfile", profile);
			server.Handle("userProfile", profile);

			// SkillUseReq{typeId} → {result:{coin}}: on the result screen of a hand, skill 1 after a win
			// adds its effect (a percentage, by the skill's level in the config) of the coins won, skill
			// 2 after a loss gives that share of the loss back; once a hand, as often a day as its learned level allows.
			server.Handle("skillUse", (s, req) =>
			{
				UserRecord u = s.User;
				int typeId = req.Get<int>("typeId");
				lock (u)
				{
					SkillState skill = SkillHandlers.Skills(server, u).FirstOrDefault(k => k.typeId == typeId);
					JToken cfg = skill == null ? null : SkillHandlers.Level(server, typeId, skill.level);
					if (cfg == null || !u.SkillOpen || typeId != (u.LastHandWon ? 1 : 2) || skill.usedNum >= (int)cfg["number"])
					{
						throw new GameError("SKILL_NOT_AVAILABLE", "the skill cannot be used now");
					}
					int coin = Math.Abs(u.LastHandCurrency) * (int)cfg["effect"] / 100;
					skill.usedNum++;
					u.SkillOpen = false;
					u.Coin += coin;
					return new { result = new { coin } };
				}
			});

			server.Handle("userUpdateAutoNextGame", (s, req) =>
			{
				lock (s.User)
				{
					s.User.AutoNextGame = req.Get<bool>("autoNextGame");
				}
				return new { result = true };
			});
		}

		static Table TableOf(Session s)
		{
			return s.User.Table ?? throw new GameError("NOT_IN_ROOM", "not seated at a table");
		}
	}
}
