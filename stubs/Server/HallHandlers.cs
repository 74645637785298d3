// Stand-in for the game's server: the info actions of the login batch and the hall's first
// requests, each answered from the user's record (empty lists where the user has nothing yet).
// The store's, the chat's, the mails', the daily buff's, the activities' and the guilds' are in
// handler files of their own.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class HallHandlers : IHandlerArea
	{
		/// <summary>Coins of the daily login reward.</summary>
		public const int LoginRewardCoin = 1000;

		public void Register(GameServer server)
		{
			server.Handle("missionInfo", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					Progress.NewDay(server, u);
				}
				return new { result = new { activity = u.MissionActivity, rewardedActivity = u.RewardedActivity, status = u.Missions } };
			});
			server.Handle("achievementInfo", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					Progress.Achievements(server, u);
				}
				return new { result = new { status = u.Achievements } };
			});
			server.Handle("signInInfo", (s, req) => new { result = SignIn(s.User) });
			server.Handle("sevenLoginInfo", (s, req) =>
			{
				UserRecord u = s.User;
				return new { result = new { loginDay = Math.Min(u.LoginDays, 7), rewardedDays = u.SevenLoginRewardedDays } };
			});
			server.Handle("coolieInfo", (s, req) => new { result = WorkHandlers.Info(server, s.User) });
			server.Handle("skillInfo", (s, req) => new { result = SkillHandlers.Info(server, s.User) });
			server.Handle("treasureInfo", (s, req) =>
			{
				UserRecord u = s.User;
				return new { result = new { userTreasure = u.EquippedTreasures, treasureList = u.Treasures, rarityRefreshTimes = u.RarityRefreshTimes } };
			});
			server.Handle("themeInfo", (s, req) => new { result = new { list = s.User.Themes, theme = s.User.Theme } });
			server.Handle("customDateAllInfo", (s, req) => new { result = new { list = s.User.CustomData.Select(p => new { key = p.Key, value = p.Value }).ToList() } });
			server.Handle("loginRewardInfo", (s, req) => new { result = LoginReward(s.User) });
			server.Handle("onlineRewardInfo", (s, req) => new { result = new { level = s.User.OnlineRewardLevel } });
			// Donations are counted by UTC day over all users.
			server.Handle("donationInfo", (s, req) => new { result = new { sumCoin = server.Users.All().Sum(u => Donated(u, GameServer.Now / 86400)) } });
			server.Handle("donationGetYesterdayRank", (s, req) =>
			{
				int yesterday = GameServer.Now / 86400 - 1;
				List<UserRecord> donors = server.Users.All().Where(u => Donated(u, yesterday) > 0).OrderByDescending(u => Donated(u, yesterday)).ToList();
				var list = donors.Select((u, i) => new { id = i + 1, uid = u.Uid, coin = Donated(u, yesterday), rank = i + 1, dateline = yesterday * 86400, profile = u.Profile(server) }).ToList();
				// yesterdaySumCoin is the user's own (the client's m_yesterdayMyCoin, shown on the user's row).
				return new { result = new { list, yesterdaySumCoin = Donated(s.User, yesterday) } };
			});
		}

		static long Donated(UserRecord u, int day)
		{
			lock (u)
			{
				return u.Donations.TryGetValue(day, out long coin) ? coin : 0;
			}
		}

		internal static List<object> Profiles(GameServer server, List<int> uids)
		{
			return uids.Select(server.Users.Get).Where(u => u != null).Select(u => u.Profile(server)).ToList();
		}

		/// <summary>The client's SignInInfoResult for the user's current month.</summary>
		static object SignIn(UserRecord u)
		{
			int today = u.Today;
			DateTime date = DateTime.UnixEpoch.AddDays(today);
			int consecutive = 0;
			for (int day = u.SignedDays.Contains(today) ? today : today - 1; u.SignedDays.Contains(day); day--)
			{
				consecutive++;
			}
			return new
			{
				signedDays = u.SignedDays.Select(d => DateTime.UnixEpoch.AddDays(d)).Where(d => d.Year == date.Year && d.Month == date.Month).Select(d => d.Day).ToList(),
				signed = u.SignedDays.Contains(today),
				signedConsecutiveDay = consecutive,
				rewardedConsecutiveIds = u.RewardedConsecutiveIds,
				day = date.Day,
				month = date.Month,
				year = date.Year,
				maxDay = DateTime.DaysInMonth(date.Year, date.Month),
			};
		}

		/// <summary>
		/// The client's LoginInfoResult: one reward a day, open for the user's local day (tomorrow's
		/// once today's is taken). Datelines are local wall-clock seconds; the client takes
		/// userTimeZoneOffset off before showing them.
		/// </summary>
		public static object LoginReward(UserRecord u)
		{
			int today = u.Today;
			int day = u.LoginRewardDay == today ? today + 1 : today;
			var nextReward = new
			{
				id = u.LoginRewardId,
				startDateline = day * 86400,
				endDateline = day * 86400 + 86399,
				reward = new[] { new { type = "currency", typeId = 1, quantity = LoginRewardCoin } },
			};
			return new
			{
				nextReward,
				userTimeZoneOffset = u.TimeZoneOffset,
				userTimeAtServer = GameServer.Now + u.TimeZoneOffset,
				hasCollectPreviousReward = u.LoginRewardDay == today - 1,
			};
		}
	}
}
