// Stand-in for the game's server: what a user's record keeps of the limited-time activities, the
// purchase rewards and the month card.
using System.Collections.Generic;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>
		/// Gems bought with real money, which the activities and the purchase rewards count. No
		/// purchase is ever paid on this stand-in, so it stays 0.
		/// </summary>
		public int PaidGem;
		/// <summary>Goals of the time-limited purchase activity taken, by rewardId.</summary>
		public List<int> TimeLimitRewardIds = new List<int>();
		/// <summary>The money tree: when its coins were last collected, their total, and the gifts taken.</summary>
		public int MoneyTreeCollectDateline;
		public int MoneyTreeTotalCoin;
		public List<int> MoneyTreeGiftIds = new List<int>();
		/// <summary>The month card's end (0 for none) and its last daily collection.</summary>
		public int MonthCardEndDateline;
		public int MonthCardCollectDateline;
	}
}
