// Plays the engine's part: builds in code the objects of each scene that the game's scripts need,
// in place of the engine's scene files.
using UnityEngine;

public static class Scenes
{
	/// <summary>Every sound the game plays, each a silent one-second placeholder clip.</summary>
	public static readonly string[] SOUNDS = { "bt_up", "bt_back", "intro_loop", "ambiance_loop", "select_level", "popup_win", "popup_fail", "star_1", "star_2", "star_3", "game_star" };

	public static void Register()
	{
		Runner.RegisterScene("MainMenu", () => BuildMainMenu(typeof(MenuWorld)));
		for (int w = 1; w <= ZaltevikGameManager.NB_WORLD; w++)
			for (int l = 1; l <= ZaltevikGameManager.NB_LEVEL_PER_WORLD; l++)
				Runner.RegisterScene("World" + w + "Level" + l, () => BuildLevel(typeof(GameGUIManager)));
	}

	/// <summary>The menu, with the game's world screen or another (the framework's default).</summary>
	public static void BuildMainMenu(System.Type _worldScreen)
	{
		GameObject ui = new GameObject("UIManager");
		ui.AddComponent<ZaltevikUIManager>();
		ZaltevikAudioManager audio = ui.AddComponent<ZaltevikAudioManager>();
		audio.sounds = new AudioClip[SOUNDS.Length];
		for (int i = 0; i < SOUNDS.Length; i++)
			audio.sounds[i] = AudioClip.Create(SOUNDS[i], 44100, 1, 44100, false, false);

		// The level screen starts before the centre screen, which clears jumpToLevel.
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<ZaltevikGUIMenu>().background = ZaltevikGUIUtil.loadTexture("img_menu_background");
		menu.AddComponent(_worldScreen);
		menu.AddComponent<MenuLevel>();
		menu.AddComponent<MenuUsername>();
		menu.AddComponent<MenuGameCenter>();
	}

	/// <summary>A level, with the game's in-game GUI or another (the framework's defaults).</summary>
	public static void BuildLevel(System.Type _guiManager)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 0, -20);
		camera.AddComponent<Camera>();
		GameObject cutter = new GameObject("Cutter");
		cutter.active = false;
		camera.AddComponent<CalnelixCutter>().cutterObject = cutter;

		// The decorations come before the game manager, so that they see the frame where the level
		// ends (BEFORE_END) before its Update moves on.
		GameObject star = new GameObject("Star");
		star.transform.position = new Vector3(4, 2, 0);
		star.AddComponent<MeshRenderer>();
		star.AddComponent<ZaltevikStarScript>();

		GameObject help = new GameObject("Help");
		help.transform.position = new Vector3(-5, -3, 0);
		foreach (string part in new string[] { "HelpText", "HelpHand" })
		{
			GameObject child = new GameObject(part);
			child.AddComponent<MeshRenderer>();
			child.transform.parent = help.transform;
		}
		help.AddComponent<HideHelpAnimation>();

		GameObject spider = new GameObject("Spider");
		spider.transform.position = new Vector3(-6, 3, 0);
		spider.AddComponent<SpiderAnimation>();

		GameObject cloud = new GameObject("Cloud");
		cloud.transform.position = new Vector3(2, 4, 0);
		cloud.AddComponent<CloudAnimation>();

		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<GameManager>();
		manager.AddComponent(_guiManager);
		new GameObject("CutterInit").AddComponent<InitCalnelixCutter>();

		// A 2x2 square at the centre, across the preset cut from (-2.3,-2.7) to (2.6,3.1).
		GameObject pumpkin = new GameObject("Pumpkin");
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
		pumpkin.AddComponent<MeshFilter>().mesh = mesh;
		pumpkin.AddComponent<MeshRenderer>();
		pumpkin.AddComponent<Rigidbody>();
	}
}
