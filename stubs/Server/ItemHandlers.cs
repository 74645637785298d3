// Stand-in for the game's server: the bag's actions (itemUse, itemSell, itemCompound), answered
// from the user's record and the configuration's Item and item_formula tables. An item row's "use"
// names what using it does; its "reward" is what a box gives, its "seconds" how long a buff lasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	/// <summary>
	/// What using quantity items of one row does to the record, before the items are taken; it
	/// returns the reply, whose shape the client reads by the item. The caller holds the record's lock.
	/// </summary>
	public delegate object ItemUse(UserRecord u, JToken row, int quantity, JToken req);

	public class ItemHandlers : IHandlerArea
	{
		/// <summary>The kinds of use, by the rows' "use" field; another area may add its own.</summary>
		public static readonly Dictionary<string, ItemUse> Uses = new Dictionary<string, ItemUse>
		{
			// ItemUseRes{result:{reward}}: each box gives its row's rewards, and takes a key if it needs one.
			["box"] = (u, row, quantity, req) =>
			{
				int key = (int)row["key"];
				if (key > 0 && u.ItemCount(key) < quantity)
				{
					throw new GameError("ITEM_KEY_NOT_ENOUGH", $"{quantity} of key {key} wanted");
				}
				if (key > 0)
				{
					u.TakeItems(key, quantity);
				}
				List<RewardRecord> rewards = StoreHandlers.Rewards(row["reward"], quantity);
				rewards.ForEach(u.AddReward);
				return new { result = new { reward = rewards } };
			},
			// ItemDoubleExpRes{result:{doubleExp}}: the buff runs on from its end, or from now.
			["double_exp"] = (u, row, quantity, req) =>
			{
				u.DoubleExp = Math.Max(u.DoubleExp, GameServer.Now) + (int)row["seconds"] * quantity;
				return new { result = new { doubleExp = u.DoubleExp } };
			},
		};

		public void Register(GameServer server)
		{
			// ItemUseReq{id, quantity, data} → the reply of the item's kind of use.
			server.Handle("itemUse", (s, req) =>
			{
				UserRecord u = s.User;
				JToken row = Row(server, req.Get<string>("id"));
				int quantity = req.Get<int>("quantity");
				if (row["use"] == null || !Uses.TryGetValue((string)row["use"], out ItemUse use))
				{
					throw new GameError("ITEM_CANNOT_USE", "item " + req.Get<string>("id") + " has no use here");
				}
				lock (u)
				{
					int typeId = int.Parse(req.Get<string>("id"));
					if (quantity <= 0 || u.ItemCount(typeId) < quantity)
					{
						throw new GameError("ITEM_NOT_ENOUGH", $"{quantity} of item {typeId} wanted");
					}
					object reply = use(u, row, quantity, req);
					u.TakeItems(typeId, quantity);
					return reply;
				}
			});

			// ItemSellReq{id, quantity} → ItemSellRes{result:[RewardVo]}: the row's coin a unit.
			server.Handle("itemSell", (s, req) =>
			{
				UserRecord u = s.User;
				JToken row = Row(server, req.Get<string>("id"));
				if (!(bool)row["can_sell"])
				{
					throw new GameError("ITEM_CANNOT_SELL", "item " + req.Get<string>("id") + " is not for sale");
				}
				int quantity = req.Get<int>("quantity");
				var coin = new RewardRecord { type = "currency", typeId = 1, quantity = (int)row["coin"] * quantity };
				lock (u)
				{
					u.TakeItems(int.Parse(req.Get<string>("id")), quantity);
					u.AddReward(coin);
				}
				return new { result = new[] { coin } };
			});

			// ItemCompoundReq{formulaId, items} → ItemCompoundRes{result:[RewardVo]}, result null when
			// the formula's chance (in ten-thousandths) fails; the materials are spent either way.
			server.Handle("itemCompound", (s, req) =>
			{
				UserRecord u = s.User;
				JToken formula = server.ServCfg["item_formula"]["list"][req.Get<int>("formulaId").ToString()];
				List<int> items = req.Get<List<int>>("items") ?? new List<int>();
				if (formula == null || !formula["materials"].Select(m => (int)m).OrderBy(m => m).SequenceEqual(items.OrderBy(m => m)))
				{
					throw new GameError("ITEM_FORMULA_NOT_MATCH", "no formula " + req.Get<int>("formulaId") + " of these items");
				}
				lock (u)
				{
					foreach (IGrouping<int, int> material in items.GroupBy(m => m))
					{
						if (u.ItemCount(material.Key) < material.Count())
						{
							throw new GameError("ITEM_NOT_ENOUGH", $"{material.Count()} of item {material.Key} wanted");
						}
					}
					items.ForEach(m => u.TakeItems(m, 1));
					if (Random.Shared.Next(10000) >= (int)formula["chance"])
					{
						return new { result = (object)null };
					}
					List<RewardRecord> rewards = StoreHandlers.Rewards(formula["reward"], 1);
					rewards.ForEach(u.AddReward);
					return new { result = rewards };
				}
			});
		}

		/// <summary>The configuration's row of an item, or a refusal for an unknown one.</summary>
		static JToken Row(GameServer server, string id)
		{
			return (id == null ? null : server.ServCfg["Item"]["list"][id]) ?? throw new GameError("ITEM_NOT_FOUND", "no item " + id);
		}
	}
}
