// Stand-in for the game's server: the user's part of the guilds (the rest is in GuildStore).
using System.Collections.Generic;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The guild activity boxes opened on GuildRewardedDay (UTC day), by activity.</summary>
		public int GuildRewardedDay;
		public List<string> GuildRewardedActivity = new List<string>();
	}
}
