// Stand-in for the game's server: the treasure actions (treasureInfo is with the hall's), answered
// from the user's record and the configuration's treasure table. A treasure goes into the slot of
// its type; the slot keeps its level. The record keeps the treasures and the slots in the client's
// shapes (TreasureInfo, TreasureEquipInfo), a slot holding a copy of its treasure. The equipped
// treasures take effect when a hand is settled (HandSettled).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class TreasureHandlers : IHandlerArea
	{
		/// <summary>Chance in percent that a level refresh goes up.</summary>
		public const int LevelUpPercent = 50;
		/// <summary>The attributes of an evolved treasure: two of the client's treasure_attr types, worth 1-10 each.</summary>
		static readonly int[] AttrTypes = { 1, 2, 3, 4 };
		public const int AttrCount = 2;
		public const int AttrMax = 10;

		public void Register(GameServer server)
		{
			// TreasureEquipReq{treasureId} → {}: into the slot of its type, in place of the one there.
			server.Handle("treasureEquip", (s, req) => Change(s.User, u =>
			{
				JObject treasure = Treasure(u, req.Get<int>("treasureId"));
				Slot(u, (int)Item(server, treasure)["type_id"])["treasure"] = treasure.DeepClone();
			}));

			// TreasureUnLoadReq{type} → {}.
			server.Handle("treasureUnEquip", (s, req) => Change(s.User, u => Slot(u, req.Get<int>("type"))["treasure"] = null));

			// TreasureSellReq{treasureId} → {}: for its sell_coin, unless it is equipped.
			server.Handle("treasureSell", (s, req) => Change(s.User, u =>
			{
				JObject treasure = BagTreasure(u, req.Get<int>("treasureId"));
				u.Coin += (int)Item(server, treasure)["sell_coin"];
				treasure.Remove();
			}));

			// TreasureRefreshLevelReq{type, safeguardGem} → {result:{changeLevel}}: pays the level's
			// coins; up one level or, unless the evolve protect_gem guards it, down one (not below 1).
			server.Handle("treasureRefreshLevel", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					JObject slot = EquippedSlot(u, req.Get<int>("type"));
					int level = (int)slot["level"];
					JArray costs = (JArray)server.ServCfg["treasure"]["level_coin"][slot["type"].ToString()];
					if (level > costs.Count)
					{
						throw new GameError("TREASURE_LEVEL_MAX", "slot " + slot["type"] + " is at its top level");
					}
					int gem = req.Get<bool>("safeguardGem") ? (int)Item(server, (JObject)slot["treasure"])["evolve"]["protect_gem"] : 0;
					u.Pay((int)costs[level - 1], gem);
					int change = Random.Shared.Next(100) < LevelUpPercent ? 1 : (gem > 0 || level == 1 ? 0 : -1);
					slot["level"] = level + change;
					return new { result = new { changeLevel = change } };
				}
			});

			// TreasureRefreshRatityReq{treasureId, costTreasureId, safeguardGem} → {result:{success}}:
			// spends a treasure of the same type from the bag, or with costTreasureId 0 the
			// refresh_gem. It succeeds when a throw of 0-39 reaches the success mark, which drops by a
			// tenth of the success_mask for each failure of that treasure type (not below 0.4 of it,
			// nor below 2); success moves the treasure one quality up.
			server.Handle("treasureRefreshRarity", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					JObject treasure = EquippedTreasure(u, req.Get<int>("treasureId"));
					JToken item = Item(server, treasure);
					JToken next = NextQuality(server, item);
					if (next == null)
					{
						throw new GameError("TREASURE_QUALITY_MAX", "treasure " + treasure["treasureId"] + " is at its top quality");
					}
					int costId = req.Get<int>("costTreasureId");
					if (costId == 0)
					{
						u.Pay(0, (int)item["refresh_gem"]);
					}
					else
					{
						JObject cost = BagTreasure(u, costId);
						if ((int)Item(server, cost)["type_id"] != (int)item["type_id"])
						{
							throw new GameError("TREASURE_MATERIAL_INVALID", "treasure " + costId + " is of another type");
						}
						cost.Remove();
					}
					int typeId = (int)treasure["treasureTypeId"];
					JObject failed = u.RarityRefreshTimes.Children<JObject>().FirstOrDefault(t => (int)t["treasureTypeId"] == typeId);
					int failedTimes = failed == null ? 0 : (int)failed["failedTimes"];
					int mask = (int)item["success_mask"];
					bool success = Random.Shared.Next(40) >= Math.Max(2, Math.Max(0.4 * mask, (1 - 0.1 * failedTimes) * mask));
					if (success)
					{
						failed?.Remove();
						treasure["treasureTypeId"] = (int)next["id"];
						Equip(u, treasure);
					}
					else if (failed == null)
					{
						u.RarityRefreshTimes.Add(new JObject { ["treasureTypeId"] = typeId, ["failedTimes"] = 1 });
					}
					else
					{
						failed["failedTimes"] = failedTimes + 1;
					}
					return new { result = new { success } };
				}
			});

			// TreasureAdvanceReq{treasureId, costTreasureIds} → {result:TreasureInfo}: a treasure at
			// its type's top quality evolves for top quality treasures from the bag and gets its
			// attributes.
			server.Handle("treasureEvolve", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					JObject treasure = EquippedTreasure(u, req.Get<int>("treasureId"));
					JToken item = Item(server, treasure);
					List<JObject> materials = Materials(u, req);
					if (materials.Any(t => (int)Item(server, t)["rarity"] != 5))
					{
						throw new GameError("TREASURE_MATERIAL_INVALID", "only top quality treasures are spent");
					}
					if ((int)treasure["exLevel"] > 0 || materials.Count == 0 || NextQuality(server, item) != null)
					{
						throw new GameError("TREASURE_CANNOT_EVOLVE", "treasure " + treasure["treasureId"] + " cannot evolve");
					}
					materials.ForEach(t => t.Remove());
					treasure["exLevel"] = 1;
					treasure["attr"] = new JArray(AttrTypes.OrderBy(t => Random.Shared.Next()).Take(AttrCount).Select(Attr));
					Equip(u, treasure);
					return new { result = treasure.DeepClone() };
				}
			});

			// EvolvementRefreshReq{treasureId, isCostGem, costTreasureIds, lockAttrType} →
			// {result:TreasureInfo}: new attributes for an evolved treasure but the locked one, for
			// treasures of the bag or the gems of the slot's gem refresh count; a lock costs the
			// type's lock_attr_gem.
			server.Handle("treasureEvolvementRefresh", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					JObject treasure = EquippedTreasure(u, req.Get<int>("treasureId"));
					JToken item = Item(server, treasure);
					if ((int)treasure["exLevel"] == 0)
					{
						throw new GameError("TREASURE_NOT_EVOLVED", "treasure " + treasure["treasureId"] + " has not evolved");
					}
					JObject slot = EquippedSlot(u, (int)item["type_id"]);
					int lockType = req.Get<int>("lockAttrType");
					int gem = lockType > 0 ? (int)server.ServCfg["treasure"]["lock_attr_gem"][item["type_id"].ToString()] : 0;
					List<JObject> materials = new List<JObject>();
					if (req.Get<bool>("isCostGem"))
					{
						JArray costs = (JArray)item["evolve"]["refresh_gem"];
						gem += (int)costs[Math.Min((int)slot["evolveRarityGemTimes"], costs.Count - 1)];
					}
					else if ((materials = Materials(u, req)).Count == 0)
					{
						throw new GameError("TREASURE_MATERIAL_INVALID", "no treasure to spend");
					}
					u.Pay(0, gem);
					materials.ForEach(t => t.Remove());
					if (req.Get<bool>("isCostGem"))
					{
						slot["evolveRarityGemTimes"] = (int)slot["evolveRarityGemTimes"] + 1;
					}
					List<JToken> kept = treasure["attr"].Where(a => (int)a["attrType"] == lockType).ToList();
					IEnumerable<int> types = AttrTypes.Where(t => t != lockType).OrderBy(t => Random.Shared.Next()).Take(AttrCount - kept.Count);
					treasure["attr"] = new JArray(kept.Concat(types.Select(Attr)));
					Equip(u, treasure);
					return new { result = treasure.DeepClone() };
				}
			});
		}

		/// <summary>
		/// A hand settled for the user (Table.End): each equipped treasure takes effect at its row's
		/// effect_chance in ten-thousandths (an evolved one's evolve chance), a coin treasure giving
		/// coins in its slot level's type_1 range, an exp treasure exp in the type_3 range, an item
		/// treasure one item of the config's kinds, into the bag. Returns the client's TreasureResult,
		/// null when none took effect. The caller holds the record's lock.
		/// </summary>
		public static JObject HandSettled(GameServer server, UserRecord u)
		{
			JObject result = new JObject();
			JToken cfg = server.ServCfg["treasure"];
			foreach (JObject slot in u.EquippedTreasures.Children<JObject>().Where(e => e["treasure"].Type != JTokenType.Null))
			{
				JObject treasure = (JObject)slot["treasure"];
				JToken item = Item(server, treasure);
				int chance = (int)((int)treasure["exLevel"] > 0 ? item["evolve"] : item)["effect_chance"];
				if (Random.Shared.Next(10000) >= chance)
				{
					continue;
				}
				string level = slot["level"].ToString();
				switch ((int)slot["type"])
				{
					case 1:
						int coin = Random.Shared.Next((int)cfg["type_1"][level]["coin_min"], (int)cfg["type_1"][level]["coin_max"] + 1);
						u.Coin += coin;
						result["type_1"] = new JObject { ["coin"] = coin };
						break;
					case 2:
						string kind = ((JObject)server.ServCfg["Item"]["list"]).Properties().OrderBy(p => Random.Shared.Next()).First().Name;
						JArray reward = new JArray(new JObject { ["type"] = "item", ["type_id"] = int.Parse(kind), ["quantity"] = 1 });
						StoreHandlers.Rewards(reward, 1).ForEach(u.AddReward);
						result["type_2"] = new JObject { ["reward"] = reward };
						break;
					case 3:
						int exp = Random.Shared.Next((int)cfg["type_3"][level]["exp_min"], (int)cfg["type_3"][level]["exp_max"] + 1);
						Progress.AddExp(server, u, exp);
						result["type_3"] = new JObject { ["exp"] = exp };
						break;
				}
			}
			return result.HasValues ? result : null;
		}

		/// <summary>Runs a change of the record under its lock; the reply is empty.</summary>
		static object Change(UserRecord u, Action<UserRecord> change)
		{
			lock (u)
			{
				change(u);
			}
			return new object();
		}

		static JObject Attr(int type)
		{
			return new JObject { ["attrType"] = type, ["attrValue"] = Random.Shared.Next(1, AttrMax + 1) };
		}

		/// <summary>The treasure of the same type one quality (rarity, then sub rarity) up; null at the top.</summary>
		static JToken NextQuality(GameServer server, JToken item)
		{
			Func<JToken, int> quality = t => (int)t["rarity"] * 100 + (int)t["sub_rarity"];
			return ((JObject)server.ServCfg["treasure"]["item"]).PropertyValues()
				.Where(t => (int)t["type_id"] == (int)item["type_id"] && quality(t) > quality(item)).OrderBy(quality).FirstOrDefault();
		}

		static JToken Item(GameServer server, JObject treasure)
		{
			return server.ServCfg["treasure"]["item"][treasure["treasureTypeId"].ToString()];
		}

		static JObject Treasure(UserRecord u, int treasureId)
		{
			return u.Treasures.Children<JObject>().FirstOrDefault(t => (int)t["treasureId"] == treasureId)
				?? throw new GameError("TREASURE_NOT_FOUND", "no treasure " + treasureId);
		}

		static JObject Slot(UserRecord u, int type)
		{
			return u.EquippedTreasures.Children<JObject>().FirstOrDefault(e => (int)e["type"] == type)
				?? throw new GameError("TREASURE_SLOT_NOT_FOUND", "no treasure slot " + type);
		}

		static bool IsEquipped(UserRecord u, JObject treasure)
		{
			return u.EquippedTreasures.Any(e => e["treasure"].Type != JTokenType.Null && (int)e["treasure"]["treasureId"] == (int)treasure["treasureId"]);
		}

		static JObject EquippedSlot(UserRecord u, int type)
		{
			JObject slot = Slot(u, type);
			return slot["treasure"].Type != JTokenType.Null ? slot : throw new GameError("TREASURE_NOT_EQUIPPED", "slot " + type + " is empty");
		}

		static JObject EquippedTreasure(UserRecord u, int treasureId)
		{
			JObject treasure = Treasure(u, treasureId);
			return IsEquipped(u, treasure) ? treasure : throw new GameError("TREASURE_NOT_EQUIPPED", "treasure " + treasureId + " is not equipped");
		}

		/// <summary>A treasure in the bag, that is not equipped.</summary>
		static JObject BagTreasure(UserRecord u, int treasureId)
		{
			JObject treasure = Treasure(u, treasureId);
			return IsEquipped(u, treasure) ? throw new GameError("TREASURE_EQUIPPED", "treasure " + treasureId + " is equipped") : treasure;
		}

		/// <summary>The request's costTreasureIds: treasures of the bag, or a refusal.</summary>
		static List<JObject> Materials(UserRecord u, JToken req)
		{
			return (req.Get<List<int>>("costTreasureIds") ?? new List<int>()).Select(id => BagTreasure(u, id)).ToList();
		}

		/// <summary>Puts the treasure's changed copy back in its slot.</summary>
		static void Equip(UserRecord u, JObject treasure)
		{
			foreach (JObject slot in u.EquippedTreasures.Children<JObject>().Where(e => e["treasure"].Type != JTokenType.Null && (int)e["treasure"]["treasureId"] == (int)treasure["treasureId"]))
			{
				slot["treasure"] = treasure.DeepClone();
			}
		}
	}
}
