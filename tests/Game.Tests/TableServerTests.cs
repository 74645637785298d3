// The server stand-in's card table: its rules engine, and one whole hand played from a raw socket
// client (its lowest legal single, or a pass) against three bots, to settled coins and roomEnd_s.
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

public class TableServerTests
{
	/// <summary>
	/// Classify returns null for a set that is no meld, as the wrapped run and the bare four of a
	/// kind show.
	/// </summary>
	static Meld Of(params (int suit, int rank)[] cards) => B2Rules.Classify(cards.Select(c => new Card(c.suit, c.rank)).ToList());

	[Fact]
	public void RulesRefuseAnIllegalFollowAndAcceptALegalOne()
	{
		Meld pair = Of((1, 5), (2, 5));
		// At the same rank, the pair with the higher suits wins.
		Assert.True(B2Rules.Beats(Of((3, 5), (4, 5)), pair));
		Assert.False(B2Rules.Beats(Of((3, 4), (4, 4)), pair));
		Assert.False(B2Rules.Beats(Of((4, 2)), pair));
		Assert.True(B2Rules.Beats(Of((1, 2)), Of((4, 1))));
		Meld straight = Of((1, 3), (2, 4), (3, 5), (4, 6), (4, 7));
		Assert.Equal("straight", straight.type);
		Assert.True(B2Rules.Beats(Of((2, 2), (2, 5), (2, 8), (2, 9), (2, 12)), straight));
		// This run has the same ranks, but its top card has a lower suit, so it does not beat the
		// straight.
		Assert.False(B2Rules.Beats(Of((2, 3), (3, 4), (4, 5), (1, 6), (2, 7)), straight));
		Assert.True(B2Rules.Beats(Of((1, 1), (2, 2), (3, 3), (4, 4), (1, 5)), Of((1, 2), (2, 3), (3, 4), (4, 5), (1, 6))));
		Assert.Null(Of((1, 11), (2, 12), (3, 13), (4, 1), (1, 2)));
		Assert.Null(Of((1, 9), (2, 9), (3, 9), (4, 9)));
		// Ranks 1 to 13 with suits cycling through rank % 4 + 1 make the thirteen-card meld.
		Meld dragon = B2Rules.Classify(Enumerable.Range(1, 13).Select(rank => new Card(rank % 4 + 1, rank)).ToList());
		Assert.Equal("one_dragon", dragon.type);
		Assert.True(B2Rules.Beats(dragon, Of((4, 3), (4, 4), (4, 5), (4, 6), (4, 7))));
	}

	[Fact]
	public void AHandAgainstThreeBotsSettlesCoinsAndEndsTheRoom()
	{
		// Short bot delays and no deal delay keep each read within the 20-second receive timeout.
		Table.BotDelayMin = Table.BotDelayMax = 5;
		Table.DealDelay = 0;
		GameServer server = new GameServer();
		server.Start(0, 0);
		using TcpClient client = new TcpClient("127.0.0.1", server.TcpPort) { ReceiveTimeout = 20000 };
		NetworkStream stream = client.GetStream();
		void Send(string action, object payload)
		{
			RawFrame.Write(stream, action, payload, action);
		}
		(string, JObject) Read()
		{
			JObject msg = RawFrame.Read(stream);
			JObject payload = JObject.Parse((string)msg["payload"]);
			// Any error payload fails the test at once.
			Assert.Null(payload["error"]);
			return ((string)msg["action"], payload);
		}

		Send("userExchangeToken", new { type = "touch", value = "table-test" });
		string token = (string)Read().Item2["result"]["token"];
		int uid = server.Users.UidOfToken(token);
		Send("userLogin", new { token });
		Send("playerQueue", new { zone = 1 });
		int me = 0;
		List<Card> hand = null;
		// Seats run from 1 to 4. Each count starts at 13 and drops with every moved_s.
		Dictionary<int, int> left = new Dictionary<int, int> { [1] = 13, [2] = 13, [3] = 13, [4] = 13 };
		JObject allMoved = null;
		int bet = 0;
		for (string action = null; action != "roomEnd_s";)
		{
			(action, JObject msg) = Read();
			switch (action)
			{
				case "playerQueue":
					bet = (int)msg["result"]["bet"];
					break;
				case "waiting_s":
					Send("playerReady", null);
					break;
				case "start_s":
					me = (int)msg["status"]["me"]["player"];
					hand = msg["status"]["me"]["cards"].ToObject<List<Card>>();
					break;
				case "moved_s":
					List<Card> cards = msg["meld"]["cards"].ToObject<List<Card>>();
					left[(int)msg["player"]] -= cards.Count;
					hand.RemoveAll(cards.Contains);
					break;
				case "requestMove_s" when (int)msg["player"] == me:
					// The lowest single that beats the last single (any single when leading), the
					// highest when the next player holds one card; else a pass.
					JToken last = msg["lastMeld"];
					// Player 0 means nothing has been played yet. A last meld of my own means the
					// others all passed.
					bool leading = (int)last["player"] == 0 || (int)last["player"] == me;
					List<Card> lastCards = last["meld"]["cards"].ToObject<List<Card>>();
					// Only singles are followed, so after a multi-card meld this sequence is empty
					// and the client passes.
					IEnumerable<Card> singles = hand.OrderBy(c => c.Value).Where(c => leading || lastCards.Count == 1 && c.Value > lastCards[0].Value);
					// me % 4 + 1 is the next seat, with seat 4 wrapping to 1.
					Card card = left[me % 4 + 1] == 1 ? singles.Where(c => c.Value == hand.Max(h => h.Value)).FirstOrDefault() : singles.FirstOrDefault();
					Send("playerMove", new { type = card == null ? "pass" : "single", cards = card == null ? new Card[0] : new[] { card } });
					break;
				case "allMoved_s":
					allMoved = msg;
					// Declining the next hand makes the server end the room with roomEnd_s.
					Send("playerRequestNext", new { next = false });
					break;
			}
		}

		JToken[] players = allMoved["players"].ToArray();
		JToken mine = players.Single(p => (int)p["player"] == me);
		JToken winner = players.Single(p => !p["cards"].Any());
		int multiple = (int)allMoved["multiple"]["multiple"];
		Assert.Equal(UserRecord.StartCoin + (int)mine["result"]["currency"], server.Users.Get(uid).Coin);
		Assert.Equal(server.Users.Get(uid).Coin, (int)mine["profile"]["coin"]);
		// The winner takes bet × multiple × cards left, e.g. 10 × 2 × 15 = 300.
		Assert.Equal(bet * multiple * players.Sum(p => p["cards"].Count()), (int)winner["result"]["currency"]);
		// The other seats pay exactly what the winner gains.
		Assert.Equal(0, players.Sum(p => (int)p["result"]["currency"]));
		Assert.Equal(left[(int)mine["player"]], mine["cards"].Count());
		Assert.Null(server.Users.Get(uid).Table);
		server.Stop();
	}
}
