/*
 * Checks the game's shared services through the test runner. Calls to the device wrapper are read
 * back from the runner's device log. Physics and interpolators are stepped frame by frame. The
 * default GUI layouts are built into scenes registered here and checked through what the last
 * frame drew. Each test starts from the menu that the GameTest base prepares.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using zaltevik;

public class FrameworkTests : GameTest
{
	[Fact]
	public void AnalyticsMailFeedbackAndPlacedBannerReachTheDevice()
	{
		Menu();
		// Clearing after the menu has loaded drops its banner calls, so the exact, ordered list
		// below holds only the four calls made here.
		Runner.deviceLog.Clear();
		ZaltevikAnalyticsManager.instance.TrackEvent("menu", "play", "world", 5);
		ZaltevikWrapper.getInstance().sendEmail();
		ZaltevikWrapper.getInstance().sendFeedback();
		// The expected line shows the size passed on as 3 and the two position flags, or-ed
		// together, as 49, followed by the four ints in order.
		ZaltevikWrapper.getInstance().createBanner(ZaltevikWrapper.ANDROID_IAB_MRECT, ZaltevikWrapper.ANDROID_AD_TOP | ZaltevikWrapper.ANDROID_AD_CENTER_HORIZONTAL, 1, 2, 3, 4);
		Assert.Equal(new string[] { "android: trackEvent(\"menu\", \"play\", \"world\", 5)", "android: sendEmail()", "android: sendFeedback()", "android: postCreateBanner(3, 49, 1, 2, 3, 4)" }, Runner.deviceLog);

		// Its strings are freed after each call, so the device's local reference table never fills.
		for (int i = 0; i < 200; i++) ZaltevikAnalyticsManager.instance.TrackEvent("menu", "play", "world", i);
	}

	[Fact]
	public void SetAllObjectsToKinematicFreezesEveryRigidbody()
	{
		Level();
		ZaltevikGameManager.instance.setAllObjectsToKinematic();
		Object[] bodies = Object.FindSceneObjectsOfType(typeof(Rigidbody));
		// Without this check the loop below would also pass on a scene with no rigidbodies.
		Assert.NotEmpty(bodies);
		foreach (Object body in bodies) Assert.True(((Rigidbody)body).isKinematic);
	}

	[Fact]
	public void InterpolatorsEaseFromStartToEndAndCallBackWhenFinished()
	{
		Menu();
		int calls = 0;
		// A step counts as 1/30 s, as RunUntil counts them, so frame 15 is 0.5 s into these 1 s
		// runs. The linear one is then at 0 + 0.5 × 10 = 5, and the pow one at 0.5² × (2, 4) =
		// (0.5, 1).
		Interpolator linear = new LinearInterpolator(1f, 0f, 10f, () => calls++);
		Interpolator pow = new PowInterpolator(1f, Vector2.zero, new Vector2(2, 4), 2f, null);
		Interpolator elastic = new ElasticInterpolator(1f, Vector3.zero, new Vector3(1, 2, 3), 10.5f, 2f, null);
		bool linearDone = false, powDone = false, elasticDone = false;
		int elasticFrames = 0;
		for (int frame = 1; frame <= 40; frame++)
		{
			Runner.Step();
			// Latched with ||, so a finish seen once still counts if isFinished changes on a later
			// frame.
			linearDone = linearDone || linear.isFinished();
			powDone = powDone || pow.isFinished();
			// elasticFrames stops at the first frame that reports finished.
			if (!elasticDone) { elasticDone = elastic.isFinished(); elasticFrames = frame; }
			if (frame == 15)
			{
				Assert.Equal(5f, linear.getValueAsFloat(), 1);
				Assert.Equal(0.5f, pow.getValueAsVector2().x, 1);
				Assert.Equal(1f, pow.getValueAsVector2().y, 1);
			}
		}
		Assert.True(linearDone && powDone && elasticDone);
		// The callback runs once, though stepping goes on for about ten frames past the end.
		Assert.Equal(1, calls);
		// Exact equality: each run ends on its end value, not just near it.
		Assert.Equal(10f, linear.getValueAsFloat());
		Assert.Equal(new Vector2(2, 4), pow.getValueAsVector2());
		Assert.Equal(new Vector3(1, 2, 3), elastic.getValueAsVector3());
		// The elastic one settles on its end before its duration is over.
		Assert.True(elasticFrames < 30);
	}

	private class VerticalGUIManager : ZaltevikGameGUIManager
	{
		/// <summary>
		/// Only the orientation is set, so the level is drawn with the default_ textures.
		/// </summary>
		public override void gameDefineTextures() { setGameButtonsOrientation(GAME_BUTTONS_ORIENTATION.VERTICAL); }
	}

	[Fact]
	public void DefaultInGameGUIStacksItsButtonsAndBuildsItsOwnPopups()
	{
		Runner.RegisterScene("DefaultLevel", () => Scenes.BuildLevel(typeof(VerticalGUIManager)));
		Menu();
		Runner.LoadScene("DefaultLevel");
		Runner.Step();
		Rect pause = Shown("default_popup_picto_pause")[0].rect, replay = Shown("default_popup_picto_replay")[0].rect;
		// Positions scale with the screen: 0.91 × 1280 = 1164.8 and 0.08 × 1280 = 102.4, compared
		// to whole pixels.
		Assert.Equal(0.91f * 1280, pause.x, 0);
		Assert.Equal(0.08f * 1280, pause.width, 0);
		Assert.Equal(pause.x, replay.x);
		Assert.True(replay.y > pause.yMax);
		List<DrawItem> stars = Shown("default_img_level_star_disabled");
		Assert.Equal(3, stars.Count);
		// 0.71 × 1280 = 908.8 across and 0.105 × 720 = 75.6 high, so x follows the screen width
		// and heights follow its height.
		Assert.Equal(0.71f * 1280, stars[0].rect.x, 0);
		Assert.Equal(0.105f * 720, stars[0].rect.height, 0);

		Win();
		Assert.Single(Shown("default_popup_img_sprite_mission_congratulation"));
		Assert.Single(Shown("default_popup_picto_next"));
		Assert.Equal(3, Shown("default_img_level_star").FindAll(i => i.alpha == 1).Count);
	}

	[Fact]
	public void DefaultWorldLayoutShowsAndUnlocksWorlds()
	{
		Runner.RegisterScene("DefaultMenu", () => Scenes.BuildMainMenu(typeof(ZaltevikMenuWorld)));
		// MAX_WORLD 1 opens two worlds, so two of the four world buttons are drawn locked. The 7
		// stars show on world 1, and world 2 shows none.
		MenuIn("DefaultMenu", "MAX_WORLD", 1, "WORLD1_NB_STAR", 7);
		Click("btn_play");
		Runner.RunSeconds(2);

		Assert.IsType<ZaltevikMenuWorld>(ZaltevikGUIMenu.instance.getCurrentScreen());
		Assert.Equal(2, Shown("default_btn_level").Count);
		Assert.Equal(2, Shown("default_btn_level_locked").Count);
		Assert.Single(Shown("7/60"));
		Assert.Single(Shown("0/60"));
		Assert.Single(Shown("90"));
		Assert.Single(Shown("135"));
		Assert.Empty(Runner.errors);
	}
}
