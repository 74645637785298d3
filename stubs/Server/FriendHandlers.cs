// Stand-in for the game's server: friends and the blacklist. A friend request waits in the other
// user's record until answered; the other user hears of it by the push notification_s
// FRIEND_REQUEST, and an accepted request makes both friends, each told by newFriend_s. Friendship
// goes both ways: deleting or blacklisting a friend ends it for both. A user's login and the end of
// the user's last connection are told to the friends online (UserOnline_s, UserOffline_s). One lock
// guards all of it, since each action touches two records.
using System.Collections.Generic;
using System.Linq;

namespace Server
{
	public class FriendHandlers : IHandlerArea
	{
		/// <summary>Users offered by friendRecommend at most.</summary>
		public const int RecommendCount = 10;

		static readonly object sync = new object();
		static int lastInvitationId;

		public void Register(GameServer server)
		{
			// FriendInfoReq{} → FriendInfoRes{result:{friends:[BriefUserInfoVo], invitation:[FriendInfoInvitation]}}.
			server.Handle("friendInfo", (s, req) =>
			{
				UserRecord u = s.User;
				lock (sync)
				{
					var invitation = u.FriendInvitations.Select(i => new { i.id, i.inviterUid, inviteeUid = u.Uid, i.dateline, lastDateline = i.dateline, status = "pending", inviterProfile = server.Users.Get(i.inviterUid).Profile(server) }).ToList();
					return new { result = new { friends = HallHandlers.Profiles(server, u.Friends), invitation } };
				}
			});

			// FriendSearchReq{type "uid" or "name", value} → FriendSearchRes{result:[BriefUserInfoVo]}: the
			// user of that id, or the users whose name holds the value; empty when none is found.
			server.Handle("friendSearch", (s, req) =>
			{
				string value = req.Get<string>("value") ?? string.Empty;
				IEnumerable<UserRecord> found;
				if (req.Get<string>("type") == "uid")
				{
					UserRecord other = int.TryParse(value, out int uid) ? server.Users.Get(uid) : null;
					found = other == null ? Enumerable.Empty<UserRecord>() : new[] { other };
				}
				else
				{
					found = server.Users.All().Where(o => !o.IsBot && value.Length > 0 && o.Name.Contains(value, System.StringComparison.OrdinalIgnoreCase));
				}
				return new { result = found.Where(o => o.Uid != s.Uid).Select(o => o.Profile(server)).ToList() };
			});

			// FriendRecommendReq{} → FriendRecommendRes{result:[BriefUserInfoVo]}: players who are neither
			// friends nor blacklisted, online ones first, then the latest seen.
			server.Handle("friendRecommend", (s, req) =>
			{
				UserRecord u = s.User;
				lock (sync)
				{
					var others = server.Users.All().Where(o => !o.IsBot && o.Uid != u.Uid && !u.Friends.Contains(o.Uid) && !u.BlackList.Contains(o.Uid));
					return new { result = others.OrderByDescending(o => server.IsOnline(o.Uid)).ThenByDescending(o => o.LastDateline).Take(RecommendCount).Select(o => o.Profile(server)).ToList() };
				}
			});

			// FriendInviteReq{uid} → FriendInviteRes{}; a second request to the same user only renews it.
			server.Handle("friendInvite", (s, req) =>
			{
				UserRecord u = s.User;
				UserRecord other = Other(server, u, req.Get<int>("uid"));
				lock (sync)
				{
					if (u.Friends.Contains(other.Uid))
					{
						throw new GameError("FRIEND_ALREADY", $"{other.Uid} is a friend already");
					}
					if (u.Friends.Count >= MaxFriends(server))
					{
						throw new GameError("FRIEND_LIST_FULL", "the friend list is full");
					}
					other.FriendInvitations.RemoveAll(i => i.inviterUid == u.Uid);
					other.FriendInvitations.Add(new FriendInvitation { id = ++lastInvitationId, inviterUid = u.Uid, dateline = GameServer.Now });
				}
				server.Push(other.Uid, "notification_s", new { name = "FRIEND_REQUEST", data = new { uid = u.Uid } });
				return new object();
			});

			// FriendResReqReq{id, answer "accept" or "reject"} → FriendResReqRes{uid}: the inviter's uid.
			server.Handle("friendRespondRequest", (s, req) =>
			{
				UserRecord u = s.User;
				UserRecord inviter;
				bool accept = req.Get<string>("answer") == "accept";
				lock (sync)
				{
					int id = req.Get<int>("id");
					FriendInvitation invitation = u.FriendInvitations.Find(i => i.id == id) ?? throw new GameError("FRIEND_REQUEST_NOT_FOUND", "no friend request " + id);
					inviter = server.Users.Get(invitation.inviterUid);
					if (accept && u.Friends.Count >= MaxFriends(server))
					{
						throw new GameError("FRIEND_LIST_FULL", "the friend list is full");
					}
					u.FriendInvitations.Remove(invitation);
					if (accept && !u.Friends.Contains(inviter.Uid))
					{
						u.Friends.Add(inviter.Uid);
						inviter.Friends.Add(u.Uid);
					}
				}
				if (accept)
				{
					server.Push(inviter.Uid, "newFriend_s", new { profile = u.Profile(server) });
					server.Push(u.Uid, "newFriend_s", new { profile = inviter.Profile(server) });
				}
				return new { uid = inviter.Uid };
			});

			// FriendDelReq{uids "12,34"} → FriendDelRes{}.
			server.Handle("friendDelete", (s, req) =>
			{
				UserRecord u = s.User;
				lock (sync)
				{
					foreach (string uid in (req.Get<string>("uids") ?? string.Empty).Split(',', System.StringSplitOptions.RemoveEmptyEntries))
					{
						Unfriend(server, u, int.Parse(uid));
					}
				}
				return new object();
			});

			// null → BlackInfoRes{result:{blackList:[BriefUserInfoVo]}}.
			server.Handle("blackListInfo", (s, req) =>
			{
				lock (sync)
				{
					return new { result = new { blackList = HallHandlers.Profiles(server, s.User.BlackList) } };
				}
			});

			// BlackAddReq{uid} → BlackAddRes{result:BriefUserInfoVo}: a friend stops being one.
			server.Handle("blackListAdd", (s, req) =>
			{
				UserRecord u = s.User;
				UserRecord other = Other(server, u, req.Get<int>("uid"));
				lock (sync)
				{
					if (!u.BlackList.Contains(other.Uid))
					{
						u.BlackList.Add(other.Uid);
					}
					Unfriend(server, u, other.Uid);
					u.FriendInvitations.RemoveAll(i => i.inviterUid == other.Uid);
				}
				return new { result = other.Profile(server) };
			});

			// BlackDeleteReq{uid} → BlackDeleteRes{}.
			server.Handle("blackListDelete", (s, req) =>
			{
				lock (sync)
				{
					s.User.BlackList.Remove(req.Get<int>("uid"));
				}
				return new object();
			});
		}

