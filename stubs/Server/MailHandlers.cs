// Stand-in for the game's server: the user's mails. A new user finds a welcome mail with coins
// attached; opening a mail marks it read, taking its attachments adds them to the record once.
using System.Collections.Generic;
using System.Linq;

namespace Server
{
	public class MailHandlers : IHandlerArea
	{
		public const int WelcomeCoin = 5000;

		public void Register(GameServer server)
		{
			// null → MailListRes{result:[MailVo]}, newest first.
			server.Handle("mailList", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					return new { result = u.Mails.OrderByDescending(m => m.id).ToList() };
				}
			});

			// MailReq{id} → MailRes{result:MailVo}.
			server.Handle("mailOpen", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					MailRecord mail = Mail(u, req.Get<int>("id"));
					if (mail.openDateline == 0)
					{
						mail.openDateline = GameServer.Now;
					}
					return new { result = mail };
				}
			});

			// MailReq{id} → MailRes{result:MailVo}: the attachments go into the record.
			server.Handle("mailCollect", (s, req) =>
			{
				UserRecord u = s.User;
				lock (u)
				{
					MailRecord mail = Mail(u, req.Get<int>("id"));
					if (mail.collectDateline != 0 || mail.attachments.Count == 0)
					{
						throw new GameError("MAIL_NOTHING_TO_COLLECT", $"mail {mail.id} has nothing to take");
					}
					mail.attachments.ForEach(u.AddReward);
					mail.collectDateline = GameServer.Now;
					if (mail.openDateline == 0)
					{
						mail.openDateline = mail.collectDateline;
					}
					return new { result = mail };
				}
			});
		}

		static MailRecord Mail(UserRecord u, int id)
		{
			return u.Mails.Find(m => m.id == id) ?? throw new GameError("MAIL_NOT_FOUND", "no mail " + id);
		}
	}

	public partial class UserRecord
	{
		public List<MailRecord> Mails = new List<MailRecord>
		{
			new MailRecord
			{
				id = 1,
				title = "Welcome",
				content = "Welcome to the tables! Here are some coins to start with.",
				attachments = new List<RewardRecord> { new RewardRecord { type = "currency", typeId = 1, quantity = MailHandlers.WelcomeCoin } },
				createDateline = GameServer.Now,
			},
		};
	}

	/// <summary>The client's MailVo.</summary>
	public class MailRecord
	{
		public int id;
		public string title;
		public string content;
		public List<RewardRecord> attachments;
		public int createDateline;
		public int openDateline;
		public int collectDateline;
	}
}
