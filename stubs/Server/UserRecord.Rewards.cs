// Stand-in for the game's server: what a user's record keeps of the rewards and the progress
// (Progress.cs, RewardHandlers.cs) beside the fields UserRecord.cs already holds.
using System.Collections.Generic;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The day the daily missions, the online rewards and the aid count belong to.</summary>
		public int ProgressDay;
		/// <summary>Bankruptcy aids taken today.</summary>
		public int TodayBankruptcyAidCount;
		/// <summary>Levels reached whose reward is not taken yet (userGet's unrewardLevels).</summary>
		public List<int> UnrewardedLevels = new List<int>();
		/// <summary>Since when the next online reward's time is counted: the login or the last claim.</summary>
		public int OnlineRewardSince;
	}
}
