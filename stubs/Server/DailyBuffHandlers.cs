// Stand-in for the game's server: the buff of the day (the client's enDailyBuff: 1 bet, 2 exp,
// 3 recharge, 4 on sale), one a day in turn over the user's local days, each raising its value by
// BuffPercent. The store prices its goods down by it on a sale day.
namespace Server
{
	public class DailyBuffHandlers : IHandlerArea
	{
		public const int BuffPercent = 20;
		public const int OnSale = 4;

		public void Register(GameServer server)
		{
			// null → DailyBuffRes{result:{buffs:[DailyBuffVo]}}.
			server.Handle("dailyBuffInfo", (s, req) => new { result = new { buffs = new[] { Buff(s.User) } } });
		}

		/// <summary>The client's DailyBuffVo of the user's day, from local midnight to the next.</summary>
		public static DailyBuffVo Buff(UserRecord u)
		{
			int day = u.Today;
			int start = day * 86400 - u.TimeZoneOffset;
			return new DailyBuffVo { id = day, typeId = day % 4 + 1, param1 = BuffPercent, startDateline = start, endDateline = start + 86400 };
		}
	}

	public class DailyBuffVo
	{
		public int id;
		public int typeId;
		public int param1;
		public int startDateline;
		public int endDateline;
	}
}
