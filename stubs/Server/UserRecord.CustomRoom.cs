// Stand-in for the game's server: the hand records a user keeps (roomHistory), oldest first.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The client's MatchRoomInfo of each hand at a match room, and ScoreRoomInfo of each round of a score room.</summary>
		public List<JObject> MatchRooms = new List<JObject>();
		public List<JObject> ScoreRooms = new List<JObject>();
	}
}
