// Stand-in for the game's server: enemies and revenge. The winner of a hand becomes an enemy of
// each player who lost it (at most MaxEnemies, the oldest untraced making room). Tracing an enemy
// looks for it at a classic table still taking seats; an enemy that is a stand-in user and sits
// nowhere opens one, in the richest zone that the tracer's coins fit. The tracer hears where by
// enemyFight_s, and enemyFight seats the tracer there; a table seating a player and a traced enemy
// tells its seats of the pair (the status's enemys), which the client shows as a revenge.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class EnemyHandlers : IHandlerArea
	{
		/// <summary>Enemies a user keeps, as the client's social screen counts them.</summary>
		public const int MaxEnemies = 5;

		/// <summary>The tables offered by enemyFight_s, by their roomKey.</summary>
		readonly Dictionary<int, Table> rooms = new Dictionary<int, Table>();

		public void Register(GameServer server)
		{
			// EnemyInfoReq{} → EnemyInfoRes{result:{enemys:[EnemyVo]}}, the latest first.
			server.Handle("enemyInfo", (s, req) =>
			{
				UserRecord u = s.User;
				List<EnemyRecord> enemies;
				lock (u)
				{
					enemies = u.Enemies.AsEnumerable().Reverse().ToList();
				}
				return new { result = new { enemys = enemies.Select(e => new { e.uid, e.trace, e.dateline, profile = server.Users.Get(e.uid).Profile(server) }).ToList() } };
			});

			// EnemyTraceReq{uid, trace} → {result: false for one who is no enemy}; a trace that finds
			// the enemy at a table is followed by enemyFight_s.
			server.Handle("enemyTrace", (s, req) =>
			{
				UserRecord u = s.User;
				EnemyRecord enemy;
				lock (u)
				{
					enemy = u.Enemies.FirstOrDefault(e => e.uid == req.Get<int>("uid"));
					if (enemy == null)
					{
						return new { result = false };
					}
					enemy.trace = req.Get<bool>("trace");
				}
				if (enemy.trace)
				{
					s.AfterReply = () => Seek(server, u, server.Users.Get(enemy.uid));
				}
				return new { result = true };
			});

			// EnemyFightReq{enemy, roomKey} → LobbyQueueRes{result: ClassicTableRespondStatus}: the
			// user takes a seat at the table where the enemy was found, while the enemy still sits
			// there waiting; bots fill the rest.
			server.Handle("enemyFight", (s, req) =>
			{
				UserRecord u = s.User;
				UserRecord enemy = server.Users.Get(req.Get<int>("enemy"));
				Table table;
				lock (rooms)
				{
					rooms.TryGetValue(req.Get<int>("roomKey"), out table);
				}
				if (table == null || enemy == null || enemy.Table != table || table.State != "queueing")
				{
					throw new GameError("ENEMY_ROOM_ERROR", "the enemy is not at that table");
				}
				if (!Table.InZone(Table.ZoneCfg(server, table.Zone), u.Coin))
				{
					throw new GameError("ZONE_COIN_LIMIT", $"{u.Coin} coins are outside zone {table.Zone}");
				}
				u.Table?.Leave(u);
				if (table.Sit(u) == null)
				{
					throw new GameError("ENEMY_ROOM_ERROR", "the enemy's table is full");
				}
				table.FillAndWait();
				return new { result = table.Status(u) };
			});
		}

		/// <summary>After a hand: its winner becomes an enemy of each player who lost it.</summary>
		public static void HandSettled(IEnumerable<Seat> seats, Seat win)
		{
			foreach (Seat seat in seats.Where(s => s != win && !s.IsBot))
			{
				Beaten(seat.User, win.User);
			}
		}

		/// <summary>The winner becomes the loser's latest enemy, keeping its trace; the oldest untraced makes room.</summary>
		public static void Beaten(UserRecord loser, UserRecord winner)
		{
			lock (loser)
			{
				EnemyRecord enemy = loser.Enemies.FirstOrDefault(e => e.uid == winner.Uid);
				loser.Enemies.Remove(enemy);
				if (enemy == null && loser.Enemies.Count >= MaxEnemies)
				{
					loser.Enemies.Remove(loser.Enemies.FirstOrDefault(e => !e.trace) ?? loser.Enemies[0]);
				}
				loser.Enemies.Add(new EnemyRecord { uid = winner.Uid, trace = enemy?.trace ?? false, dateline = GameServer.Now });
			}
		}

		/// <summary>The status's enemys: a seated player and a traced enemy seated with it, the client's EnemyInfo.</summary>
		public static JArray Pairs(IEnumerable<UserRecord> seated)
		{
			List<UserRecord> users = seated.ToList();
			JArray pairs = new JArray();
			foreach (UserRecord u in users)
			{
				lock (u)
				{
					foreach (EnemyRecord e in u.Enemies.Where(e => e.trace && users.Any(o => o.Uid == e.uid)))
					{
						pairs.Add(JObject.FromObject(new { uid = u.Uid, enemyUid = e.uid }));
					}
				}
			}
			return pairs;
		}

		/// <summary>Finds the enemy at a classic table still taking seats, seating a stand-in user that sits nowhere, and tells the tracer (enemyFight_s).</summary>
		void Seek(GameServer server, UserRecord tracer, UserRecord enemy)
		{
			Table table = enemy.Table;
			if (table == null && enemy.IsBot)
			{
				JToken zones = server.ServCfg?["Game"]?["zone"];
				JProperty zone = zones?.Children<JProperty>().LastOrDefault(z => Table.InZone(z.Value, tracer.Coin));
				if (zone == null)
				{
					return;
				}
				lock (enemy)
				{
					if (!Table.InZone(zone.Value, enemy.Coin))
					{
						enemy.Coin = (int)zone.Value["min_coin"] * 4;
					}
				}
				table = new Table(server, Table.MatchRoom, int.Parse(zone.Name), (int)zone.Value["bet"]);
				table.Sit(enemy);
			}
			if (table == null || table.RoomType != Table.MatchRoom || table.State != "queueing")
			{
				return;
			}
			int roomKey;
			lock (rooms)
			{
				rooms[roomKey = rooms.Count + 1] = table;
			}
			server.Push(tracer.Uid, "enemyFight_s", new { uid = enemy.Uid, roomKey, zone = table.Zone, profile = enemy.Profile(server) });
		}
	}
}
