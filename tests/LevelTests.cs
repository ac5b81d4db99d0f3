/*
 * Plays world 1 levels through the menu and checks what the level scene does. It covers the cutter
 * splitting meshes along a drag, pausing, winning and losing with their popups and saved progress,
 * and popup buttons moving between levels and menus. It also covers stars being taken and the
 * moving decorations. Each test reaches its level with Level or LevelAt, then drives frames,
 * touches and messages through the runner and reads back saved ints, drawn items and scene
 * objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	private static GameObject find(string _name) { return GameObject.Find(_name); }

	/// <summary>
	/// True when every vertex of the object's mesh lies on the _sign side of the line from _from to
	/// _to. Vertices are placed by adding them to the object's position, with no rotation or scale.
	/// The cross product is positive left of the line: from (0,0) to (1,0), the point (0,1) gives 1
	/// × 1 − 0 × 0 = 1. The −0.001 margin lets vertices on the cut itself count for both pieces.
	/// </summary>
	private static bool allOnSide(string _object, Vector2 _from, Vector2 _to, float _sign)
	{
		GameObject go = find(_object);
		foreach (Vector3 v in go.GetComponent<MeshFilter>().mesh.vertices)
		{
			Vector3 p = go.transform.position + v;
			if (_sign * ((_to.x - _from.x) * (p.y - _from.y) - (_to.y - _from.y) * (p.x - _from.x)) < -0.001f) return false;
		}
		return true;
	}

	[Fact]
	public void LevelStartResetsAndShowsItsGUIAndBanner()
	{
		Level();
		Assert.Equal(ZaltevikGameManager.GAME_MODE.RUNNING, ZaltevikGameManager.gameMode);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.NONE, ZaltevikGameManager.gameState);
		Assert.Equal(0, ZaltevikGameManager.NB_STAR_TAKEN);
		Assert.Contains("android: postShowBanner()", Runner.deviceLog);
		// Drawn after the popup's transparent stars, the label is still fully seen.
		Assert.Equal(1f, Shown("WORLD 1 - LEVEL 1")[0].alpha);
		Assert.Single(Shown("btn_popup_pause"));
		Assert.Single(Shown("btn_popup_replay"));
		// Only the three HUD stars in the top 100 pixels are counted, not the popup's.
		Assert.Equal(3, Shown("img_level_star_disabled").FindAll(i => i.rect.y < 100).Count);
		// The ambiance is checked after 0.3 s, not on the first frame.
		Runner.RunSeconds(0.3f);
		Assert.True(Sound("Audio: ambiance_loop_sound_loop").isPlaying);

		// On a screen 480 pixels high the banner is shown for 5 seconds only.
		Runner.SetScreen(800, 480);
		Level();
		// At 4.5 s the banner is still up, and by 5.5 s it has been hidden.
		Runner.RunSeconds(4.5f);
		Assert.DoesNotContain("android: postHideBanner()", Runner.deviceLog);
		Runner.RunSeconds(1);
		Assert.Contains("android: postHideBanner()", Runner.deviceLog);
	}

	[Fact]
	public void DragsSplitObjectsAlongTheLineButNotWhilePausedOrEnded()
	{
		Level();
		// The preset cut from (-2.3,-2.7) to (2.6,3.1).
		List<string> names = ObjectNames();
		Assert.DoesNotContain("Pumpkin", names);
		// A split removes the object and names its pieces with _1 and _2. With the line run from
		// (2.6,3.1) to (-2.3,-2.7), _1 lies on its left.
		Assert.True(allOnSide("Pumpkin_1", new Vector2(2.6f, 3.1f), new Vector2(-2.3f, -2.7f), 1));
		Assert.True(allOnSide("Pumpkin_2", new Vector2(2.6f, 3.1f), new Vector2(-2.3f, -2.7f), -1));

		// For this rightward line at y 0.6 the cross product is 1.3 × (y − 0.6), so the first
		// piece lies above it and the second below.
		Drag(new Vector2(-1.5f, 0.6f), new Vector2(-0.2f, 0.6f));
		names = ObjectNames();
		Assert.DoesNotContain("Pumpkin_2", names);
		Assert.True(allOnSide("Pumpkin_2_1", new Vector2(-1.5f, 0.6f), new Vector2(-0.2f, 0.6f), 1));
		Assert.True(allOnSide("Pumpkin_2_2", new Vector2(-1.5f, 0.6f), new Vector2(-0.2f, 0.6f), -1));
		Assert.NotNull(find("Pumpkin_2_1").rigidbody);
		// Releasing also hides the cutter's line object.
		Assert.False(Camera.mainCamera.GetComponent<CalnelixCutter>().cutterObject.active);

		int count = ObjectNames().FindAll(n => n.StartsWith("Pumpkin")).Count;
		// Neither a drag that does not move nor one away from every piece cuts anything, so the
		// piece count stays the same.
		Drag(new Vector2(0.5f, -0.5f), new Vector2(0.5f, -0.5f));
		Drag(new Vector2(3f, -3f), new Vector2(4f, -2f));
		Assert.Equal(count, ObjectNames().FindAll(n => n.StartsWith("Pumpkin")).Count);

		Click("btn_popup_pause");
		// This drag crosses Pumpkin_1; had it cut, Pumpkin_1 would be gone, as Pumpkin_2 was
		// above.
		Drag(new Vector2(0.2f, -0.6f), new Vector2(1.5f, -0.6f));
		Assert.NotNull(find("Pumpkin_1"));
		Click("btn_pause_resume");

		RunUntil(() => ZaltevikGameManager.gameMode == ZaltevikGameManager.GAME_MODE.FINISHED);
		// The same drag once the level has finished.
		Drag(new Vector2(0.2f, -0.6f), new Vector2(1.5f, -0.6f));
		Assert.NotNull(find("Pumpkin_1"));
	}

	[Fact]
	public void PauseStopsTimeSoundsAndCutterUntilResumed()
	{
		Level();
		// The wait lets the ambiance start, so the pause has a playing sound to stop.
		Runner.RunSeconds(0.3f);
		CalnelixCutter cutter = Camera.mainCamera.GetComponent<CalnelixCutter>();
		Click("btn_popup_pause");

		Assert.Equal(0f, Time.timeScale);
		Assert.False(Sound("Audio: ambiance_loop_sound_loop").isPlaying);
		Assert.False(cutter.enabled);
		Assert.Empty(Shown("btn_popup_pause"));
		foreach (string name in new string[] { "btn_pause_resume", "btn_pause_replay", "btn_pause_skip_level", "btn_pause_home", "btn_sound", "btn_music" })
			Assert.Single(Shown(name));
		// Music is switched off and at once back on, so the setting is saved from the pause panel
		// and the resumed ambiance still plays.
		Click("btn_music");
		Assert.Single(Shown("btn_music_disabled"));
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_MUSIC_ENABLED"));
		Click("btn_music_disabled");

		Click("btn_pause_resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Sound("Audio: ambiance_loop_sound_loop").isPlaying);
		Assert.True(cutter.enabled);
		Assert.Empty(Shown("btn_pause_resume"));

		// Escape toggles the pause both ways; two frames let the key be handled and drawn.
		Runner.Key(KeyCode.Escape);
		Runner.RunFrames(2);
		Assert.True(ZaltevikPauseManager.isPaused);
		Runner.Key(KeyCode.Escape);
		Runner.RunFrames(2);
		Assert.False(ZaltevikPauseManager.isPaused);

		// The app going to the background and back leaves the game paused, with its panel up on
		// the next drawn frame.
		Runner.SendApplicationPause(true);
		Runner.SendApplicationPause(false);
		Runner.Step();
		Assert.True(ZaltevikPauseManager.isPaused);
		Assert.Single(Shown("btn_pause_resume"));
	}

	[Fact]
	public void WinSlidesThePopupInLightsItsStarsAndSavesProgress()
	{
		// Level 1 is saved with one star out of a total of 43. A three-star win raises the level
		// to 3 and adds only the two new stars, so world 1 goes from 1 to 3 and the game from 43
		// to 45.
		Level("WORLD1LEVEL1_NB_STAR", 1, "WORLD1_NB_STAR", 1, "GAME_NB_STAR", 43);
		RunUntil(() => ZaltevikGameManager.gameMode == ZaltevikGameManager.GAME_MODE.FINISHED);
		List<float> popupY = new List<float>();
		float[] lit = new float[3];
		HashSet<string> sounds = new HashSet<string>();
		for (int frame = 1; frame <= 120; frame++)
		{
			Runner.Step();
			// Each of the 120 frames records the popup's top and the first frame each star image
			// is fully opaque. stars[s] relies on three such images being drawn every frame.
			popupY.Add(Runner.lastFrame.Find(i => i.text == "sprite_popup_congratulation").rect.y);
			List<DrawItem> stars = Runner.lastFrame.FindAll(i => i.text == "img_level_star");
			for (int s = 0; s < 3; s++)
				if (lit[s] == 0 && stars[s].alpha >= 1) lit[s] = frame;
			foreach (string name in ObjectNames()) if (name.StartsWith("Audio: star_")) sounds.Add(name);
		}
		// The popup comes from above the screen and stops at its place in the 1.1-size popup panel.
		Assert.True(popupY[0] < -300);
		// A popup panel 1.1 × 720 = 792 high, centred, starts (792 − 720) / 2 = 36 above the
		// screen. So 0.19 of the way down it is −36 + 150.48 = 114.48.
		Assert.Equal(-36 + 0.19f * 792, popupY[popupY.Count - 1], 1);
		// The stars light one after another in order, each with its own sound object.
		Assert.True(0 < lit[0] && lit[0] < lit[1] && lit[1] < lit[2]);
		Assert.Equal(3, sounds.Count);

		Assert.Equal(3, PlayerPrefs.GetInt("WORLD1LEVEL1_NB_STAR"));
		Assert.Equal(3, PlayerPrefs.GetInt("WORLD1_NB_STAR"));
		Assert.Equal(45, PlayerPrefs.GetInt("GAME_NB_STAR"));
		// Winning level 1 makes WORLD1MAX_LEVEL 1; the open levels are one more than it.
		Assert.Equal(1, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));
		// 45 stars unlock world 2.
		Assert.Equal(1, PlayerPrefs.GetInt("MAX_WORLD"));
		Assert.Equal("Yes! I've won at World 1 Level 1", ZaltevikConstants.MESSAGE_WIN);

		// A world's last level unlocks the next world.
		LevelAt(19, "WORLD1MAX_LEVEL", 19);
		Win();
		Assert.Equal(ZaltevikGameManager.GAME_STATE.WON_WORLD, ZaltevikGameManager.gameState);
		// MAX_WORLD goes from 0 to 1 here with no stars saved, since the prefs were cleared.
		Assert.Equal(1, PlayerPrefs.GetInt("MAX_WORLD"));
		Assert.Equal(20, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));
	}

	[Fact]
	public void LoseSlidesTheFailPopupInAndSavesNothing()
	{
		Level();
		ZaltevikGameManager.instance.finishGameAndLose();
		Runner.RunSeconds(3);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.LOST, ZaltevikGameManager.gameState);
		Assert.Single(Shown("sprite_popup_mission_failed"));
		Assert.Empty(Shown("sprite_popup_congratulation"));
		// Nothing is written: the level count and the star total stay at 0 after the cleared
		// prefs.
		Assert.Equal(0, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_NB_STAR"));

		Click("btn_social_facebook");
		Assert.Contains(Runner.deviceLog, l => l.StartsWith("android: shareOnFacebook(") && l.Contains("\"Damn! I've lost at World 1 Level 1 playing Sliceween https://market.android.com/details?id=com.example.android.sliceween\""));
	}

	[Fact]
	public void PopupAndPauseButtonsShareReplaySkipGoHomeAndNext()
	{
		Level();
		Runner.RunSeconds(0.5f);
		Click("btn_popup_pause");
		// Skipping opens level 2 and raises WORLD1MAX_LEVEL to 1, but gives level 1 no stars.
		Click("btn_pause_skip_level");
		RunUntil(() => Application.loadedLevelName == "World1Level2");
		Assert.Equal(0, PlayerPrefs.GetInt("WORLD1LEVEL1_NB_STAR"));
		Assert.Equal(1, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));

		// Pressed mid-slide, a button with no pressed texture is drawn enlarged where it is.
		Runner.Step();
		RunUntil(() => Shown("btn_popup_next").Count > 0);
		Func<float> nextBelowReplay = () =>
		{
			Rect next = Runner.lastFrame.Find(i => i.text == "btn_popup_next").rect, replay = Runner.lastFrame.Find(i => i.text == "btn_popup_replay").rect;
			// The next button's centre is measured from the replay button's, so the panel's own
			// slide cancels out.
			return next.y + next.height / 2 - (replay.y + replay.height / 2);
		};
		Rect shown = Shown("btn_popup_next")[0].rect;
		// Press takes y from the bottom, hence Screen.height minus the GUI y, as ClickAt does.
		Runner.Press(shown.x + shown.width / 2, Screen.height - (shown.y + shown.height / 2));
		Runner.Step();
		float pressedOffset = nextBelowReplay();
		// Releasing at the corner, away from the button, leaves it unclicked, so level 2 stays
		// loaded for the replay below.
		Runner.Release(0, 0);
		Runner.RunSeconds(3);
		// Pressed or not, the button keeps its place in the panel, to one decimal.
		Assert.Equal(nextBelowReplay(), pressedOffset, 1);
		Click("btn_social_twitter");
		Assert.Contains("android: shareOnTwitter(\"Yes! I've won at World 1 Level 2 playing Sliceween https://market.android.com/details?id=com.example.android.sliceween\")", Runner.deviceLog);
		ZaltevikGameManager played = ZaltevikGameManager.instance;
		Click("btn_popup_replay");
		// Waits until the old manager reports == null as a destroyed Unity object does, which
		// shows the scene was loaded anew.
		RunUntil(() => played == null);
		Assert.Equal("World1Level2", Application.loadedLevelName);

		Runner.Step();
		Win();
		Click("btn_popup_next");
		RunUntil(() => Application.loadedLevelName == "World1Level3");

		Runner.Step();
		Win();
		Click("btn_popup_home");
		RunUntil(() => Application.loadedLevelName == "MainMenu");
		Runner.RunSeconds(1);
		Assert.IsType<MenuLevel>(ZaltevikGUIMenu.instance.getCurrentScreen());
		// Winning levels 1 to 3 makes WORLD1MAX_LEVEL 3, so four level buttons are open.
		Assert.Equal(4, Shown("btn_level").Count);

		// After a world's last level, next goes to the world screen.
		LevelAt(19, "WORLD1MAX_LEVEL", 19);
		Win();
		Click("btn_popup_next");
		RunUntil(() => Application.loadedLevelName == "MainMenu");
		Runner.RunSeconds(1);
		Assert.IsType<MenuWorld>(ZaltevikGUIMenu.instance.getCurrentScreen());
		Assert.NotEmpty(Shown("btn_world_2"));
	}

	private class AcceptingStar : ZaltevikStarScript
	{
		/// <summary>
		/// Any collider is taken, even the null sent below.
		/// </summary>
		public override bool checkStarCollision(Collider other) { return true; }
	}

	[Fact]
	public void StarsPulseAndAnAcceptedTriggerTakesOneOnce()
	{
		Level();
		GameObject star = new GameObject("Star2");
		star.AddComponent<MeshRenderer>();
		star.AddComponent<AcceptingStar>();
		// One step lets the new star set itself up, which adds the flare child read below.
		Runner.Step();
		// The scene's star, with its own check, does not take the null trigger. The accepting one
		// takes its first trigger and ignores the second, so one star is counted.
		Runner.SendMessage(find("Star"), "OnTriggerEnter", null);
		Runner.SendMessage(star, "OnTriggerEnter", null);
		Runner.SendMessage(star, "OnTriggerEnter", null);
		Assert.Equal(1, ZaltevikGameManager.NB_STAR_TAKEN);
		Assert.NotNull(find("Audio: game_star_sound_normal"));
		Runner.RunSeconds(0.65f);
		Assert.Equal(0f, star.renderer.material.color.a);
		Assert.Equal(0f, star.transform.GetChild(0).GetComponent<LensFlare>().brightness);
		// The first HUD star in the top 100 pixels now uses the lit texture.
		Assert.Equal("img_level_star", Runner.lastFrame.FindAll(i => i.rect.y < 100 && i.text.StartsWith("img_level_star"))[0].text);

		// A star set without a flare fades all the same.
		GameObject plain = new GameObject("Star3");
		plain.AddComponent<MeshRenderer>();
		plain.AddComponent<AcceptingStar>().useFlare(false);
		Runner.Step();
		Runner.SendMessage(plain, "OnTriggerEnter", null);
		Runner.RunSeconds(0.6f);
		Assert.Equal(0f, plain.renderer.material.color.a);
		Assert.Empty(Runner.errors);

		// The scene's own star pulses between its brightnesses.
		LensFlare flare = find("Star").transform.GetChild(0).GetComponent<LensFlare>();
		// min starts above and max below any brightness reached, so the first frame replaces both.
		// The 300 steps are ten seconds at 1/30 s each.
		float min = 2, max = 0;
		for (int frame = 0; frame < 300; frame++)
		{
			Runner.Step();
			min = Mathf.Min(min, flare.brightness);
			max = Mathf.Max(max, flare.brightness);
		}
		Assert.True(min >= 0.7f && min < 0.8f && max > 1f && max <= 1.1f);
	}

	[Fact]
	public void DecorationsDriftSwingAndTheHintFades()
	{
		Level();
		// The level is kept from ending, as if its own scripts had not finished it.
		ZaltevikGameManager.gameMode = ZaltevikGameManager.GAME_MODE.FINISHED;
		Transform cloud = find("Cloud").transform, spider = find("Spider").transform;
		Material hint = find("HelpText").renderer.material;
		float cloudX = cloud.position.x;
		Assert.Equal(0f, hint.color.a);
		Runner.RunSeconds(2);
		float drift = cloud.position.x - cloudX;
		// In 2 s the cloud moves between 0.39 and 1.01 units in either direction.
		Assert.InRange(Mathf.Abs(drift), 0.39f, 1.01f);
		// The spider is at 2.5 after 2 s and at 3 after 4 s, to two decimals.
		Assert.Equal(2.5f, spider.position.y, 2);
		Runner.RunSeconds(1);
		// The hint is fully shown at 3 s and gone again at 8 s.
		Assert.Equal(1f, hint.color.a);
		Runner.RunSeconds(1);
		Assert.Equal(3f, spider.position.y, 2);
		cloudX = cloud.position.x;
		Runner.RunSeconds(1);
		// A negative product means the cloud now moves opposite to its first 2 s.
		Assert.True((cloud.position.x - cloudX) * drift < 0);
		Runner.RunSeconds(4);
		Assert.Equal(0f, hint.color.a);

		// When the level ends the hint fades out at once.
		Level();
		hint = find("HelpText").renderer.material;
		float highest = 0;
		for (int frame = 0; frame < 90; frame++)
		{
			Runner.Step();
			highest = Mathf.Max(highest, hint.color.a);
		}
		// Over 90 steps, or three seconds, the hint never gets past 0.2, while in the run above it
		// reached 1 by 3 s.
		Assert.True(highest < 0.2f);
		Assert.Equal(0f, hint.color.a);
	}
}
