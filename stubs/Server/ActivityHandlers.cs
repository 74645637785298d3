// Stand-in for the game's server: the limited-time activities of Data/servcfg.json (the
// time-limited purchase of its time_limit_purchase, the money tree of its limit_activity), both
// running over the current UTC month; the rewards for gems bought in total (purchase_reward); and
// the month card (its item's use, its daily reward). Their goals count the gems bought with real
// money (UserRecord.PaidGem), which no purchase here ever adds to: of them, only the money tree's
// levels that ask for no gems, and its gifts for games played, are reached by playing.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class ActivityHandlers : IHandlerArea
	{
		public const string MoneyTreeType = "moneytree";

		public void Register(GameServer server)
		{
			// ItemMonthCardsRes{result:true}: a month card item starts the card for its row's days.
			ItemHandlers.Uses["month_card"] = (u, row, quantity, req) =>
			{
				if (u.MonthCardEndDateline >= GameServer.Now)
				{
					throw new GameError("MONTH_CARD_ACTIVE", "a month card runs");
				}
				u.MonthCardEndDateline = GameServer.Now + (int)row["days"] * 86400 * quantity;
				return new { result = true };
			};

			// null → LimitPurchaseRes{result:{activity:PurchaseInfo}}, activity null when none is configured.
			server.Handle("timeLimitPurchaseInfo", (s, req) =>
			{
				JToken activity = server.ServCfg["time_limit_purchase"];
				if (activity == null)
				{
					return new { result = new { activity = (object)null } };
				}
				UserRecord u = s.User;
				(int start, int end) = Month();
				lock (u)
				{
					var goals = activity["goals"].Select(g => new { rewardId = (int)g["rewardId"], reward = g["reward"], gem = (int)g["gem"], rewarded = u.TimeLimitRewardIds.Contains((int)g["rewardId"]) }).ToList();
					return new { result = new { activity = new { id = (int)activity["id"], startDateline = start, endDateline = end, expired = false, goals, curGem = u.PaidGem } } };
				}
			});

			// LimitPurchaseRewardReq{rewardId} → LimitPurchaseRewardRes{result:[RewardVo]}: a goal whose gems are bought.
			server.Handle("timeLimitPurchaseReward", (s, req) =>
			{
				UserRecord u = s.User;
				int rewardId = req.Get<int>("rewardId");
				JToken goal = server.ServCfg["time_limit_purchase"]?["goals"]?.FirstOrDefault(g => (int)g["rewardId"] == rewardId);
				if (goal == null)
				{
					throw new GameError("REWARD_NOT_FOUND", "no goal " + rewardId);
				}
				lock (u)
				{
					Claimable(u.TimeLimitRewardIds.Contains(rewardId), u.PaidGem, (int)goal["gem"]);
					List<RewardRecord> reward = StoreHandlers.Rewards(goal["reward"], 1);
					reward.ForEach(u.AddReward);
					u.TimeLimitRewardIds.Add(rewardId);
					return new { result = reward };
				}
			});

			// null → LimitActivityInfo{result:{activity:[LimitActivityVo]}}: the money tree, when configured.
			server.Handle("limitActivityInfo", (s, req) =>
			{
				JToken tree = server.ServCfg["limit_activity"]?[MoneyTreeType];
				(int start, int end) = Month();
				var activity = tree == null ? new object[0] : new object[] { new { id = (int)tree["id"], type = MoneyTreeType, startDateline = start, endDateline = end } };
				return new { result = new { activity } };
			});

			// LimitActivityDetailReq{id} → LimitActivityDetailRes{result:{startDateline, endDateline, moneyTree}}.
			// The tree's level is the highest whose gems are bought, its gifts count the games played.
			server.Handle("limitActivityDetail", (s, req) =>
			{
				JToken tree = MoneyTree(server);
				if ((int)tree["id"] != req.Get<int>("id"))
				{
					throw new GameError("LIMIT_ACTIVITY_NOT_FOUND", "no limited activity " + req.Get<int>("id"));
				}
				UserRecord u = s.User;
				(int start, int end) = Month();
				lock (u)
				{
					int level = TreeLevel(tree, u);
					var awardCoin = new { collectDateline = u.MoneyTreeCollectDateline, treeLevel = level, gem = u.PaidGem, totalCoin = u.MoneyTreeTotalCoin, levelList = tree["levels"] };
					var giftList = tree["gifts"].Select(g => new { id = (int)g["id"], value = (int)g["value"], rewarded = u.MoneyTreeGiftIds.Contains((int)g["id"]), rewardList = g["rewardList"] }).ToList();
					var awardGift = new { curValue = u.GameStat.playCount, giftList };
					var itemFormulas = tree["item_formulas"].Select(id => server.ServCfg["item_formula"]?["list"]?[(string)id]).Where(f => f != null).ToList();
					var moneyTree = new { status = level > 0 ? "open" : "none", awardCoin, awardGift, itemFormulas };
					return new { result = new { startDateline = start, endDateline = end, moneyTree } };
				}
			});

			// MoneyTreeInfoGetAwardReq{type, id} → MoneyTreeInfoGetAwardRes{result:[RewardVo]}: "coin" takes
			// the coins of the tree's level once its cool-down has passed, "gift" the gift id once its
			// games are played.
			server.Handle("getMoneytreeAward", (s, req) =>
			{
				JToken tree = MoneyTree(server);
				UserRecord u = s.User;
				string type = req.Get<string>("type");
				int id = req.Get<int>("id");
				lock (u)
				{
					int level = TreeLevel(tree, u);
					if (level == 0)
					{
						throw new GameError("MONEYTREE_NOT_OPEN", "the money tree has no level");
					}
					List<RewardRecord> reward;
					if (type == "coin")
					{
						JToken cfg = tree["levels"][level - 1];
						if (GameServer.Now - u.MoneyTreeCollectDateline < (int)cfg["coolDownTime"])
						{
							throw new GameError("MONEYTREE_COOLING_DOWN", "collected at " + u.MoneyTreeCollectDateline);
						}
						reward = new List<RewardRecord> { new RewardRecord { type = "currency", typeId = 1, quantity = (int)cfg["rewardCoin"] } };
						reward.ForEach(u.AddReward);
						u.MoneyTreeCollectDateline = GameServer.Now;
						u.MoneyTreeTotalCoin += reward[0].quantity;
					}
					else
					{
						JToken gift = type == "gift" ? tree["gifts"].FirstOrDefault(g => (int)g["id"] == id) : null;
						if (gift == null)
						{
							throw new GameError("REWARD_NOT_FOUND", $"no {type} {id}");
						}
						if (u.MoneyTreeGiftIds.Contains(id))
						{
							throw new GameError("REWARD_ALREADY_TAKEN", "gift " + id);
						}
						if (u.GameStat.playCount < (int)gift["value"])
						{
							throw new GameError("MONEYTREE_GAMES_NOT_ENOUGH", $"{gift["value"]} games needed");
						}
						reward = gift["rewardList"].Select(r => new RewardRecord { type = "item", typeId = (int)r["type_id"], quantity = (int)r["quantity"] }).ToList();
						reward.ForEach(u.AddReward);
						u.MoneyTreeGiftIds.Add(id);
					}
					return new { result = reward };
				}
			});

			server.Handle("purchaseRewardInfo", (s, req) => new { result = new { rewardedIds = s.User.PurchaseRewardIds } });

			// StatisticspurchaseRewardRewardReq{id} → StatisticspurchaseRewardRewardRes{id}: a tier of gems bought in total.
			server.Handle("purchaseRewardReward", (s, req) =>
			{
				UserRecord u = s.User;
				int id = req.Get<int>("id");
				JToken tier = server.ServCfg["purchase_reward"]?["list"]?[id.ToString()];
				if (tier == null)
				{
					throw new GameError("REWARD_NOT_FOUND", "no purchase reward " + id);
				}
				lock (u)
				{
					Claimable(u.PurchaseRewardIds.Contains(id), u.PaidGem, (int)tier["goal_gem"]);
					StoreHandlers.Rewards(tier["reward"], 1).ForEach(u.AddReward);
					u.PurchaseRewardIds.Add(id);
				}
				return new { id };
			});

			// null → MonthCardRewardRes{result:[RewardVo]}: the config's User.Month_card reward, once a
			// day of the user's while the card runs.
			server.Handle("userCollectMonthCard", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					if (u.MonthCardEndDateline < GameServer.Now)
					{
						throw new GameError("MONTH_CARD_NOT_ACTIVE", "no month card");
					}
					if ((u.MonthCardCollectDateline + u.TimeZoneOffset) / 86400 == u.Today)
					{
						throw new GameError("MONTH_CARD_COLLECTED", "collected today");
					}
					List<RewardRecord> reward = StoreHandlers.Rewards(server.ServCfg["User"]["Month_card"]["reward"], 1);
					reward.ForEach(u.AddReward);
					u.MonthCardCollectDateline = GameServer.Now;
					return new { result = reward };
				}
			});
		}

		/// <summary>The current UTC month, over which the activities run.</summary>
		static (int, int) Month()
		{
			DateTime now = DateTime.UnixEpoch.AddSeconds(GameServer.Now);
			DateTime start = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
			return ((int)(start - DateTime.UnixEpoch).TotalSeconds, (int)(start.AddMonths(1) - DateTime.UnixEpoch).TotalSeconds);
		}

		static JToken MoneyTree(GameServer server)
		{
			return server.ServCfg["limit_activity"]?[MoneyTreeType] ?? throw new GameError("LIMIT_ACTIVITY_NOT_FOUND", "no money tree");
		}

		/// <summary>The highest level of the tree whose gems the user bought, 0 for none.</summary>
		static int TreeLevel(JToken tree, UserRecord u)
		{
			return tree["levels"].Where(l => (int)l["gem"] <= u.PaidGem).Select(l => (int)l["level"]).DefaultIfEmpty(0).Max();
		}

		/// <summary>Refuses a reward already taken, or one whose gems are not bought.</summary>
		static void Claimable(bool taken, int paidGem, int goalGem)
		{
			if (taken)
			{
				throw new GameError("REWARD_ALREADY_TAKEN", "taken");
			}
			if (paidGem < goalGem)
			{
				throw new GameError("PURCHASE_GEM_NOT_ENOUGH", $"{goalGem} gems to buy");
			}
		}
	}
}
