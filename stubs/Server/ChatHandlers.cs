// Stand-in for the game's server: the hall chat. A message goes as the push chatMessage_s to the
// channel's online users, the sender included: "public" to everyone online, "private" to the
// other user unless they blacklisted the sender, "guild" to the members of the sender's guild
// (refused without one).
using System.Collections.Generic;

namespace Server
{
	public class ChatHandlers : IHandlerArea
	{
		public const int MaxTextLength = 200;

		public void Register(GameServer server)
		{
			// null → ChatSettingInfoRes{result:{ignoreGuildTips, ignoreFriendTips, ignoreStrangerTips, forbidStrangerMessage}}.
			server.Handle("chatSettingInfo", (s, req) => new { result = s.User.ChatSetting });

			// ChatMsgReq{uid, channel, messageType, text, emojiId} → ChatMsgRes{result:{result, dateline}}:
			// "OK", or "INVALID_TEXT" for an empty or overlong text.
			server.Handle("chatSendMessage", (s, req) =>
			{
				UserRecord u = s.User;
				string channel = req.Get<string>("channel");
				string messageType = req.Get<string>("messageType");
				string text = req.Get<string>("text") ?? string.Empty;
				if (messageType == "text" && (text.Trim().Length == 0 || text.Length > MaxTextLength))
				{
					return new { result = new { result = "INVALID_TEXT", dateline = GameServer.Now } };
				}

				// The users the message goes to; null for everyone online.
				List<int> to;
				if (channel == "public")
				{
					to = null;
				}
				else if (channel == "private")
				{
					UserRecord other = server.Users.Get(int.Parse(req.Get<string>("uid") ?? "0")) ?? throw new GameError("USER_NOT_FOUND", "no user " + req.Get<string>("uid"));
					to = other.BlackList.Contains(u.Uid) ? new List<int> { u.Uid } : new List<int> { u.Uid, other.Uid };
				}
				else
				{
					to = server.Guilds.MembersOf(u.Uid) ?? throw new GameError("NOT_IN_GUILD", "no guild chat without a guild");
				}

				var message = new { channel, messageType, text, emojiId = req.Get<int>("emojiId"), userProfile = u.Profile(server) };
				if (to == null)
				{
					server.PushAll("chatMessage_s", message);
				}
				else
				{
					foreach (int uid in to)
					{
						server.Push(uid, "chatMessage_s", message);
					}
				}
				return new { result = new { result = "OK", dateline = GameServer.Now } };
			});
		}
	}

	public partial class UserRecord
	{
		/// <summary>The client's ChatSettingInfoResult.</summary>
		public ChatSetting ChatSetting = new ChatSetting();
	}

	public class ChatSetting
	{
		public bool ignoreGuildTips;
		public bool ignoreFriendTips;
		public bool ignoreStrangerTips;
		public bool forbidStrangerMessage;
	}
}
