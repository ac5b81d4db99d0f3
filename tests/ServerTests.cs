/*
 * Drives the game through Runner by clicking named buttons and advancing simulated seconds,
 * against a fake GameServer whose profiles map and levelStats list the tests read and set. The
 * first test seeds local star prefs and a server profile, then checks the merged prefs, the level
 * screen and the value sent back. The second checks one stat row per replayed, skipped, won or
 * lost level, and a queued stat being sent at the next menu start.
 */
using System;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	private const string PROFILE = "sliceween/test-device-0001";

	/// <summary>
	/// Returns from the world screen through the menus and enters world 1 again, so that a new
	/// account and sync attempt runs against the current server state.
	/// </summary>
	private static void pressWorldAfterAccount()
	{
		Click("btn_back_small");
		Runner.RunSeconds(2);
		Click("btn_back_small");
		Runner.RunSeconds(2);
		Click("btn_account");
		Click("btn_play");
		Runner.RunSeconds(2);
		Click("btn_world_1");
	}

	private static bool status(string _text) { return Runner.lastFrame.Exists(i => i.kind == "label" && i.text == _text); }

	[Fact]
	public void ProfileSyncTakesBetterStarsFromTheServerAndSendsBetterLocalOnes()
	{
		Menu("WORLD1LEVEL1_NB_STAR", 2, "WORLD1_NB_STAR", 2, "GAME_NB_STAR", 2, "WORLD1MAX_LEVEL", 1);
		// Locally level 1 has 2 stars. The server has 1 and 3 for levels 1 and 2 of world 1, and 2
		// for level 1 of world 2. The merge keeps the better value per level: 2+3=5 for world 1, 2
		// for world 2, and 7 for the game.
		int[][] server = new int[4][];
		for (int w = 0; w < 4; w++) server[w] = new int[20];
		server[0][0] = 1;
		server[0][1] = 3;
		server[1][0] = 2;
		GameServer.profiles[PROFILE] = server;

		Click("btn_play");
		Runner.RunSeconds(2);
		Click("btn_world_1");
		Runner.RunSeconds(2);
		Assert.True(status("No account"));

		pressWorldAfterAccount();
		Runner.RunSeconds(0.5f);
		Assert.True(status("Synchronizing..."));
		Runner.RunSeconds(1);
		Assert.True(status("Synchronized"));
		Assert.Equal(3, PlayerPrefs.GetInt("WORLD1LEVEL2_NB_STAR"));
		Assert.Equal(5, PlayerPrefs.GetInt("WORLD1_NB_STAR"));
		Assert.Equal(2, PlayerPrefs.GetInt("WORLD2_NB_STAR"));
		Assert.Equal(7, PlayerPrefs.GetInt("GAME_NB_STAR"));
		Assert.Equal(2, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("WORLD2MAX_LEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("MAX_WORLD"));
		Assert.Single(Shown("5/60"));
		Assert.Equal(3, Shown("btn_level").Count);
		// One more frame lets the upload finish, so the server's level 1 value rises from 1 to the
		// local 2.
		Runner.Step();
		Assert.Equal(2, server[0][0]);

		// A server that holds no profile for the device, then one that cannot be reached.
		GameServer.profiles.Clear();
		pressWorldAfterAccount();
		Runner.RunSeconds(2);
		Assert.True(status("No account"));
		// A proxy on port 1 makes the request fail, which shows "Error" rather than "No account".
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:1");
		pressWorldAfterAccount();
		Runner.RunSeconds(2);
		Assert.True(status("Error"));
	}

	[Fact]
	public void EachFinishedReplayedOrSkippedLevelIsSentAndQueuedWhenOffline()
	{
		Level();
		// A load asked while the fader is on screen is ignored.
		Runner.RunSeconds(0.6f);
		// Unity's null check on this reference turns true once the replay destroys the old
		// manager.
		ZaltevikGameManager played = ZaltevikGameManager.instance;
		Click("btn_popup_pause");
		Click("btn_pause_replay");
		RunUntil(() => played == null);
		Runner.RunSeconds(0.6f);
		Click("btn_popup_pause");
		Click("btn_pause_skip_level");
		RunUntil(() => Application.loadedLevelName == "World1Level2");
		Runner.Step();
		Win();
		Level();
		ZaltevikGameManager.instance.finishGameAndLose();
		Runner.RunSeconds(0.5f);

		string[] rows = GameServer.levelStats.ToArray();
		// In order: replay (state 2), skip (state 3), win of level 2 (state 1), and loss (state
		// 0).
		Assert.Equal(4, rows.Length);
		Assert.StartsWith("game=sw world=1 level=1 star=0 time=0.", rows[0]);
		Assert.EndsWith("state=2 udid=test-device-0001", rows[0]);
		Assert.EndsWith("state=3 udid=test-device-0001", rows[1]);
		Assert.StartsWith("game=sw world=1 level=2 star=3 time=", rows[2]);
		Assert.EndsWith("state=1 udid=test-device-0001", rows[2]);
		Assert.EndsWith("state=0 udid=test-device-0001", rows[3]);

		// Without the proxy the host names do not resolve: the stat waits for the next menu start.
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		Level();
		ZaltevikGameManager.instance.finishGameAndLose();
		Runner.RunSeconds(0.5f);
		// The unsent request is stored as a full URL ending in ';'.
		string queued = PlayerPrefs.GetString("SEND_LEVEL_STAT");
		Assert.StartsWith("http://level-stats-api.example/update?game=sw&world=1&level=1&star=0&time=", queued);
		Assert.EndsWith("&state=0&udid=test-device-0001;", queued);

		Environment.SetEnvironmentVariable("HTTP_PROXY", serverProxy);
		Runner.LoadScene("MainMenu");
		Runner.RunSeconds(1);
		// The menu start sends the queued stat as the fifth row and clears the stored string.
		Assert.Equal(5, GameServer.levelStats.Count);
		Assert.Equal("", PlayerPrefs.GetString("SEND_LEVEL_STAT"));
	}
}
