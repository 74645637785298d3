// Stand-in for the game's server: the user's enemies, the players who beat the user at a table.
using System.Collections.Generic;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The latest winners of hands this user lost, oldest first (the client's EnemyVo less the profile).</summary>
		public List<EnemyRecord> Enemies = new List<EnemyRecord>();
	}

	public class EnemyRecord
	{
		public int uid;
		/// <summary>Traced: the user wants to hear where the enemy plays, and meets it at a table as a revenge pair.</summary>
		public bool trace;
		/// <summary>When the enemy last beat the user.</summary>
		public int dateline;
	}
}
