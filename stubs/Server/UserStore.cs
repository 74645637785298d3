// Stand-in for the game's server: the users, in memory only. An SDK access token always maps to the
// same user; userExchangeToken hands out game tokens that userLogin accepts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
	public class UserStore
	{
		readonly object sync = new object();
		readonly Dictionary<string, int> uidByAccessToken = new Dictionary<string, int>();
		readonly Dictionary<string, int> uidByGameToken = new Dictionary<string, int>();
		readonly Dictionary<int, UserRecord> users = new Dictionary<int, UserRecord>();
		int lastUid = 100000;

		/// <summary>
		/// Gives a new game token for the user of the access token; the user's record is created the
		/// first time the token is seen.
		/// </summary>
		public string ExchangeToken(string accessToken, out UserRecord user)
		{
			lock (sync)
			{
				if (!uidByAccessToken.TryGetValue(accessToken, out int uid))
				{
					uid = ++lastUid;
					uidByAccessToken[accessToken] = uid;
					users[uid] = new UserRecord(uid);
				}
				string token = Guid.NewGuid().ToString("N");
				uidByGameToken[token] = uid;
				user = users[uid];
				return token;
			}
		}

		/// <summary>A new bot: the user of a fresh access token (the prefix and a guid), initialized, with one of the four roles.</summary>
		public UserRecord NewBot(string prefix)
		{
			ExchangeToken(prefix + Guid.NewGuid().ToString("N"), out UserRecord bot);
			bot.IsBot = true;
			bot.Initialized = true;
			bot.Role = 1 + bot.Uid % 4;
			return bot;
		}

		/// <summary>The uid a game token was given to, or 0 for a token this server never gave.</summary>
		public int UidOfToken(string token)
		{
			lock (sync)
			{
				return token != null && uidByGameToken.TryGetValue(token, out int uid) ? uid : 0;
			}
		}

		public UserRecord Get(int uid)
		{
			lock (sync)
			{
				return users.TryGetValue(uid, out UserRecord user) ? user : null;
			}
		}

		public List<UserRecord> All()
		{
			lock (sync)
			{
				return users.Values.ToList();
			}
		}
	}
}
