// Stand-in for the game's server: the guilds (GuildStore). Creating one costs the config's
// guild.cost_gem gems; a leader or coleader answers the join requests (the leader's autoJoin takes
// everyone at once), edits the notice and removes members below them; the leader changes roles,
// passes on the lead (becoming a member) and disbands. Coins invested in a building raise its level
// while they reach its row's coin (the total that passes that level) and a higher row exists.
// Missions count by day (UTC): mission 1 hands played, 2 hands won (the table's game stats), 3
// investments. A public mission counts the members' day (from joining, or from the day's first
// count) and gives its activity once done; each member opens the activity boxes it reaches once a
// day. A personal mission is offered to each member, advanced once accepted by the host's and
// assistants' counters, and rewards each of them. Rewards of type "guild" go to the guild's coins.
// A hand settled or an investment that completes a mission tells the guild (guild_mission_complete_s
// to a personal mission's participants, guild_mission_public_complete_s to every member).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public class GuildHandlers : IHandlerArea
	{
		public const int MaxNameLength = 12;
		public const int MaxIntroductionLength = 50;

		static int Today => GameServer.Now / 86400;

		public void Register(GameServer server)
		{
			GuildStore guilds = server.Guilds;

			// null → GuildUserInfoRes{result:{guild, role, joinDateline, totalContribution, requestedGuilds, contribution}}.
			server.Handle("guildUserInfo", (s, req) =>
			{
				lock (guilds)
				{
					Guild g = guilds.OfUser(s.Uid);
					GuildMember m = g?.Members[s.Uid];
					var requestedGuilds = guilds.All().SelectMany(o => o.Requests.Where(r => r.Uid == s.Uid).Select(r => Request(o, r))).ToList();
					return new { result = new { guild = g == null ? null : Info(server, g), role = m?.Role ?? string.Empty, joinDateline = m?.JoinDateline ?? 0, totalContribution = m?.TotalContribution ?? 0, requestedGuilds, contribution = m?.Contribution ?? new Dictionary<string, long>() } };
				}
			});
			// null → GuildListRes{result:[GuildInfoProfile]}, by rank.
			server.Handle("guildList", (s, req) =>
			{
				lock (guilds)
				{
					return new { result = Ranked(guilds).Select((g, i) => Profile(server, g, i + 1)).ToList() };
				}
			});
			// GuildSearchByNameReq{name} → the guilds whose name holds it, by rank.
			server.Handle("guildSearchByName", (s, req) =>
			{
				string name = req.Get<string>("name") ?? string.Empty;
				lock (guilds)
				{
					return new { result = Ranked(guilds).Select((g, i) => (g, rank: i + 1)).Where(r => r.g.Name.Contains(name, StringComparison.OrdinalIgnoreCase)).Select(r => Profile(server, r.g, r.rank)).ToList() };
				}
			});
			server.Handle("guildInfo", (s, req) =>
			{
				lock (guilds)
				{
					return new { result = Info(server, Find(guilds, req)) };
				}
			});
			server.Handle("guildMembers", (s, req) =>
			{
				lock (guilds)
				{
					Guild g = Find(guilds, req);
					return new { result = g.Members.Values.Select(m => Member(server, m)).ToList() };
				}
			});

			// GuildCreateReq{name} → GuildCreateRes{result:{usedGem, gid}}.
			server.Handle("guildCreate", (s, req) =>
			{
				UserRecord u = s.User;
				string name = (req.Get<string>("name") ?? string.Empty).Trim();
				int cost = (int)Cfg(server)["cost_gem"];
				lock (guilds)
				{
					NotInGuild(guilds, u.Uid);
					if (name.Length == 0 || name.Length > MaxNameLength)
					{
						throw new GameError("GUILD_NAME_INVALID", "name " + name);
					}
					if (guilds.All().Any(g => g.Name == name))
					{
						throw new GameError("GUILD_NAME_EXISTS", "name " + name);
					}
					lock (u)
					{
						u.Pay(0, cost);
					}
					Guild guild = guilds.Create(name, u);
					guilds.All().ForEach(g => g.Requests.RemoveAll(r => r.Uid == u.Uid));
					return new { result = new { usedGem = cost, gid = guild.Gid } };
				}
			});
			// GuildRequestReq{gid}: a request to its leader and coleaders (notification_s
			// GUILD_MEMBER_REQUEST), or at once a member of a guild with autoJoin (guild_answer_s).
			server.Handle("guildRequest", (s, req) =>
			{
				lock (guilds)
				{
					NotInGuild(guilds, s.Uid);
					Guild g = Find(guilds, req);
					if (g.Requests.Any(r => r.Uid == s.Uid))
					{
						throw new GameError("GUILD_REQUEST_EXISTS", "already requested " + g.Gid);
					}
					NotFull(server, g);
					if (g.AutoJoin)
					{
						g.Join(s.User, Guild.Member);
						guilds.All().ForEach(o => o.Requests.RemoveAll(r => r.Uid == s.Uid));
						server.Push(s.Uid, "guild_answer_s", new { answer = "accept", gid = g.Gid });
					}
					else
					{
						g.Requests.Add(new GuildRequest { Id = guilds.NextId(), Uid = s.Uid, RequestDateline = GameServer.Now });
						foreach (GuildMember m in g.Members.Values.Where(m => m.Role != Guild.Member))
						{
							server.Push(m.Uid, "notification_s", new { name = "GUILD_MEMBER_REQUEST", data = new { uid = s.Uid } });
						}
					}
					return new { result = true };
				}
			});
			// GuildListRequestsReq{gid} → [GuildRequestVo{id, uid, requestDateline, profile}].
			server.Handle("guildListRequests", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Allow(me.Role != Guild.Member);
					return new { result = g.Requests.Select(r => new { id = r.Id, uid = r.Uid.ToString(), requestDateline = r.RequestDateline, profile = server.Users.Get(r.Uid).Profile(server) }).ToList() };
				}
			});
			// GuildAnswerRequestReq{gid, id, answer "accept"|"reject"}; the applicant gets guild_answer_s.
			server.Handle("guildAnswerRequest", (s, req) =>
			{
				string answer = req.Get<string>("answer");
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Allow(me.Role != Guild.Member);
					GuildRequest request = g.Requests.Find(r => r.Id == req.Get<int>("id")) ?? throw new GameError("GUILD_REQUEST_NOT_FOUND", "no request " + req.Get<int>("id"));
					if (answer == "accept")
					{
						NotFull(server, g);
						g.Join(server.Users.Get(request.Uid), Guild.Member);
						guilds.All().ForEach(o => o.Requests.RemoveAll(r => r.Uid == request.Uid));
					}
					else
					{
						g.Requests.Remove(request);
					}
					server.Push(request.Uid, "guild_answer_s", new { answer, gid = g.Gid });
					return new { result = true };
				}
			});
			server.Handle("guildSetAutoJoin", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Allow(me.Role == Guild.Leader);
					g.AutoJoin = req.Get<bool>("autoJoin");
					return new { result = true };
				}
			});
			server.Handle("guildUpdateIntroduction", (s, req) =>
			{
				string introduction = req.Get<string>("introduction") ?? string.Empty;
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Allow(me.Role != Guild.Member);
					if (introduction.Length > MaxIntroductionLength)
					{
						throw new GameError("INVALID_TEXT", "introduction too long");
					}
					g.Introduction = introduction;
					return new { result = true };
				}
			});
			// GuildChangeRoleReq{gid, uid, role}: the leader's; the member gets guild_role_change_s,
			// and so does the leader who passes on the lead.
			server.Handle("guildChangeRole", (s, req) =>
			{
				string role = req.Get<string>("role");
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Allow(me.Role == Guild.Leader);
					GuildMember other = Other(g, s, req);
					if (role != Guild.Leader && role != Guild.Coleader && role != Guild.Member)
					{
						throw new GameError("GUILD_ROLE_INVALID", "role " + role);
					}
					other.Role = role;
					server.Push(other.Uid, "guild_role_change_s", new { role });
					if (role == Guild.Leader)
					{
						me.Role = Guild.Member;
						server.Push(me.Uid, "guild_role_change_s", new { role = me.Role });
					}
					return new { result = true };
				}
			});
			// GuildKickReq{gid, uid}: a leader's or coleader's, on a lower role; the member gets
			// notification_s GUILD_KICK.
			server.Handle("guildKick", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					GuildMember other = Other(g, s, req);
					Allow(me.Role == Guild.Leader || (me.Role == Guild.Coleader && other.Role == Guild.Member));
					g.Leave(other.Uid);
					server.Push(other.Uid, "notification_s", new { name = "GUILD_KICK", data = new { id = g.Gid } });
					return new { result = true };
				}
			});
			// The leader disbands rather than leaves.
			server.Handle("guildLeave", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					if (me.Role == Guild.Leader)
					{
						throw new GameError("GUILD_LEADER_CANNOT_LEAVE", "the leader disbands the guild");
					}
					g.Leave(s.Uid);
					return new { result = true };
				}
			});
			// The leader's; the other members get notification_s GUILD_DISMISS.
			server.Handle("guildDismiss", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Allow(me.Role == Guild.Leader);
					guilds.Remove(g.Gid);
					foreach (int uid in g.Members.Keys.Where(uid => uid != s.Uid))
					{
						server.Push(uid, "notification_s", new { name = "GUILD_DISMISS", data = new { id = g.Gid } });
					}
					return new { result = true };
				}
			});

			// GuildContributeReq{gid, typeId, coin} → GuildContributeRes{result:BuildInfo}.
			server.Handle("guildContribute", (s, req) =>
			{
				UserRecord u = s.User;
				long coin = req.Get<long>("coin");
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Building b = g.Buildings.Values.FirstOrDefault(x => x.typeId == req.Get<int>("typeId"));
					if (b == null || Row(server, b.typeId, 1) == null)
					{
						throw new GameError("GUILD_BUILDING_INVALID", "no building " + req.Get<int>("typeId"));
					}
					if (Row(server, b.typeId, b.level + 1) == null)
					{
						throw new GameError("GUILD_BUILDING_MAX_LEVEL", "building " + b.typeId);
					}
					if (coin <= 0)
					{
						throw new GameError("GUILD_COIN_INVALID", "coin " + coin);
					}
					lock (u)
					{
						u.Pay(coin, 0);
					}
					b.totalCoin += coin;
					me.Contribution["type_" + b.typeId] += coin;
					me.TotalContribution += coin;
					me.Investments++;
					Counted(server, s.Uid);
					while (Row(server, b.typeId, b.level + 1) != null && b.totalCoin >= (long)Row(server, b.typeId, b.level)["coin"])
					{
						b.level++;
					}
					return new { result = b };
				}
			});
			// GuildContributeRankReq{gid, typeId} → {result:{list:[{uid, rank, value, memberInfo}]}}.
			server.Handle("guildBuildingContributeRank", (s, req) =>
			{
				string key = "type_" + req.Get<int>("typeId");
				lock (guilds)
				{
					Guild g = Find(guilds, req);
					var ranked = g.Members.Values.Where(m => m.Contribution.GetValueOrDefault(key) > 0).OrderByDescending(m => m.Contribution[key]).ToList();
					return new { result = new { list = ranked.Select((m, i) => new { uid = m.Uid, rank = i + 1, value = m.Contribution[key], memberInfo = Member(server, m) }).ToList() } };
				}
			});
			// The guild's level follows its headquarters: the leader's check answers it with the
			// guild's coins.
			server.Handle("guildUpgrade", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Allow(me.Role == Guild.Leader);
					return new { result = new { level = g.Level, guildCoin = g.Coin } };
				}
			});

			// GuildMissionPublicInfoReq{gid} → {result:{activity, rewardedActivity, status:{key → {id, value, isDone}}}}.
			server.Handle("guildMissionPublicInfo", (s, req) =>
			{
				UserRecord u = s.User;
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					var status = PublicMissions(server, g);
					return new { result = new { activity = Activity(server, status), rewardedActivity = RewardedActivity(u), status } };
				}
			});
			// GuildMissionPublicRewardReq{gid, activity} → {result:[RewardVo]}: a box of the
			// activity bar that the guild's activity of the day reaches.
			server.Handle("guildMissionPublicReward", (s, req) =>
			{
				UserRecord u = s.User;
				int activity = req.Get<int>("activity");
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					JToken box = MissionCfg(server)["public"]["activity_list"].Children<JProperty>().Select(p => p.Value).FirstOrDefault(b => (int)b["activity"] == activity);
					if (box == null || Activity(server, PublicMissions(server, g)) < activity || RewardedActivity(u).Contains(activity.ToString()))
					{
						throw new GameError("GUILD_ACTIVITY_INVALID", "activity box " + activity);
					}
					RewardedActivity(u).Add(activity.ToString());
					return new { result = Give(g, u, box["reward"]) };
				}
			});
			// GuildMissionPersonalInfoReq{gid} → {result:{me:[MissionData], missionList:[MissionData]}}:
			// the player's missions of the day, then the others' that the player assists or may.
			server.Handle("guildMissionPersonalInfo", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					Offer(server, guilds, g, s.Uid);
					var mine = g.Missions.Where(pm => pm.Host == s.Uid).Select(pm => MissionData(server, g, pm, s.Uid)).ToList();
					var missionList = g.Missions.Where(pm => pm.Host != s.Uid && pm.Accepted && (pm.Participants.Any(p => p.Uid == s.Uid) || CanAssist(server, g, pm)))
						.Select(pm => MissionData(server, g, pm, s.Uid)).ToList();
					return new { result = new { me = mine, missionList } };
				}
			});
			server.Handle("guildMissionPersonalAccept", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					PersonalMission pm = Mission(g, req);
					if (pm.Host != s.Uid || pm.Accepted)
					{
						throw new GameError("GUILD_MISSION_INVALID", "mission " + pm.Id);
					}
					if (g.Missions.Count(x => x.Host == s.Uid && x.Accepted) >= (int)MissionCfg(server)["personal"]["acceptMissionLimit"])
					{
						throw new GameError("GUILD_MISSION_ACCEPT_LIMIT", "no more missions today");
					}
					pm.Accepted = true;
					pm.Participants.Add(new Participant { Uid = s.Uid, Base = me.Counter(pm.MissionId, s.User) });
					Changed(server, g, s.Uid);
					return new { result = true };
				}
			});
			server.Handle("guildMissionPersonalAssist", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					PersonalMission pm = Mission(g, req);
					if (pm.Host == s.Uid || !pm.Accepted || pm.Participants.Any(p => p.Uid == s.Uid) || !CanAssist(server, g, pm))
					{
						throw new GameError("GUILD_MISSION_INVALID", "mission " + pm.Id);
					}
					if (g.Missions.Count(x => x.Host != s.Uid && x.Participants.Any(p => p.Uid == s.Uid)) >= (int)MissionCfg(server)["personal"]["assistMissionLimit"])
					{
						throw new GameError("GUILD_MISSION_ASSIST_LIMIT", "no more assists today");
					}
					pm.Participants.Add(new Participant { Uid = s.Uid, Base = me.Counter(pm.MissionId, s.User) });
					Changed(server, g, s.Uid);
					return new { result = true };
				}
			});
			server.Handle("guildMissionPersonalGiveUp", (s, req) =>
			{
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					PersonalMission pm = Mission(g, req);
					if (pm.Host == s.Uid || Complete(server, g, pm) || pm.Participants.RemoveAll(p => p.Uid == s.Uid) == 0)
					{
						throw new GameError("GUILD_MISSION_INVALID", "mission " + pm.Id);
					}
					Changed(server, g, s.Uid);
					return new { result = true };
				}
			});
			// → {result:[RewardVo]}: once to each participant of a completed mission.
			server.Handle("guildMissionPersonalReward", (s, req) =>
			{
				UserRecord u = s.User;
				lock (guilds)
				{
					(Guild g, GuildMember me) = Mine(guilds, s, req);
					PersonalMission pm = Mission(g, req);
					Participant p = pm.Participants.Find(x => x.Uid == s.Uid);
					if (p == null || p.Rewarded || !Complete(server, g, pm))
					{
						throw new GameError("GUILD_MISSION_INVALID", "mission " + pm.Id);
					}
					p.Rewarded = true;
					return new { result = Give(g, u, MissionCfg(server)["personal"]["mission"][pm.MissionId.ToString()]["reward"]) };
				}
			});
		}

		static JToken Cfg(GameServer server) => server.ServCfg["guild"];

		static JToken MissionCfg(GameServer server) => Cfg(server)["guild_mission"];

		/// <summary>The config row of a building at a level: coin (what passes the level) and its bonus.</summary>
		static JToken Row(GameServer server, int typeId, int level)
		{
			string table = typeId == 1 ? "total" : typeId == 2 ? "bank" : typeId == 3 ? "library" : null;
			return table == null ? null : Cfg(server)["building"][table]?[level.ToString()];
		}

		static void Allow(bool allowed)
		{
			if (!allowed)
			{
				throw new GameError("GUILD_NO_PERMISSION", "not allowed in this role");
			}
		}

		static void NotInGuild(GuildStore guilds, int uid)
		{
			if (guilds.OfUser(uid) != null)
			{
				throw new GameError("GUILD_ALREADY_IN", "already in a guild");
			}
		}

		static void NotFull(GameServer server, Guild g)
		{
			if (g.Members.Count >= MaxMembers(server, g))
			{
				throw new GameError("GUILD_FULL", "guild " + g.Gid + " is full");
			}
		}

		static int MaxMembers(GameServer server, Guild g) => (int)Row(server, 1, g.Level)["max_member"];

		static Guild Find(GuildStore guilds, JToken req)
		{
			return guilds.Get(req.Get<int>("gid")) ?? throw new GameError("GUILD_NOT_FOUND", "no guild " + req.Get<int>("gid"));
		}

		/// <summary>The player's guild, which the request's gid must name, and the player's membership.</summary>
		static (Guild, GuildMember) Mine(GuildStore guilds, Session s, JToken req)
		{
			Guild g = guilds.OfUser(s.Uid);
			if (g == null || g.Gid != req.Get<int>("gid"))
			{
				throw new GameError("NOT_IN_GUILD", "not in guild " + req.Get<int>("gid"));
			}
			return (g, g.Members[s.Uid]);
		}

		/// <summary>Another member, by the request's uid.</summary>
		static GuildMember Other(Guild g, Session s, JToken req)
		{
			int uid = int.TryParse(req.Get<string>("uid"), out int n) ? n : 0;
			if (uid == s.Uid || !g.Members.TryGetValue(uid, out GuildMember other) || other.Role == Guild.Leader)
			{
				throw new GameError("GUILD_NO_PERMISSION", "not on member " + req.Get<string>("uid"));
			}
			return other;
		}

		public static List<Guild> Ranked(GuildStore guilds) => guilds.All().OrderByDescending(g => g.TotalCoin).ThenBy(g => g.Gid).ToList();

		/// <summary>The client's GuildInfoProfile.</summary>
		public static object Profile(GameServer server, Guild g) => Profile(server, g, Ranked(server.Guilds).IndexOf(g) + 1);

		/// <summary>The client's GuildInfoProfile, for a caller that knows the guild's rank.</summary>
		public static object Profile(GameServer server, Guild g, int rank)
		{
			GuildMember leader = g.Members.Values.First(m => m.Role == Guild.Leader);
			return new { gid = g.Gid, name = g.Name, introduction = g.Introduction, rank, level = g.Level, population = g.Members.Count, maxPopulation = MaxMembers(server, g), createDateline = g.CreateDateline, autoJoin = g.AutoJoin, leaderProfile = server.Users.Get(leader.Uid).Profile(server) };
		}

		/// <summary>The client's GuildAllInfo.</summary>
		static object Info(GameServer server, Guild g) => new { profile = Profile(server, g), building = g.Buildings };

		/// <summary>The client's GuildMemberVo.</summary>
		static object Member(GameServer server, GuildMember m) => new { uid = m.Uid.ToString(), role = m.Role, totalContribution = m.TotalContribution, profile = server.Users.Get(m.Uid).Profile(server) };

		/// <summary>The client's GuildApplyForInfo.</summary>
		static object Request(Guild g, GuildRequest r) => new { id = r.Id, uid = r.Uid, gid = g.Gid, actionUid = 0, status = "requested", requestDateline = r.RequestDateline, actionDateline = 0 };

		/// <summary>The public missions of the day by key, each {id, value, isDone}.</summary>
		static Dictionary<string, GuildTaskState> PublicMissions(GameServer server, Guild g)
		{
			var status = new Dictionary<string, GuildTaskState>();
			foreach (JProperty p in MissionCfg(server)["public"]["mission"].Children<JProperty>())
			{
				int id = int.Parse(p.Name);
				int target = (int)p.Value["value"];
				int value = Math.Min(target, g.Members.Values.Sum(m => m.OfDay(id, server.Users.Get(m.Uid))));
				status["mission_" + id] = new GuildTaskState { id = id, value = value, isDone = value >= target };
			}
			return status;
		}

		static int Activity(GameServer server, Dictionary<string, GuildTaskState> status)
		{
			return status.Values.Where(t => t.isDone).Sum(t => (int)MissionCfg(server)["public"]["mission"][t.id.ToString()]["activity"]);
		}

		/// <summary>The activity boxes the player opened today.</summary>
		static List<string> RewardedActivity(UserRecord u)
		{
			if (u.GuildRewardedDay != Today)
			{
				u.GuildRewardedDay = Today;
				u.GuildRewardedActivity = new List<string>();
			}
			return u.GuildRewardedActivity;
		}

		/// <summary>Gives rewards of the config: "guild" ones to the guild's coins, the others to the player.</summary>
		static List<RewardRecord> Give(Guild g, UserRecord u, JToken rewards)
		{
			List<RewardRecord> list = rewards.Select(r => new RewardRecord { type = (string)r["type"], typeId = (int)r["type_id"], quantity = (int)r["quantity"] }).ToList();
			lock (u)
			{
				foreach (RewardRecord reward in list)
				{
					if (reward.type == "guild")
					{
						g.Coin += reward.quantity;
					}
					else
					{
						u.AddReward(reward);
					}
				}
			}
			return list;
		}

		/// <summary>Drops the missions of other days and offers the player each mission it holds no open one of.</summary>
		static void Offer(GameServer server, GuildStore guilds, Guild g, int uid)
		{
			g.Missions.RemoveAll(pm => pm.Day != Today);
			foreach (JProperty p in MissionCfg(server)["personal"]["mission"].Children<JProperty>())
			{
				int missionId = int.Parse(p.Name);
				if (!g.Missions.Any(pm => pm.Host == uid && pm.MissionId == missionId && !(pm.Accepted && pm.Participants[0].Rewarded)))
				{
					g.Missions.Add(new PersonalMission { Id = guilds.NextId(), MissionId = missionId, Host = uid, Day = Today });
				}
			}
		}

		static PersonalMission Mission(Guild g, JToken req)
		{
			return g.Missions.Find(pm => pm.Id == req.Get<int>("id") && pm.Day == Today) ?? throw new GameError("GUILD_MISSION_NOT_FOUND", "no mission " + req.Get<int>("id"));
		}

		static JToken PersonalCfg(GameServer server, PersonalMission pm) => MissionCfg(server)["personal"]["mission"][pm.MissionId.ToString()];

		/// <summary>The participants' counters since each joined, up to the mission's value.</summary>
		static int Value(GameServer server, Guild g, PersonalMission pm)
		{
			int value = pm.Participants.Sum(p => g.Members[p.Uid].Counter(pm.MissionId, server.Users.Get(p.Uid)) - p.Base);
			return Math.Min(value, (int)PersonalCfg(server, pm)["value"]);
		}

		static bool Complete(GameServer server, Guild g, PersonalMission pm) => pm.Accepted && Value(server, g, pm) >= (int)PersonalCfg(server, pm)["value"];

		static bool CanAssist(GameServer server, Guild g, PersonalMission pm)
		{
			return !Complete(server, g, pm) && pm.Participants.Count - 1 < (int)PersonalCfg(server, pm)["assistPlayerNum"];
		}

		/// <summary>The client's MissionData as the player sees it; progress counts the participants.</summary>
		static object MissionData(GameServer server, Guild g, PersonalMission pm, int uid)
		{
			Participant me = pm.Participants.Find(p => p.Uid == uid);
			string status = me == null ? "none" : !Complete(server, g, pm) ? "accepted" : me.Rewarded ? "rewarded" : "completed";
			var names = pm.Participants.Select(p => new { name = server.Users.Get(p.Uid).Name, isDone = p.Rewarded }).ToList();
			var host = pm.Accepted ? names[0] : new { name = server.Users.Get(pm.Host).Name, isDone = false };
			return new { id = pm.Id, missionId = pm.MissionId, status, host, assistants = names.Skip(1).ToList(), value = Value(server, g, pm), progress = pm.Participants.Count };
		}

		/// <summary>A hand settled: its players' hands count in their guilds' missions.</summary>
		public static void HandSettled(GameServer server, IEnumerable<Seat> seats)
		{
			foreach (Seat seat in seats.Where(s => !s.IsBot))
			{
				Counted(server, seat.User.Uid);
			}
		}

		/// <summary>
		/// The user's mission counters moved: each mission of the user's guild that this completed is
		/// told, a public one to every member (guild_mission_public_complete_s), a personal one to its
		/// participants (guild_mission_complete_s). The client reads neither payload; it fetches the
		/// missions again.
		/// </summary>
		static void Counted(GameServer server, int uid)
		{
			lock (server.Guilds)
			{
				Guild g = server.Guilds.OfUser(uid);
				if (g == null)
				{
					return;
				}
				foreach (GuildTaskState t in PublicMissions(server, g).Values.Where(t => t.isDone && g.PublicToldDay.GetValueOrDefault(t.id) != Today))
				{
					g.PublicToldDay[t.id] = Today;
					foreach (int member in g.Members.Keys)
					{
						server.Push(member, "guild_mission_public_complete_s", new { });
					}
				}
				foreach (PersonalMission pm in g.Missions.Where(pm => !pm.Told && Complete(server, g, pm)))
				{
					pm.Told = true;
					foreach (Participant p in pm.Participants)
					{
						server.Push(p.Uid, "guild_mission_complete_s", new { });
					}
				}
			}
		}

		/// <summary>Tells the other members that the personal missions changed (guild_mission_change_s).</summary>
		static void Changed(GameServer server, Guild g, int uid)
		{
			foreach (int other in g.Members.Keys.Where(other => other != uid))
			{
				server.Push(other, "guild_mission_change_s", new { });
			}
		}
	}

	/// <summary>The client's GuildTaskVo.</summary>
	public class GuildTaskState
	{
		public int id;
		public int value;
		public bool isDone;
	}
}
