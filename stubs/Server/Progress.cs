// Stand-in for the game's server: the user's progress. The daily missions and the achievements are
// counted from the hands the table settles (Table.End calls HandSettled), from the sign-in and from
// the login; exp from the hands and from exp rewards raises the level. Each step is told to the
// client by a notification_s push (MISSION_COMPLETE, ACTIVITY_NEW, ACHIEVEMENT_COMPLETE,
// LEVEL_UPGRADE). The caller holds the record's lock.
//
// What a mission counts, by id (the client's task shortcut 1 opens the sign-in, the others the
// quick play): 1 the day's sign-in, 2 a hand played, 3 a hand won, 4 a hand played, for VIPs only
// (no user is a VIP here). Achievements: 1 hands won, 2 hands played, 3 coins owned, 11 the
// newcomer's steps, one a level (the first hand, the first win, the first sign-in).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public static class Progress
	{
		public const int SignInMission = 1, PlayMission = 2, WinMission = 3, VipPlayMission = 4;
		/// <summary>Exp of a won hand and of a lost one.</summary>
		public const int WinExp = 40, HandExp = 20;
		/// <summary>The buff of the day that raises exp (the client's enDailyBuff 2).</summary>
		const int ExpBuff = 2;

		/// <summary>A login: the day's reset, the online time counted from now, the achievements brought up to date.</summary>
		public static void OnLogin(GameServer server, UserRecord u)
		{
			NewDay(server, u);
			u.OnlineRewardSince = GameServer.Now;
			Achievements(server, u);
		}

		/// <summary>On the user's first step of a day: the missions start again, and so do the online rewards and the aids.</summary>
		public static void NewDay(GameServer server, UserRecord u)
		{
			if (u.ProgressDay == u.Today)
			{
				return;
			}
			u.ProgressDay = u.Today;
			u.Missions.Clear();
			foreach (JProperty mission in server.ServCfg["Mission"]["mission"].Children<JProperty>())
			{
				u.Missions["mission_" + mission.Name] = new MissionState { id = int.Parse(mission.Name) };
			}
			u.MissionActivity = 0;
			u.RewardedActivity.Clear();
			u.OnlineRewardLevel = 0;
			u.TodayBankruptcyAidCount = 0;
		}

		/// <summary>A hand settled for the user (after its coins and game stats): returns the exp it gave.</summary>
		public static int HandSettled(GameServer server, UserRecord u, bool won)
		{
			NewDay(server, u);
			Count(server, u, PlayMission);
			Count(server, u, VipPlayMission);
			if (won)
			{
				Count(server, u, WinMission);
			}
			int exp = won ? WinExp : HandExp;
			DailyBuffVo buff = DailyBuffHandlers.Buff(u);
			if (buff.typeId == ExpBuff)
			{
				exp += exp * buff.param1 / 100;
			}
			// The double-exp card (the item use double_exp) doubles it while it runs.
			if (u.DoubleExp > GameServer.Now)
			{
				exp *= 2;
			}
			AddExp(server, u, exp);
			Achievements(server, u);
			return exp;
		}

		/// <summary>
		/// One step of a mission. Reaching its value completes it: the client has no claim of a
		/// task's own, so its reward is given and its activity added at once, and the activity boxes
		/// this opens are told.
		/// </summary>
		public static void Count(GameServer server, UserRecord u, int id)
		{
			JToken cfg = server.ServCfg["Mission"]["mission"][id.ToString()];
			if (cfg == null || (bool)cfg["vip_only"] || !u.Missions.TryGetValue("mission_" + id, out MissionState state) || state.isDone)
			{
				return;
			}
			state.value++;
			if (state.value < (int)cfg["value"])
			{
				return;
			}
			state.isDone = true;
			RewardHandlers.Give(server, u, cfg["reward"]);
			int before = u.MissionActivity;
			u.MissionActivity += (int)cfg["activity"];
			server.Push(u.Uid, "notification_s", new { name = "MISSION_COMPLETE", data = new { id } });
			if (server.ServCfg["Mission"]["activity_list"].Values().Any(box => before < (int)box["activity"] && (int)box["activity"] <= u.MissionActivity))
			{
				server.Push(u.Uid, "notification_s", new { name = "ACTIVITY_NEW", data = new { id } });
			}
		}

		/// <summary>
		/// Exp counts within the level: reaching the next level's exp raises the level (to the
		/// config's max_level), and the new level's reward waits to be taken.
		/// </summary>
		public static void AddExp(GameServer server, UserRecord u, int exp)
		{
			JToken user = server.ServCfg["User"];
			u.Exp += exp;
			for (JToken next; u.Level < (int)user["max_level"] && (next = user["level"][(u.Level + 1).ToString()]) != null && u.Exp >= (int)next["exp"];)
			{
				u.Exp -= (int)next["exp"];
				u.Level++;
				u.UnrewardedLevels.Add(u.Level);
				server.Push(u.Uid, "notification_s", new { name = "LEVEL_UPGRADE", data = new { level = u.Level } });
			}
		}

		/// <summary>
		/// Every achievement of the config in the client's shape {value:{level_0..level_5}, level},
		/// its values read from the record; one that becomes claimable is told.
		/// </summary>
		public static void Achievements(GameServer server, UserRecord u)
		{
			foreach (JProperty cfg in server.ServCfg["Achievement"]["list"].Children<JProperty>())
			{
				int id = int.Parse(cfg.Name);
				JObject state = u.Achievements["achievement_" + id] as JObject ?? new JObject { ["level"] = 0 };
				bool was = state["value"] != null && Claimable(cfg.Value, state);
				state["value"] = new JObject(Enumerable.Range(0, 6).Select(level => new JProperty("level_" + level, Value(u, id, level))));
				u.Achievements["achievement_" + id] = state;
				if (!was && Claimable(cfg.Value, state))
				{
					server.Push(u.Uid, "notification_s", new { name = "ACHIEVEMENT_COMPLETE", data = new { achievementId = id } });
				}
			}
		}

		/// <summary>The achievement's level is below its max and its value has reached that level's.</summary>
		public static bool Claimable(JToken cfg, JObject state)
		{
			int level = (int)state["level"];
			return level < (int)cfg["max_level"] && (int)state["value"]["level_" + level] >= (int)cfg["level_list"][level]["value"];
		}

		static int Value(UserRecord u, int id, int level)
		{
			switch (id)
			{
				case 1:
					return u.GameStat.winCount;
				case 2:
					return u.GameStat.playCount;
				case 3:
					return u.Coin;
				case 11:
					return (level == 0 ? u.GameStat.playCount : level == 1 ? u.GameStat.winCount : u.SignedDays.Count) > 0 ? 1 : 0;
				default:
					return 0;
			}
		}
	}
}
