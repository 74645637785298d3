// Stand-in for the game's server: what a user's record keeps of the card table.
namespace Server
{
	public partial class UserRecord
	{
		/// <summary>The table the user is seated at, or null.</summary>
		public Table Table;
		/// <summary>A bot: a stand-in user of the server that the tables seat.</summary>
		public bool IsBot;
		/// <summary>The last hand settled for the user, and whether a result skill may still be used on it.</summary>
		public bool LastHandWon;
		public int LastHandCurrency;
		public bool SkillOpen;
		/// <summary>The ends of the table's item buffs, datelines (0 for none): the card counter, the hand record and expert auto-play.</summary>
		public int CountCard;
		public int HistoryRecord;
		public int HighLevelAiAuto;

		/// <summary>userGet's inGame: seated at a hand in play, which playerJoin brings the client back to.</summary>
		public bool InGame => Table != null && Table.State == "request_move";
	}
}
