// Stand-in for the game's server: an error a handler throws; the session answers the request with
// {"error":{code, message, data:{originalCode}}}, the shape the client reads as NetMsgError.
using System;

namespace Server
{
	public class GameError : Exception
	{
		public string Code { get; }

		public GameError(string code, string message) : base(message)
		{
			Code = code;
		}
	}
}
