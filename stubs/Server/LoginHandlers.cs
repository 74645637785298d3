// Stand-in for the game's server: the connection and login actions, the user's own record
// (userGet, userImportantInfo, itemList, userInitialize) and the server configuration (userConfig);
// the announcement pushed at login.
using Newtonsoft.Json.Linq;

namespace Server
{
	public class LoginHandlers : IHandlerArea
	{
		/// <summary>The operators' announcement, pushed as announceMessage_s at each login: the hall's marquee shows it.</summary>
		public const string Announcement = "Welcome to the B2 tables!";

		public void Register(GameServer server)
		{
			// The heartbeat; the client reads nothing from the reply but its id and dateline.
			server.Handle("ping", (s, req) => new object());

			// GameLoginReq{type, value = the SDK access token, timeZoneOffset, locale, …} → GameLoginRes{result:{token}}.
			server.Handle("userExchangeToken", (s, req) =>
			{
				string accessToken = req.Get<string>("value");
				if (string.IsNullOrEmpty(accessToken))
				{
					throw new GameError("ACCESS_TOKEN_INVALID", "no access token");
				}
				string token = server.Users.ExchangeToken(accessToken, out UserRecord user);
				lock (user)
				{
					user.TimeZoneOffset = req.Get<int>("timeZoneOffset");
					user.Locale = req.Get<string>("locale") ?? string.Empty;
				}
				return new { result = new { token } };
			});

			// UserLoginReq{token} → UserLoginRes{token}; binds the connection to the token's user, whose
			// older connection is kicked, and tells the user's friends that the user is online.
			server.Handle("userLogin", (s, req) =>
			{
				string token = req.Get<string>("token");
				int uid = server.Users.UidOfToken(token);
				if (uid == 0)
				{
					throw new GameError("TOKEN_INVALID", "unknown token");
				}
				server.Kick(uid, s);
				s.Uid = uid;
				lock (s.User)
				{
					s.User.OnLogin();
					Progress.OnLogin(server, s.User);
				}
				FriendHandlers.TellFriends(server, s.User, "UserOnline_s");
				s.AfterReply = () => s.Send("announceMessage_s", string.Empty, new { content = new { cn = Announcement, hk = Announcement, tw = Announcement, en = Announcement } });
				return new { token };
			});

			server.Handle("userGet", (s, req) => new { result = UserInfo(server, s.User) });

			server.Handle("userImportantInfo", (s, req) =>
			{
				UserRecord u = s.User;
				return new { result = new { exp = u.Exp, level = u.Level, coin = u.Coin, gem = u.Gem, skillPoint = u.SkillPoint, racePoint = u.RacePoint, availableTitle = u.AvailableTitles(), items = u.BagItems() } };
			});

			// ItemListReq{} → ItemListRes{result:[BagItemVo]}: the bag, in the login batch.
			server.Handle("itemList", (s, req) => new { result = s.User.BagItems() });

			// UserInitializeReq{role, name} → UserInitializeRes{result}: the new player's choice.
			server.Handle("userInitialize", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					u.Role = req.Get<int>("role");
					u.Name = req.Get<string>("name") ?? u.Name;
					u.Initialized = true;
					u.GrantTitle(UserHandlers.NewcomerTitle);
				}
				return new { result = true };
			});

			// UserConfigReq{configMd5} → UserConfigRes{result:{isNew, configMd5, config}}; the config
			// is sent only when the client's copy differs.
			server.Handle("userConfig", (s, req) =>
			{
				bool isNew = req.Get<string>("configMd5") != server.ServCfgMd5;
				return new { result = new { isNew, configMd5 = server.ServCfgMd5, config = isNew ? server.ServCfg : null } };
			});
		}

		/// <summary>The client's UserResResult.</summary>
		static object UserInfo(GameServer server, UserRecord u)
		{
			// First, since it also puts a user whose role ran out back on a default role.
			JObject talentGrid = RoleHandlers.TalentGrid(server, u);
			return new
			{
				uid = u.Uid,
				name = u.Name,
				role = u.Role,
				title = u.Title,
				exp = u.Exp,
				level = u.Level,
				unrewardLevels = u.UnrewardedLevels,
				gem = u.Gem,
				coin = u.Coin,
				trophy = u.Trophy,
				giftPoint = u.GiftPoint,
				vip = false,
				vipEndDateline = 0,
				vipPurchaseGem = 0,
				vipGift = 0,
				totalPurchaseGem = u.PaidGem,
				inviteCode = u.Uid.ToString(),
				invitedDateline = 0,
				monthCardEndDateline = u.MonthCardEndDateline,
				monthCardCollectDateline = u.MonthCardCollectDateline,
				country = u.Country,
				registerDateline = u.RegisterDateline,
				lastDateline = u.LastDateline,
				availableTitle = u.AvailableTitles(),
				gameStat = u.GameStat,
				buff = new { doubleExp = u.DoubleExp, countCard = u.CountCard, historyRecord = u.HistoryRecord, highLevelAiAuto = u.HighLevelAiAuto, highLevelAiTips = 0 },
				todayBankruptcyAidCount = u.TodayBankruptcyAidCount,
				inGame = u.InGame,
				items = u.BagItems(),
				initialized = u.Initialized,
				autoNextGame = u.AutoNextGame,
				talentGrid,
				log = new { rate = u.RateDateline, share = u.ShareDateline },
				enableNotification = u.EnableNotification,
				skillPoint = u.SkillPoint,
				racePoint = u.RacePoint,
			};
		}
	}
}
