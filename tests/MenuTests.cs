/*
 * Drives the main menu as a player would. Clicks on shown items move between the start, world,
 * level and username screens, toggle and save the sound settings, and send share and account calls
 * that are read back from the device log. Saved ints are set before the menu loads, and each test
 * checks the counts and texts the screens draw from them.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartFadesInTheCentreScreenWithMusicAndBanner()
	{
		Menu();
		// Loading the menu again through the UI manager runs its fader, drawn as an item with
		// empty text. It is up after 0.4 s and gone by 2.9 s.
		ZaltevikUIManager.instance.startLoadLevel("MainMenu", false);
		Runner.RunSeconds(0.4f);
		Assert.Single(Shown(""));
		Runner.RunSeconds(2.5f);

		Assert.Empty(Shown(""));
		foreach (string name in new string[] { "img_sliceween_title", "btn_play", "btn_account", "img_social_share", "btn_social_facebook", "btn_social_twitter", "btn_sound", "btn_music" })
			Assert.Single(Shown(name));
		// At load the menu went to the world screen and came back.
		Assert.IsType<MenuGameCenter>(ZaltevikGUIMenu.instance.getCurrentScreen());
		Assert.IsType<MenuWorld>(ZaltevikGUIMenu.instance.getCurrentScreen().getPreviousScreen());
		Assert.True(Sound("Audio: intro_loop_sound_loop").isPlaying);
		Assert.Contains("android: postCreateBanner(0, 85)", Runner.deviceLog);
		Assert.Contains("android: postShowBanner()", Runner.deviceLog);
		Assert.Empty(Runner.errors);
	}

	[Fact]
	public void SoundAndMusicButtonsFlipSaveSwapAndMute()
	{
		Menu();
		// The first click creates the click sound object, so it can be found by name.
		Click("btn_social_facebook");
		AudioSource click = Sound("Audio: bt_up_sound_interruptable");
		Assert.False(click.mute);

		Click("btn_sound");
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_SOUND_ENABLED"));
		Assert.Single(Shown("btn_sound_disabled"));
		// The sound button mutes effects only; the music stays unmuted until its own button is
		// pressed.
		Assert.True(click.mute);
		Assert.False(Sound("Audio: intro_loop_sound_loop").mute);

		Click("btn_music");
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_MUSIC_ENABLED"));
		Assert.Single(Shown("btn_music_disabled"));
		Assert.True(Sound("Audio: intro_loop_sound_loop").mute);

		Click("btn_music_disabled");
		Click("btn_sound_disabled");
		// Each disabled button turns its setting back on and saves 1.
		Assert.Equal(1, PlayerPrefs.GetInt("GAME_MUSIC_ENABLED"));
		Assert.Equal(1, PlayerPrefs.GetInt("GAME_SOUND_ENABLED"));
		Assert.False(Sound("Audio: intro_loop_sound_loop").mute);
	}

	[Fact]
	public void ShareButtonsSendTheShareTextAndStoreLink()
	{
		Menu();
		Click("btn_social_facebook");
		Click("btn_social_twitter");

		string text = "You should try Sliceween on the Android Market! https://market.android.com/details?id=com.example.android.sliceween";
		Assert.Contains("android: shareOnFacebook(\"http://www.studio.example/sliceween/app_icon.png\", \"https://market.android.com/details?id=com.example.android.sliceween\", \"Discover Sliceween! A challenging iPhone/Android physic game!\", \"" + text + "\")", Runner.deviceLog);
		Assert.Contains("android: shareOnTwitter(\"" + text + "\")", Runner.deviceLog);
	}

	[Fact]
	public void AccountOpensTheAccountScreenAndOnlyTheNextWorldPressSyncs()
	{
		Menu();
		Click("btn_account");
		Assert.Contains("android: startSocialActivity()", Runner.deviceLog);
		Click("btn_play");
		Runner.RunSeconds(2);

		Runner.deviceLog.Clear();
		Click("btn_world_1");
		// The first world-1 press asks the device whether an account exists.
		Assert.Contains("android: isAccountCreated()", Runner.deviceLog);
		Runner.RunSeconds(2);
		Click("btn_back_small");
		Runner.RunSeconds(2);
		Runner.deviceLog.Clear();
		Click("btn_world_1");
		// After coming back, a second press of the same world does not ask again.
		Assert.DoesNotContain("android: isAccountCreated()", Runner.deviceLog);
	}

	[Fact]
	public void PlayShowsTheWorldsUnlockedAndTheirStars()
	{
		// MAX_WORLD 1 opens worlds 1 and 2 and leaves 3 and 4 locked; each open world shows its
		// stars out of 60.
		Menu("MAX_WORLD", 1, "WORLD1_NB_STAR", 12, "WORLD2_NB_STAR", 5, "GAME_NB_STAR", 50);
		Click("btn_play");
		Runner.RunSeconds(2);

		// MenuWorld draws its world panel twice a frame.
		Assert.NotEmpty(Shown("btn_world_1"));
		Assert.NotEmpty(Shown("btn_world_2"));
		Assert.NotEmpty(Shown("btn_world_3_locked"));
		Assert.NotEmpty(Shown("btn_world_4_locked"));
		Assert.Empty(Shown("btn_world_3"));
		Assert.NotEmpty(Shown("12/60"));
		Assert.NotEmpty(Shown("5/60"));
		Assert.NotEmpty(Shown("90"));
		Assert.NotEmpty(Shown("135"));
		// The total is drawn once, outside the doubled world panel.
		Assert.Single(Shown("Total: 50"));

		Click("btn_back_small");
		Runner.RunSeconds(2);
		Assert.IsType<MenuGameCenter>(ZaltevikGUIMenu.instance.getCurrentScreen());
	}

	[Fact]
	public void AWorldShowsItsTwentyLevelsInReadingOrderWithTheirStars()
	{
		// WORLD1MAX_LEVEL 2 opens three levels and leaves 17 of the 20 locked.
		Menu("WORLD1MAX_LEVEL", 2, "WORLD1LEVEL1_NB_STAR", 3, "WORLD1LEVEL2_NB_STAR", 1, "WORLD1_NB_STAR", 4);
		Click("btn_play");
		Runner.RunSeconds(2);
		Click("btn_world_1");
		Runner.RunSeconds(2);

		Assert.IsType<MenuLevel>(ZaltevikGUIMenu.instance.getCurrentScreen());
		Assert.Single(Shown("World 1"));
		Assert.Single(Shown("4/60"));
		Assert.Equal(3, Shown("btn_level").Count);
		Assert.Equal(17, Shown("img_level_locked").Count);
		// Three stars of level 1, one of level 2, and the world total's star.
		Assert.Equal(5, Shown("img_level_star").Count);
		Rect one = Shown("1")[0].rect, two = Shown("2")[0].rect, six = Shown("6")[0].rect;
		// Level 2 is to the right of level 1 on its row and level 6 is right below it, so each row
		// holds five levels.
		Assert.True(two.x > one.x && two.y == one.y);
		Assert.True(six.y > one.y && six.x == one.x);
		Rect level1 = Shown("btn_level")[0].rect;
		// The first three star images are level 1's and lie inside its button.
		foreach (DrawItem star in Shown("img_level_star").GetRange(0, 3))
			Assert.True(level1.Contains(new Vector2(star.rect.x, star.rect.y)) && star.rect.xMax <= level1.xMax);

		Click("btn_back_small");
		Runner.RunSeconds(2);
		Assert.IsType<MenuWorld>(ZaltevikGUIMenu.instance.getCurrentScreen());
	}

	[Fact]
	public void ALevelLoadsItsSceneBehindTheFaderWithTheLoadingSound()
	{
		Menu();
		Click("btn_play");
		Runner.RunSeconds(2);
		Click("btn_world_1");
		Runner.RunSeconds(2);
		Click("btn_level");
		// The selection sound's object exists right after the click.
		Assert.NotNull(Sound("Audio: select_level_sound_normal"));
		Runner.RunSeconds(0.3f);
		// 0.3 s later the fader covers the screen while the scene loads.
		Assert.Single(Shown(""));

		RunUntil(() => Application.loadedLevelName == "World1Level1");
		Assert.Equal(1, ZaltevikGameManager.CURRENT_LEVEL);
		Assert.Equal(1, ZaltevikGameManager.CURRENT_WORLD);
	}

	[Fact]
	public void UsernameScreenPicksSavesAndResets()
	{
		Menu();
		Click("Username");
		Runner.RunSeconds(2);
		Assert.IsType<MenuUsername>(ZaltevikGUIMenu.instance.getCurrentScreen());
		Assert.Single(Shown("Unity"));
		// Fifteen buttons offer names, and the name Unity is shown until one is picked.
		Assert.Equal(15, Runner.lastFrame.FindAll(i => i.kind == "button" && i.text.StartsWith("User")).Count);

		Click("User05");
		Assert.Contains(Shown("User05"), i => i.kind == "label");
		Assert.Equal("User05", PlayerPrefs.GetString("GAME_USERNAME"));
		// The pick is written to the prefs file at once.
		Assert.Contains("User05", File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")));

		Click("btn_back");
		Runner.RunSeconds(2);
		Assert.IsType<MenuGameCenter>(ZaltevikGUIMenu.instance.getCurrentScreen());

		// Screens built again from the saved data show the name.
		Runner.LoadScene("MainMenu");
		Runner.RunSeconds(3);
		Click("Username");
		Runner.RunSeconds(2);
		Assert.Contains(Shown("User05"), i => i.kind == "label");

		// A saved world is set first, so the reset has something to clear.
		PlayerPrefs.SetInt("MAX_WORLD", 2);
		ZaltevikGUIMenu menu = ZaltevikGUIMenu.instance;
		Click("Reset Levels");
		// Waits until the old menu is destroyed by the scene load.
		RunUntil(() => menu == null);
		Assert.Equal(0, PlayerPrefs.GetInt("MAX_WORLD"));
		// The saved name is gone too, so the default is read.
		Assert.Equal("Unity", PlayerPrefs.GetString("GAME_USERNAME", "Unity"));
	}

	[Fact]
	public void BackKeyGoesBackThenAsksTheDeviceToExit()
	{
		Menu();
		Click("btn_play");
		Runner.RunSeconds(2);
		Runner.Key(KeyCode.Escape);
		Runner.RunSeconds(2);
		Assert.IsType<MenuGameCenter>(ZaltevikGUIMenu.instance.getCurrentScreen());
		// Escape on the world screen goes back one screen without asking to exit.
		Assert.DoesNotContain("android: startExitPopUp()", Runner.deviceLog);

		// Asked once for a press, which is down one frame and up the next.
		Runner.Key(KeyCode.Escape);
		// Three frames cover the press and the release; the exit call is logged once, not once per
		// frame.
		Runner.RunFrames(3);
		Assert.Single(Runner.deviceLog, "android: startExitPopUp()");
	}
}
