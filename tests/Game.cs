// Test helpers: one game runs for the whole test run, as on a device; each test starts from the
// menu with cleared saved data, the game's stand-in servers running on a loopback port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	private static bool sBooted;
	protected static string serverProxy;

	protected GameTest()
	{
		if (!sBooted)
		{
			sBooted = true;
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".json"));
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			serverProxy = "http://127.0.0.1:" + port;
			GameServer.Build(new string[] { "--urls", serverProxy, "--Logging:LogLevel:Default=Warning" }).StartAsync().Wait();
			Runner.SetPlatform(RuntimePlatform.Android);
			Scenes.Register();
		}
		// A new device, and servers that hold nothing from an earlier test.
		Runner.ResetDevice();
		GameServer.profiles.Clear();
		GameServer.levelStats.Clear();
		Environment.SetEnvironmentVariable("HTTP_PROXY", serverProxy);
		Runner.SetScreen(1280, 720);
		ZaltevikMenuLevel.jumpToLevel = false;
		ZaltevikMenuWorld.jumpToWorld = false;
	}

	/// <summary>The menu as at a start, from saved ints given as name, value pairs.</summary>
	protected static void Menu(params object[] _prefs) { MenuIn("MainMenu", _prefs); }

	protected static void MenuIn(string _scene, params object[] _prefs)
	{
		// A slide cut by a scene load would leave the menu blocked.
		RunUntil(() => !ZaltevikGUIMenu.inAction);
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < _prefs.Length; i += 2) PlayerPrefs.SetInt((string)_prefs[i], (int)_prefs[i + 1]);
		Runner.deviceLog.Clear();
		Runner.errors.Clear();
		Runner.LoadScene(_scene);
		Runner.RunSeconds(3);
	}

	/// <summary>A level of world 1 through the menu (the _index-th open one), the frame after its scene is built.</summary>
	protected static void Level(params object[] _prefs) { LevelAt(0, _prefs); }

	protected static void LevelAt(int _index, params object[] _prefs)
	{
		Menu(_prefs);
		Click("btn_play");
		Runner.RunSeconds(2);
		Click("btn_world_1");
		Runner.RunSeconds(2);
		Click("btn_level", _index);
		RunUntil(() => Application.loadedLevelName == "World1Level" + (_index + 1));
		Runner.deviceLog.Clear();
		Runner.Step();
	}

	protected static void Win()
	{
		RunUntil(() => ZaltevikGameManager.gameMode == ZaltevikGameManager.GAME_MODE.FINISHED);
		Runner.RunSeconds(3);
	}

	protected static void RunUntil(Func<bool> _condition, float _maxSeconds = 10)
	{
		for (float t = 0; t < _maxSeconds && !_condition(); t += 1f / 30f) Runner.Step();
		Assert.True(_condition());
	}

	/// <summary>What the last frame drew on screen, not transparent, by texture name or text.</summary>
	protected static List<DrawItem> Shown(string _name)
	{
		return Runner.lastFrame.FindAll(i => i.text == _name && i.alpha > 0 && i.rect.xMax > 0 && i.rect.yMax > 0 && i.rect.x < Screen.width && i.rect.y < Screen.height);
	}

	/// <summary>A press and release at the centre of what is shown under that name (GUI pixels).</summary>
	protected static void Click(string _name, int _index = 0)
	{
		Rect r = Shown(_name)[_index].rect;
		ClickAt(r.x + r.width / 2, r.y + r.height / 2);
	}

	protected static void ClickAt(float _x, float _y)
	{
		Runner.Press(_x, Screen.height - _y);
		Runner.Release(_x, Screen.height - _y);
		Runner.RunFrames(2);
	}

	/// <summary>A drag between two world points of the level camera's plane.</summary>
	protected static void Drag(Vector2 _from, Vector2 _to)
	{
		Vector3 a = toScreen(_from), b = toScreen(_to);
		Runner.Press(a.x, a.y);
		for (int i = 1; i <= 4; i++) Runner.Move(a.x + (b.x - a.x) * i / 4f, a.y + (b.y - a.y) * i / 4f);
		Runner.Release(b.x, b.y);
		Runner.RunFrames(6);
	}

	private static Vector3 toScreen(Vector2 _world)
	{
		float pixelsPerUnit = Screen.height / (2f * Camera.mainCamera.orthographicSize);
		return new Vector3(Screen.width / 2f + _world.x * pixelsPerUnit, Screen.height / 2f + _world.y * pixelsPerUnit, 0);
	}

	protected static List<string> ObjectNames()
	{
		List<string> names = new List<string>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject))) names.Add(o.name);
		return names;
	}

	protected static AudioSource Sound(string _objectName)
	{
		GameObject go = GameObject.Find(_objectName);
		return go == null ? null : go.GetComponent<AudioSource>();
	}
}
