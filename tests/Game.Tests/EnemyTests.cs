// Enemies and revenge as a player goes through them from the hall, through the client and the
// server stand-in: the enemy list of the social screen, tracing an enemy (a stand-in user who beat
// the player), and the revenge challenge that seats the player at the enemy's table.
using System;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

[Collection(GameSession.Collection)]
public class EnemyTests
{
	public EnemyTests()
	{
		Table.BotDelayMin = 20;
		Table.BotDelayMax = 60;
		Table.DealDelay = 1500;
	}

	static void Click(GameSession game, string path, string shows)
	{
		game.Execute("click " + path);
		Assert.True(game.RunUntil(() => game.Find(shows) != null, 5), path + " does not show " + shows + "\n" + game.Execute("tree"));
	}

	[Fact]
	public void AnEnemyTracedFromTheSocialScreenIsFoundAtATableWhereTheRevengeSeatsThePlayer()
	{
		using (GameSession game = new GameSession("dev-pc-3.example"))
		{
			UserRecord user;
			GameSession.Server.Users.ExchangeToken(TestUser.GetUser().touchUser.accessToken, out user);
			GameSession.Server.Users.ExchangeToken("bot-" + Guid.NewGuid().ToString("N"), out UserRecord enemy);
			enemy.IsBot = true;
			enemy.Initialized = true;
			EnemyHandlers.Beaten(user, enemy);
			user.Coin = 10000;
			try
			{
				game.LoginToHall();
				game.Execute("click node_bottom/btn_change");
				Click(game, "btn_bottom_2/btn_social", "UI_Social/node_friend");
				Click(game, "UI_Social/tog_enemies", "UI_Social/content_enemies/item_0");
				string row = "UI_Social/content_enemies/item_0";
				Assert.Equal(enemy.Name, game.Text(row + "/txt_name"));
				Assert.Equal("Enemies " + user.Enemies.Count + "/5", game.Text("UI_Social/node_enemies/txt_enemies"));

				// Tracing asks first; the server finds the enemy at a table and offers the revenge.
				Click(game, row + "/btn_track", "UI_MessageBox(Clone)/btn_right");
				game.Execute("click UI_MessageBox(Clone)/btn_right");
				Assert.True(game.RunUntil(() => game.Find("UI_EnemiesBox") != null, 5), game.Execute("tree"));
				Assert.True(user.Enemies.Single(e => e.uid == enemy.Uid).trace);
				Assert.Equal(enemy.Name + " is at a table. Challenge?", game.Text("UI_EnemiesBox/txt_content_1"));
				Assert.Equal(2, enemy.Table.Zone);

				// Taking it seats the player at the enemy's table, whose hand opens with the revenge.
				game.Execute("click UI_EnemiesBox/btn_right");
				Assert.True(game.RunUntil(() => game.Find("UI_Revenge(Clone)") != null, 15), game.Execute("tree"));
				Assert.Same(enemy.Table, user.Table);
				Assert.Equal(user.Name, game.Text("UI_Revenge(Clone)/pan_left/txt_name"));
				Assert.Equal(enemy.Name, game.Text("UI_Revenge(Clone)/pan_right/txt_name"));
				Assert.True(game.RunUntil(() => game.Find("UI_Revenge(Clone)") == null && user.Table.State == "request_move", 10));
			}
			finally
			{
				user.Table?.Leave(user);
				user.Enemies.RemoveAll(e => e.uid == enemy.Uid);
			}
		}
	}
}
