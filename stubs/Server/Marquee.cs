// Stand-in for the game's server: the marquee. A systemMessage_s tells every user online what one
// of them has just got, by the client's announce template 1 ("{0} just got {1}!").
namespace Server
{
	public static class Marquee
	{
		public const int JustGotMessage = 1;

		/// <summary>Tells everyone online that the user got the thing of the type ("role", "item", "title"…).</summary>
		public static void JustGot(GameServer server, UserRecord u, string type, int typeId)
		{
			var message = new { messageId = JustGotMessage, @params = new object[] { new { type = "text", text = u.Name }, new { type, type_id = typeId, quantity = 1 } } };
			server.PushAll("systemMessage_s", message);
		}
	}
}
