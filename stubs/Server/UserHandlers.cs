// Stand-in for the game's server: the user's own settings and marks: the name (a rename card's
// use), the title worn, the titles won (the newcomer's at the first-time setup and any reward of
// type "title", for good), the push switch, the locale, the rating and sharing log, and the
// client's own key/value store (customDate…).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The titles won, in the client's AvailableTitleVo shape (expireDateline 0: for good).</summary>
		public List<TitleRecord> Titles = new List<TitleRecord>();
		public bool EnableNotification = true;
		/// <summary>When the user last rated or shared the game (userEventLog), 0 for never.</summary>
		public int RateDateline;
		public int ShareDateline;

		/// <summary>The titles that have not run out.</summary>
		public List<TitleRecord> AvailableTitles()
		{
			return Titles.Where(t => t.expireDateline == 0 || t.expireDateline > GameServer.Now).ToList();
		}

		/// <summary>Gives a title for good. The caller holds the record's lock.</summary>
		public void GrantTitle(int title)
		{
			Titles.RemoveAll(t => t.title == title);
			Titles.Add(new TitleRecord { title = title });
		}
	}

	public class TitleRecord
	{
		public int title;
		public int expireDateline;
	}

	public class UserHandlers : IHandlerArea
	{
		/// <summary>The title a player wins at the first-time setup (title.json: "For new players").</summary>
		public const int NewcomerTitle = 1;

		public void Register(GameServer server)
		{
			// ItemUseReq{id: a rename card, quantity 1, data:{name}} → RenameRes{result}: the new name.
			ItemHandlers.Uses["rename"] = (u, row, quantity, req) =>
			{
				string name = (string)req.Get<JObject>("data")?["name"];
				if (string.IsNullOrWhiteSpace(name))
				{
					throw new GameError("NAME_INVALID", "a name is needed");
				}
				u.Name = name;
				return new { result = true };
			};

			// UserUpdateTitleReq{title} → {}: wears a title the user has; 0 wears none.
			server.Handle("userUpdateTitle", (s, req) =>
			{
				UserRecord u = s.User;
				int title = req.Get<int>("title");
				lock (u)
				{
					if (title != 0 && !u.AvailableTitles().Any(t => t.title == title))
					{
						throw new GameError("TITLE_NOT_OWNED", "the user has no title " + title);
					}
					u.Title = title;
				}
				return new object();
			});

			// UserPushReq{enableNotification} → {result: the switch as kept}.
			server.Handle("userUpdateEnableNotification", (s, req) =>
			{
				lock (s.User)
				{
					s.User.EnableNotification = req.Get<bool>("enableNotification");
					return new { result = s.User.EnableNotification };
				}
			});

			// UpdateLocaleReq{locale} → {}.
			server.Handle("updateLocale", (s, req) =>
			{
				lock (s.User)
				{
					s.User.Locale = req.Get<string>("locale") ?? string.Empty;
				}
				return new object();
			});

			// UserEventLogReq{name: "rate" or "share"} → {result:[RewardVo]}: the time is logged; the
			// config names no reward for either.
			server.Handle("userEventLog", (s, req) =>
			{
				UserRecord u = s.User;
				string name = req.Get<string>("name");
				lock (u)
				{
					if (name == "rate")
					{
						u.RateDateline = GameServer.Now;
					}
					else if (name == "share")
					{
						u.ShareDateline = GameServer.Now;
					}
					else
					{
						throw new GameError("EVENT_NOT_FOUND", "no event " + name);
					}
				}
				return new { result = new List<RewardRecord>() };
			});

			// CustomDateUpdateReq{key, value} → {result:true}.
			server.Handle("customDateUpdate", (s, req) =>
			{
				string key = req.Get<string>("key");
				if (string.IsNullOrEmpty(key))
				{
					throw new GameError("CUSTOM_KEY_INVALID", "no key");
				}
				lock (s.User)
				{
					s.User.CustomData[key] = req.Get<string>("value") ?? string.Empty;
				}
				return new { result = true };
			});
		}
	}
}
