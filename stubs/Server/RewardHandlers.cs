// Stand-in for the game's server: the claims of the rewards and the progress (missionReward,
// achievementReward, signInSignIn, sevenLoginReward, loginRewardReward, onlineRewardReward,
// donationDonate, userBankruptcyAid, levelRewardReward), each checked against the user's record and
// the server configuration and written to the record. Their info actions are in HallHandlers.cs,
// the counting in Progress.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class RewardHandlers : IHandlerArea
	{
		public void Register(GameServer server)
		{
			// TaskBoxRewardReq{activity} → TaskBoxRewardRes{result:[RewardVo]}: a box the day's activity has reached.
			server.Handle("missionReward", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					Progress.NewDay(server, u);
					int activity = req.Get<int>("activity");
					JToken box = server.ServCfg["Mission"]["activity_list"].Values().FirstOrDefault(b => (int)b["activity"] == activity);
					if (box == null || u.MissionActivity < activity)
					{
						throw new GameError("MISSION_BOX_NOT_OPEN", $"activity {u.MissionActivity} has not reached the box {activity}");
					}
					if (u.RewardedActivity.Contains(activity.ToString()))
					{
						throw new GameError("MISSION_BOX_TAKEN", $"the box {activity} is taken");
					}
					List<RewardRecord> reward = Give(server, u, box["reward"]);
					u.RewardedActivity.Add(activity.ToString());
					return new { result = reward };
				}
			});

			// AchievementRewardReq{id} → AchievementRewardRes{result:{reward, level}}: the reward of the
			// level reached, the level it was taken at; the achievement moves to the next level.
			server.Handle("achievementReward", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					int id = req.Get<int>("id");
					JToken cfg = server.ServCfg["Achievement"]["list"][id.ToString()];
					Progress.Achievements(server, u);
					if (cfg == null || !Progress.Claimable(cfg, (JObject)u.Achievements["achievement_" + id]))
					{
						throw new GameError("ACHIEVEMENT_NOT_REACHED", $"achievement {id} has no reward to take");
					}
					JObject state = (JObject)u.Achievements["achievement_" + id];
					int level = (int)state["level"];
					List<RewardRecord> reward = Give(server, u, cfg["level_list"][level]["reward"]);
					state["level"] = level + 1;
					Progress.Achievements(server, u);
					return new { result = new { reward, level } };
				}
			});

			// null → SignInSignInRes{result:{day, reward, signedConsecutiveDay}}: today's sign-in (day
			// of the month), with the day's reward and each consecutive reward its days in a row reach
			// (day 0: the whole month), once a month.
			server.Handle("signInSignIn", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					int today = u.Today;
					if (u.SignedDays.Contains(today))
					{
						throw new GameError("SIGN_IN_ALREADY", "signed in today");
					}
					DateTime date = DateTime.UnixEpoch.AddDays(today);
					if (!u.SignedDays.Any(d => DateTime.UnixEpoch.AddDays(d).Month == date.Month && d > today - 31))
					{
						u.RewardedConsecutiveIds.Clear();
					}
					u.SignedDays.Add(today);
					int consecutive = 0;
					while (u.SignedDays.Contains(today - consecutive))
					{
						consecutive++;
					}
					JToken cfg = server.ServCfg["sign_in"];
					List<RewardRecord> reward = Give(server, u, cfg["day_reward"]);
					foreach (JProperty row in cfg["consecutive_reward"].Children<JProperty>())
					{
						int days = (int)row.Value["day"];
						int id = int.Parse(row.Name);
						if (consecutive >= (days == 0 ? DateTime.DaysInMonth(date.Year, date.Month) : days) && !u.RewardedConsecutiveIds.Contains(id))
						{
							reward.AddRange(Give(server, u, row.Value["reward"]));
							u.RewardedConsecutiveIds.Add(id);
						}
					}
					Progress.NewDay(server, u);
					Progress.Count(server, u, Progress.SignInMission);
					Progress.Achievements(server, u);
					return new { result = new { day = date.Day, reward, signedConsecutiveDay = consecutive } };
				}
			});

			// SevenLoginRewardReq{day} → SevenLoginRewardRes{result:[RewardVo]}: a day up to the days logged in.
			server.Handle("sevenLoginReward", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					int day = req.Get<int>("day");
					JToken cfg = server.ServCfg["seven_day_reward"]["list"]["day_" + day];
					if (cfg == null || day > u.LoginDays)
					{
						throw new GameError("SEVEN_LOGIN_NOT_OPEN", $"day {day} is not reached ({u.LoginDays} days)");
					}
					if (u.SevenLoginRewardedDays.Contains(day))
					{
						throw new GameError("SEVEN_LOGIN_TAKEN", $"day {day} is taken");
					}
					List<RewardRecord> reward = Give(server, u, cfg["reward"]);
					u.SevenLoginRewardedDays.Add(day);
					return new { result = reward };
				}
			});

			// LoginRewardReq{id} → LoginRewardRes{result:{reward, nextReward}}: the reward open today.
			server.Handle("loginRewardReward", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					if (req.Get<int>("id") != u.LoginRewardId || u.LoginRewardDay == u.Today)
					{
						throw new GameError("LOGIN_REWARD_NOT_OPEN", $"login reward {req.Get<int>("id")} is not open");
					}
					List<RewardRecord> reward = Give(server, u, new JArray(new JObject { ["type"] = "currency", ["type_id"] = 1, ["quantity"] = HallHandlers.LoginRewardCoin }));
					u.LoginRewardId++;
					u.LoginRewardDay = u.Today;
					return new { result = new { reward, nextReward = JObject.FromObject(HallHandlers.LoginReward(u))["nextReward"] } };
				}
			});

			// OnlineRewardReq{level} → OnlineRewardRes{result:{reward}}: the day's next online reward,
			// once its time has passed since the login or the last one.
			server.Handle("onlineRewardReward", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					Progress.NewDay(server, u);
					int level = req.Get<int>("level");
					JToken cfg = server.ServCfg["online_reward"];
					if (level != u.OnlineRewardLevel || level >= (int)cfg["max_level"] || GameServer.Now - u.OnlineRewardSince < (int)cfg["level_list"][level]["time"])
					{
						throw new GameError("ONLINE_REWARD_NOT_OPEN", $"online reward {level} is not open");
					}
					List<RewardRecord> reward = Give(server, u, cfg["level_list"][level]["reward"]);
					u.OnlineRewardLevel++;
					u.OnlineRewardSince = GameServer.Now;
					return new { result = new { reward } };
				}
			});

			// DonateReq{coin} → DonateRes{result:{coin}}: coins the user has, counted on the UTC day
			// (donationInfo and donationGetYesterdayRank read them so).
			server.Handle("donationDonate", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					long coin = req.Get<long>("coin");
					if (coin <= 0)
					{
						throw new GameError("DONATION_COIN_INVALID", $"cannot donate {coin} coins");
					}
					u.Pay(coin, 0);
					int day = GameServer.Now / 86400;
					u.Donations[day] = (u.Donations.TryGetValue(day, out long sum) ? sum : 0) + coin;
					return new { result = new { coin } };
				}
			});

			// null → BankruptcyRes{result:true}: under the config's min_coin, that many coins, up to
			// free_aid_count times a day.
			server.Handle("userBankruptcyAid", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					Progress.NewDay(server, u);
					JToken cfg = server.ServCfg["User"]["Bankruptcy"];
					if (u.Coin >= (int)cfg["min_coin"])
					{
						throw new GameError("BANKRUPTCY_NOT_BANKRUPT", $"{u.Coin} coins is not bankrupt");
					}
					if (u.TodayBankruptcyAidCount >= (int)cfg["free_aid_count"])
					{
						throw new GameError("BANKRUPTCY_AID_USED_UP", "no aid left today");
					}
					u.TodayBankruptcyAidCount++;
					u.Coin += (int)cfg["min_coin"];
					return new { result = true };
				}
			});

			// UserLevelRewardReq{level} → UserLevelRewardRes{result:{reward, level}}: a level reached and not rewarded yet.
			server.Handle("levelRewardReward", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					int level = req.Get<int>("level");
					if (!u.UnrewardedLevels.Contains(level))
					{
						throw new GameError("LEVEL_REWARD_NOT_OPEN", $"no reward of level {level} to take");
					}
					List<RewardRecord> reward = Give(server, u, server.ServCfg["User"]["level"][level.ToString()]?["reward"]);
					u.UnrewardedLevels.Remove(level);
					return new { result = new { reward, level } };
				}
			});
		}

		/// <summary>
		/// Gives the rewards of a config list ({type, type_id, quantity}) and returns them as the
		/// client's RewardVo: exp (currency 3) through the level, a role (the config's Item.role row)
		/// for good, the rest through UserRecord.AddReward. Nothing is given when one can't be. The
		/// caller holds the record's lock.
		/// </summary>
		public static List<RewardRecord> Give(GameServer server, UserRecord u, JToken rewards)
		{
			List<RewardRecord> list = (rewards ?? new JArray()).Select(r => new RewardRecord { type = (string)r["type"], typeId = (int)r["type_id"], quantity = (int)r["quantity"] }).ToList();
			RewardRecord other = list.Find(r => !(r.type == "currency" && r.typeId >= 1 && r.typeId <= 3 || r.type == "item" || r.type == "title" || r.type == "treasure" || r.type == "role"));
			if (other != null)
			{
				throw new GameError("REWARD_NOT_SUPPORTED", $"no {other.type} rewards on this stand-in");
			}
			foreach (RewardRecord reward in list)
			{
				if (reward.type == "currency" && reward.typeId == 3)
				{
					Progress.AddExp(server, u, reward.quantity);
				}
				else if (reward.type == "role")
				{
					int typeId = (int)server.ServCfg["Item"]["role"][reward.typeId.ToString()]["role_id"];
					if (!u.Roles.TryGetValue(typeId, out RoleRecord role))
					{
						u.Roles[typeId] = role = new RoleRecord { typeId = typeId };
					}
					role.endDateline = -1;
				}
				else
				{
					u.AddReward(reward);
				}
			}
			return list;
		}
	}
}
