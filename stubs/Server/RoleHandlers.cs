// Stand-in for the game's server: the role actions of RoleProxy (roleInfo, roleUse, roleBuy,
// roleEvent, roleUpgrade, roleTalentEquip, roleTalentUnequip) and the talent grids that userGet and
// the profiles carry, all from the role table of the server configuration (servcfg.json "role").
// Roles with a "default" source are every user's for good; the others are had for a time. When the
// role in use runs out, the user is put back on the first default role and told so by a
// notification_s ROLE_UPDATE push.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The roles the user has or had, by type id.</summary>
		public Dictionary<int, RoleRecord> Roles = new Dictionary<int, RoleRecord>();
		/// <summary>The id of the talent in each grid; no entry for an empty grid.</summary>
		public Dictionary<int, int> TalentGrids = new Dictionary<int, int>();
		public int NextTalentId = 1;
	}

	/// <summary>The client's RoleInfo: endDateline -1 for a permanent role.</summary>
	public class RoleRecord
	{
		public int typeId;
		public int level;
		public int endDateline;
		public List<TalentRecord> talents = new List<TalentRecord>();

		public bool Exists() => endDateline < 0 || endDateline > GameServer.Now;
	}

	/// <summary>The client's TalentInfo.</summary>
	public class TalentRecord
	{
		public int id;
		public int talentTypeId;
	}

	public class RoleHandlers : IHandlerArea
	{
		public void Register(GameServer server)
		{
			// null → RoleInfoRes{result:{roles:[RoleInfo of every role of the table], talentGrid}}.
			server.Handle("roleInfo", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					Refresh(server, u);
					JToken templates = server.ServCfg["role"]["template"];
					var roles = templates.Children<JProperty>().Select(p => int.Parse(p.Name)).OrderBy(id => id)
						.Select(id => u.Roles.TryGetValue(id, out RoleRecord r) ? r : new RoleRecord { typeId = id }).ToList();
					return new { result = new { roles, talentGrid = TalentGrid(server, u) } };
				}
			});

			// RoleUseReq{roleId} → {}: the role in use, one the user has.
			server.Handle("roleUse", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					Refresh(server, u);
					u.Role = OwnedRole(u, req.Get<int>("roleId")).typeId;
					return new object();
				}
			});

			// RoleBuyReq{storeId} → {}: one store offer of a role, paid in coins or gems; a role
			// the user still has runs longer.
			server.Handle("roleBuy", (s, req) =>
			{
				UserRecord u = s.User;
				int storeId = req.Get<int>("storeId");
				foreach (JProperty role in server.ServCfg["role"]["template"].Children<JProperty>())
				{
					foreach (JToken offer in role.Value["template"])
					{
						JToken source = offer["source"];
						if (source == null || source.Type == JTokenType.Null || (string)source["type"] != "store" || (int)source["roleStoreId"] != storeId)
						{
							continue;
						}
						lock (u)
						{
							Refresh(server, u);
							Pay(u, (string)source["price"]["currency_type"], (int)source["price"]["currency_quantity"]);
							int typeId = int.Parse(role.Name);
							if (!u.Roles.TryGetValue(typeId, out RoleRecord record))
							{
								u.Roles[typeId] = record = new RoleRecord { typeId = typeId };
							}
							int expire = (int)offer["expire"];
							if (expire == 0)
							{
								record.endDateline = -1;
							}
							else if (record.endDateline >= 0)
							{
								record.endDateline = (record.Exists() ? record.endDateline : GameServer.Now) + expire;
							}
							Marquee.JustGot(server, u, "role", typeId);
							return new object();
						}
					}
				}
				throw new GameError("ROLE_STORE_NOT_FOUND", "no role offer " + storeId);
			});

			// null → {}: the user tapped a role's name; nothing is kept of it (a login is still asked for).
			server.Handle("roleEvent", (s, req) =>
			{
				_ = s.User;
				return new object();
			});

			// RoleUpgradeReq{roleId, isCostGem} → {}: one level up for the material items of the
			// role's level; with isCostGem the missing items are paid at their price_gem. The new
			// level's talent is unlocked.
			server.Handle("roleUpgrade", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					Refresh(server, u);
					RoleRecord role = OwnedRole(u, req.Get<int>("roleId"));
					JArray levels = (JArray)server.ServCfg["role"]["template"][role.typeId.ToString()]["level_list"];
					JToken level = levels.FirstOrDefault(l => (int)l["level"] == role.level);
					JToken next = levels.FirstOrDefault(l => (int)l["level"] == role.level + 1);
					if (level == null || next == null)
					{
						throw new GameError("ROLE_MAX_LEVEL", "role " + role.typeId + " is at its top level");
					}
					int material = (int)level["material"];
					int need = (int)level["exp"];
					int have = u.ItemCount(material);
					if (have < need)
					{
						if (!req.Get<bool>("isCostGem"))
						{
							throw new GameError("ROLE_MATERIAL_NOT_ENOUGH", "needs " + need + " of item " + material);
						}
						Pay(u, "gem", (need - have) * (int)server.ServCfg["Item"]["list"][material.ToString()]["price_gem"]);
					}
					if (System.Math.Min(have, need) > 0)
					{
						u.TakeItems(material, System.Math.Min(have, need));
					}
					role.level++;
					int talent = (int)next["unlock_talent"];
					if (talent > 0)
					{
						role.talents.Add(new TalentRecord { id = u.NextTalentId++, talentTypeId = talent });
					}
					return new object();
				}
			});

			// RoleTalentEquipReq{talentId, grid} → {}: an unlocked talent into an open grid; grid 0
			// takes the first open, empty one.
			server.Handle("roleTalentEquip", (s, req) =>
			{
				UserRecord u = s.User;
				int talentId = req.Get<int>("talentId");
				int grid = req.Get<int>("grid");
				lock (u)
				{
					if (!u.Roles.Values.Any(r => r.talents.Any(t => t.id == talentId)))
					{
						throw new GameError("ROLE_TALENT_NOT_FOUND", "no talent " + talentId);
					}
					if (u.TalentGrids.ContainsValue(talentId))
					{
						throw new GameError("ROLE_TALENT_EQUIPPED", "talent " + talentId + " is equipped");
					}
					List<int> open = OpenGrids(server, u);
					if (grid == 0)
					{
						grid = open.FirstOrDefault(g => !u.TalentGrids.ContainsKey(g));
						if (grid == 0)
						{
							throw new GameError("ROLE_GRID_FULL", "no free talent grid");
						}
					}
					else if (!open.Contains(grid))
					{
						throw new GameError("ROLE_GRID_LOCKED", "grid " + grid + " is closed");
					}
					u.TalentGrids[grid] = talentId;
					return new object();
				}
			});

			// RoleTalentUnequipReq{grid} → {}: the grid is emptied.
			server.Handle("roleTalentUnequip", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					u.TalentGrids.Remove(req.Get<int>("grid"));
				}
				return new object();
			});
		}

		/// <summary>
		/// Gives the user the default roles and, when the role in use is none or has run out, puts
		/// the user on the first default role (with a ROLE_UPDATE push if there was one in use).
		/// </summary>
		public static void Refresh(GameServer server, UserRecord u)
		{
			int first = 0;
			foreach (JProperty role in server.ServCfg["role"]["template"].Children<JProperty>())
			{
				if (!role.Value["template"].Any(o => o["source"] != null && o["source"].Type != JTokenType.Null && (string)o["source"]["type"] == "default"))
				{
					continue;
				}
				int typeId = int.Parse(role.Name);
				if (first == 0)
				{
					first = typeId;
				}
				if (!u.Roles.TryGetValue(typeId, out RoleRecord record))
				{
					u.Roles[typeId] = record = new RoleRecord { typeId = typeId };
				}
				record.endDateline = -1;
			}
			if (first != 0 && !(u.Roles.TryGetValue(u.Role, out RoleRecord inUse) && inUse.Exists()))
			{
				bool hadRole = u.Role != 0;
				u.Role = first;
				if (hadRole)
				{
					server.Push(u.Uid, "notification_s", new { name = "ROLE_UPDATE", data = new { role = u.Role } });
				}
			}
		}

		/// <summary>
		/// The client's talentGrid, Dictionary&lt;string, GridInfo&gt;: every grid of the table with
		/// its lock and its talent (null when empty).
		/// </summary>
		public static JObject TalentGrid(GameServer server, UserRecord u)
		{
			lock (u)
			{
				Refresh(server, u);
				List<int> open = OpenGrids(server, u);
				List<TalentRecord> talents = u.Roles.Values.SelectMany(r => r.talents).ToList();
				JObject grids = new JObject();
				foreach (JProperty grid in server.ServCfg["role"]["talent_grid"].Children<JProperty>())
				{
					int id = int.Parse(grid.Name);
					TalentRecord talent = u.TalentGrids.TryGetValue(id, out int talentId) ? talents.FirstOrDefault(t => t.id == talentId) : null;
					grids[grid.Name] = JObject.FromObject(new { id, @lock = !open.Contains(id), talent });
				}
				return grids;
			}
		}

		/// <summary>
		/// Grids open to the user: "default" ones, "role_level" ones once the levels of all the
		/// user's roles add up to the value, and "vip" ones never (no user is VIP here).
		/// </summary>
		static List<int> OpenGrids(GameServer server, UserRecord u)
		{
			int totalLevel = u.Roles.Values.Sum(r => r.level);
			List<int> open = new List<int>();
			foreach (JProperty grid in server.ServCfg["role"]["talent_grid"].Children<JProperty>())
			{
				string type = (string)grid.Value["unlock_type"];
				if (type == "default" || (type == "role_level" && totalLevel >= (int)grid.Value["value"]))
				{
					open.Add(int.Parse(grid.Name));
				}
			}
			open.Sort();
			return open;
		}

		static RoleRecord OwnedRole(UserRecord u, int typeId)
		{
			if (!u.Roles.TryGetValue(typeId, out RoleRecord role) || !role.Exists())
			{
				throw new GameError("ROLE_NOT_OWNED", "the user has no role " + typeId);
			}
			return role;
		}

		static void Pay(UserRecord u, string currency, int quantity)
		{
			if (currency == "gem")
			{
				if (u.Gem < quantity)
				{
					throw new GameError("ROLE_GEM_NOT_ENOUGH", "needs " + quantity + " gems");
				}
				u.Gem -= quantity;
			}
			else
			{
				if (u.Coin < quantity)
				{
					throw new GameError("ROLE_COIN_NOT_ENOUGH", "needs " + quantity + " coins");
				}
				u.Coin -= quantity;
			}
		}
	}
}