		/// <summary>Tells the user's friends online that the user logged in or went offline: UserOnline_s or UserOffline_s {profile}.</summary>
		public static void TellFriends(GameServer server, UserRecord u, string action)
		{
			List<int> friends;
			lock (sync)
			{
				friends = u.Friends.ToList();
			}
			object profile = u.Profile(server);
			foreach (int friend in friends)
			{
				server.Push(friend, action, new { profile });
			}
		}

		/// <summary>Another user, by uid; not the user asking.</summary>
		static UserRecord Other(GameServer server, UserRecord u, int uid)
		{
			UserRecord other = server.Users.Get(uid);
			if (other == null || other.Uid == u.Uid)
			{
				throw new GameError("USER_NOT_FOUND", "no other user " + uid);
			}
			return other;
		}

		static void Unfriend(GameServer server, UserRecord u, int uid)
		{
			u.Friends.Remove(uid);
			server.Users.Get(uid)?.Friends.Remove(u.Uid);
		}

		/// <summary>The config's friend.max; no VIP raises it here, since no user is VIP.</summary>
		static int MaxFriends(GameServer server)
		{
			return (int?)server.ServCfg?["friend"]?["max"] ?? 50;
		}
	}

	public partial class UserRecord
	{
		/// <summary>Friend requests sent to this user and not answered yet.</summary>
		public List<FriendInvitation> FriendInvitations = new List<FriendInvitation>();
	}

	public class FriendInvitation
	{
		public int id;
		public int inviterUid;
		public int dateline;
	}
}
