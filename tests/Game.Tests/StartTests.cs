// The start as a player runs it, through Main, the frame loop, the real client and the server
// stand-in: the loading chain, "tap to start", the hall with the server's record and its
// announcement shown, and the network-error path without a server.
using UnityEngine;
using Xunit;

[Collection(GameSession.Collection)]
public class StartTests
{
	[Fact]
	public void WithoutAServerTheConfigCallShowsTheNetworkErrorUntilItIsRetried()
	{
		using (GameSession game = new GameSession(withServer: false))
		{
			// SDK init and login answer at once in the editor bridge; the config call fails for want of
			// a network and the code's own connect-error window says so.
			Assert.True(game.RunUntil(() => game.Find("UI_MessageBox(Clone)") != null, 10));
			Assert.Equal("加載資源24%", game.Text("UI_Launch/txt_state"));
			Assert.Equal(I18nCfg.ContactService, game.Text("UI_MessageBox(Clone)/txt_content_2"));
			Assert.False(game.Find("UI_Launch").GetComponent<UnityEngine.UI.Button>().interactable);

			// Its button restarts the loading at the waiting panel, which tries again and fails again.
			game.Execute("click UI_MessageBox(Clone)/btn_middle");
			Assert.NotNull(game.Find("UI_Launch/UILoading/Anim_waiting"));
			Assert.True(game.RunUntil(() => game.Find("UI_MessageBox(Clone)") != null, 10));
		}
	}

	[Fact]
	public void LoginOpensTheHallWithTheServersRecord()
	{
		using (GameSession game = new GameSession("dev-pc-1.example"))
		{
			// The record exists before the login, with other coins and gems than a new user's.
			Server.UserRecord user;
			GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
			user.Coin = 12345;
			user.Gem = 67;
			game.LoginToHall();
			Assert.Same(user, game.User);
			Assert.Equal(user.Name, game.Text("ui_hall/node_top/txt_name"));
			Assert.Equal(user.Coin.ToString(), game.Text("UI_Top/node_content/txt_coin"));
			Assert.Equal(user.Gem.ToString(), game.Text("UI_Top/node_content/txt_gem"));
			// The announcement pushed at login waits in the marquee's queue until the hall shows it.
			Assert.True(game.RunUntil(() => game.Text("UI_Notice/txt_notice") == Server.LoginHandlers.Announcement, 2));
		}
	}
}
