// Stand-in for the game's server: the skills (servcfg.json "skill": levels by type, each with its
// effect, uses a day, and the coins and skill points it costs to reach). Every skill starts at level
// 0; its uses are counted by the user's local day. A reset takes every skill back to 0, gives the
// skill points back and keeps the coins paid as "remainCoin", spent first on later upgrades. The
// first reset of a day is free, later ones cost ResetGem.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The day the skill uses were last counted from, and the day of the last reset.</summary>
		public int SkillDay;
		public int SkillResetDay = -1;
	}

	public class SkillHandlers : IHandlerArea
	{
		/// <summary>Gems of a reset after the day's free one.</summary>
		public const int ResetGem = 50;
		/// <summary>Talent effect id of the skill coin discount, in ten-thousandths.</summary>
		const int SkillCoinEffect = 8;

		public void Register(GameServer server)
		{
			// SkillUpgradeReq{typeId} → {}: the next level for its skill points and coins (less the
			// talents' discount), remainCoin paid first.
			server.Handle("skillUpgrade", (s, req) =>
			{
				UserRecord u = s.User;
				int typeId = req.Get<int>("typeId");
				lock (u)
				{
					SkillState skill = Skills(server, u).FirstOrDefault(k => k.typeId == typeId) ?? throw new GameError("SKILL_NOT_FOUND", "no skill " + typeId);
					JToken next = Level(server, typeId, skill.level + 1) ?? throw new GameError("SKILL_MAX_LEVEL", "skill " + typeId + " is at its top level");
					int points = (int)next["skill_point"];
					long coin = (long)Math.Ceiling((int)next["coin"] * (1 - TalentValue(server, u, SkillCoinEffect) / 10000d));
					if (u.SkillPoint < points)
					{
						throw new GameError("SKILL_POINT_NOT_ENOUGH", "needs " + points + " skill points");
					}
					if (u.SkillRemainCoin + u.Coin < coin)
					{
						throw new GameError("COIN_NOT_ENOUGH", coin + " coins needed");
					}
					long fromRemain = Math.Min(coin, u.SkillRemainCoin);
					u.SkillRemainCoin -= fromRemain;
					u.Coin -= (int)(coin - fromRemain);
					u.SkillPoint -= points;
					skill.level++;
					return new object();
				}
			});

			// null → {}: every skill back to level 0 for costGem.
			server.Handle("skillReset", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					List<SkillState> skills = Skills(server, u);
					if (skills.All(k => k.level == 0))
					{
						throw new GameError("SKILL_NOT_LEARNED", "no skill to reset");
					}
					u.Pay(0, ResetCost(u));
					foreach (SkillState skill in skills)
					{
						for (int level = 1; level <= skill.level; level++)
						{
							JToken cfg = Level(server, skill.typeId, level);
							u.SkillPoint += (int)cfg["skill_point"];
							u.SkillRemainCoin += (int)cfg["coin"];
						}
						skill.level = 0;
					}
					u.SkillResetDay = u.Today;
					return new object();
				}
			});
		}

		/// <summary>The client's SkillInfos: every skill of the config, the next day's start and the reset's price.</summary>
		public static object Info(GameServer server, UserRecord u)
		{
			lock (u)
			{
				int nextRefresh = (u.Today + 1) * 86400 - u.TimeZoneOffset;
				return new { skills = Skills(server, u), nextRefreshDataline = nextRefresh, costGem = ResetCost(u), remainCoin = u.SkillRemainCoin };
			}
		}

		/// <summary>
		/// The user's skills, one for each type of the config (level 0 for one never learned), with
		/// the uses counted afresh on a new day. The caller holds the record's lock.
		/// </summary>
		public static List<SkillState> Skills(GameServer server, UserRecord u)
		{
			if (u.SkillDay != u.Today)
			{
				u.SkillDay = u.Today;
				u.Skills.ForEach(k => k.usedNum = 0);
			}
			foreach (JProperty type in server.ServCfg["skill"]["list"].Children<JProperty>())
			{
				int typeId = int.Parse(type.Name);
				if (!u.Skills.Any(k => k.typeId == typeId))
				{
					u.Skills.Add(new SkillState { typeId = typeId });
				}
			}
			return u.Skills;
		}

		/// <summary>A skill's level of the config, or null past its top.</summary>
		public static JToken Level(GameServer server, int typeId, int level)
		{
			return server.ServCfg["skill"]["list"][typeId.ToString()]?[level.ToString()];
		}

		static int ResetCost(UserRecord u)
		{
			return u.SkillResetDay == u.Today ? ResetGem : 0;
		}

		/// <summary>What the equipped talents of an effect add up to.</summary>
		public static int TalentValue(GameServer server, UserRecord u, int effectId)
		{
			List<TalentRecord> talents = u.Roles.Values.SelectMany(r => r.talents).ToList();
			return u.TalentGrids.Values.Select(id => talents.FirstOrDefault(t => t.id == id)).Where(t => t != null)
				.Select(t => server.ServCfg["role"]["talent"][t.talentTypeId.ToString()])
				.Where(t => t != null && (int)t["effect_id"] == effectId).Sum(t => (int)t["value"]);
		}
	}
}
