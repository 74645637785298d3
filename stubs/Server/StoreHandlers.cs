// Stand-in for the game's server: the store (goods bought with coins, gems or race points, from
// the Store table of Data/servcfg.json) and the purchases of products with real money (its Product
// table). A purchase is only started: no billing confirms a payment here, so it stays unpaid and
// purchaseComplete is refused.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class StoreHandlers : IHandlerArea
	{
		int lastPid;

		public void Register(GameServer server)
		{
			// null → StoreInfoRes{result:{commonStore:{id → StoreDiscountPriceVo}, raceStoreBuy:{id → bought}}}.
			server.Handle("storeInfo", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					var commonStore = Goods(server).ToDictionary(g => (string)g["id"], g => Price(u, g));
					return new { result = new { commonStore, raceStoreBuy = u.RaceBought } };
				}
			});

			// StoreBuyReq{id, quantity} → StoreBuyRes{result:{product:[RewardVo]}}: a good of the list
			// for its currency (1 coins, 2 gems), a race good for race points.
			server.Handle("storeBuy", (s, req) =>
			{
				UserRecord u = s.User;
				int id = req.Get<int>("id");
				int quantity = req.Get<int>("quantity");
				if (quantity < 1)
				{
					throw new GameError("STORE_QUANTITY_INVALID", "quantity " + quantity);
				}
				JToken good = Goods(server).FirstOrDefault(g => (int)g["id"] == id);
				JToken race = server.ServCfg["Store"]?["race"]?[id.ToString()];
				List<RewardRecord> product;
				lock (u)
				{
					if (good != null)
					{
						StorePrice price = Price(u, good);
						if (price.bought || ((string)good["type"] != "normal" && quantity > 1))
						{
							throw new GameError("STORE_SOLD_OUT", $"good {id} is sold out");
						}
						int cost = price.currency_quantity * quantity;
						// Coins the user lacks are filled up with gems at the store's gem2coin, as the
						// client's CoinLessView offers before it sends the buy again.
						if (price.currency_type == 1)
						{
							PayCoins(server, u, cost);
						}
						else
						{
							u.Pay(0, cost);
						}
						product = Rewards(good["store_product"], quantity);
						product.ForEach(u.AddReward);
						if ((string)good["type"] == "once")
						{
							u.StoreBoughtOnce.Add(id);
						}
						else if ((string)good["type"] == "time_refresh")
						{
							u.StoreBoughtDay[id] = u.Today;
						}
					}
					else if (race != null)
					{
						int limit = (int)race["quantity"];
						u.RaceBought.TryGetValue(id, out int bought);
						if (limit != -1 && bought + quantity > limit)
						{
							throw new GameError("STORE_SOLD_OUT", $"race good {id} is sold out");
						}
						int cost = (int)race["racePoint"] * quantity;
						if (u.RacePoint < cost)
						{
							throw new GameError("RACE_POINT_NOT_ENOUGH", $"{cost} needed");
						}
						product = Rewards(race["store_product"], quantity);
						product.ForEach(u.AddReward);
						u.RacePoint -= cost;
						u.RaceBought[id] = bought + quantity;
					}
					else
					{
						throw new GameError("STORE_NOT_FOUND", "no good " + id);
					}
				}
				return new { result = new { product } };
			});

			// null → PurchaseGetRes{result:{products:{list, limitedTimePackage, vip, buyRecord,
			// refreshDateline}}}. Coin and gem packs never paid carry the first_double stamp; the
			// limited-time package is one of the sale and moon_girl products not paid, in turn by
			// the user's day, on offer until the user's next midnight, when the period of the buy
			// records ends too.
			server.Handle("purchaseGet", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					var products = ((JObject)server.ServCfg["Product"]["list"]).Properties().Select(p => p.Value).ToList();
					var list = products.ToDictionary(p => (string)p["id"], p => new
					{
						id = (int)p["id"],
						reward = p["reward"].Select(r => new { type = (string)r["type"], typeId = (int)r["type_id"], quantity = (int)r["quantity"], show = (string)r["show"] }).ToList(),
						stamp = ((string)p["type"] == "coin" || (string)p["type"] == "gem") && !u.ProductBought.ContainsKey((int)p["id"]) ? new[] { "first_double" } : new string[0],
					});
					var offers = products.Where(p => ((string)p["type"] == "sale" || (string)p["type"] == "moon_girl") && !u.ProductBought.ContainsKey((int)p["id"])).ToList();
					JToken sale = offers.Count == 0 ? null : offers[u.Today % offers.Count];
					int midnight = (u.Today + 1) * 86400 - u.TimeZoneOffset;
					var limitedTimePackage = new { canBuy = sale != null, selectedProductId = sale == null ? 0 : (int)sale["id"], expireDateline = midnight };
					var vip = new { canBuy = true, endDateline = 0 };
					return new { result = new { products = new { list, limitedTimePackage, vip, buyRecord = u.ProductBought, refreshDateline = midnight } } };
				}
			});

			// PurchaseStartReq{id, channel, gateway} → PurchaseStartRes{result:{pid}}.
			server.Handle("purchaseStart", (s, req) =>
			{
				UserRecord u = s.User;
				int id = req.Get<int>("id");
				if (server.ServCfg["Product"]?["list"]?[id.ToString()] == null)
				{
					throw new GameError("PRODUCT_NOT_FOUND", "no product " + id);
				}
				int pid = Interlocked.Increment(ref lastPid);
				lock (u)
				{
					u.PurchasesStarted[pid] = id;
				}
				return new { result = new { pid } };
			});

			// PurchaseCompleteReq{pid}: only a payment that the billing confirms completes a purchase,
			// and none is ever confirmed here.
			server.Handle("purchaseComplete", (s, req) => throw new GameError("PURCHASE_NOT_PAID", "purchase " + req.Get<int>("pid") + " is not paid"));
		}

		static IEnumerable<JToken> Goods(GameServer server)
		{
			return server.ServCfg["Store"]?["list"] is JObject list ? list.Properties().Select(p => p.Value) : Enumerable.Empty<JToken>();
		}

		/// <summary>The client's StoreDiscountPriceVo: the day's sale buff takes its percent off.</summary>
		static StorePrice Price(UserRecord u, JToken good)
		{
			DailyBuffVo buff = DailyBuffHandlers.Buff(u);
			int discount = buff.typeId == DailyBuffHandlers.OnSale ? buff.param1 : 0;
			int id = (int)good["id"];
			string type = (string)good["type"];
			return new StorePrice
			{
				id = id,
				discount = discount,
				currency_type = (int)good["currency_type"],
				currency_quantity = (int)good["currency_quantity"] * (100 - discount) / 100,
				refreshDateline = (u.Today + 1) * 86400 - u.TimeZoneOffset,
				bought = type == "once" && u.StoreBoughtOnce.Contains(id)
					|| type == "time_refresh" && u.StoreBoughtDay.TryGetValue(id, out int day) && day == u.Today,
			};
		}

		/// <summary>A configured reward list (RewardCfgVo rows), each quantity times.</summary>
		public static List<RewardRecord> Rewards(JToken rewards, int times)
		{
			return rewards.Select(r => new RewardRecord { type = (string)r["type"], typeId = (int)r["type_id"], quantity = (int)r["quantity"] * times }).ToList();
		}

		/// <summary>
		/// Takes the coins from the record, those it lacks filled up with gems at the store's gem2coin,
		/// or refuses with COIN_NOT_ENOUGH when the gems fall short too. A record short of cost plus
		/// keep is filled up to that, so keep coins stay. The caller holds the record's lock.
		/// </summary>
		public static void PayCoins(GameServer server, UserRecord u, int cost, int keep = 0)
		{
			int rate = (int?)server.ServCfg["Store"]?["gem2coin"] ?? 100;
			int fill = u.Coin < cost + keep ? (cost + keep - u.Coin + rate - 1) / rate : 0;
			if (u.Gem < fill)
			{
				throw new GameError("COIN_NOT_ENOUGH", $"{cost + keep} coins needed");
			}
			u.Gem -= fill;
			u.Coin += fill * rate - cost;
		}
	}

	public class StorePrice
	{
		public int id;
		public int discount;
		public int currency_type;
		public int currency_quantity;
		public int refreshDateline;
		public bool bought;
	}
}
