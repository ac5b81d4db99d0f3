// Stand-in for the Unity engine (not Unity): time, screen, application, input, logging and the
// saved preferences, set and fed by the Runner.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Only four platforms, numbered 0 to 3; Unity's enum has many more and numbers these
	/// differently, so an int cast gives other values.
	/// </summary>
	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	/// <summary>
	/// Only five keys, numbered 0 to 4; Unity's KeyCode uses other values (Escape is 27), so an int
	/// cast differs.
	/// </summary>
	public enum KeyCode { None, Escape, Return, Space, Menu }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>Simulated time: each frame is a fixed step; realtimeSinceStartup grows whatever the time scale.</summary>
	public static class Time
	{
		internal const float STEP = 1f / 30f;

		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void beginFrame()
		{
			frameCount++;
			deltaTime = STEP * timeScale;
			time += deltaTime;
			realtimeSinceStartup += STEP;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes, changed only by Runner.SetScreen, where Unity reports the device's screen.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal string mSceneName;
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		/// <summary>
		/// Android on whatever machine runs it, until Runner.SetPlatform changes it; Unity reports
		/// the real platform.
		/// </summary>
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
		public static string loadedLevelName { get; internal set; }

		/// <summary>The scene is built at the end of this frame; a name the host does not know loads nothing.</summary>
		public static AsyncOperation LoadLevelAsync(string _name)
		{
			if (!Runner.HasScene(_name))
			{
				Debug.LogError("Level '" + _name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			Runner.sPendingLoad = new AsyncOperation { mSceneName = _name };
			return Runner.sPendingLoad;
		}
	}

	public static class Debug
	{
		public static void Log(object _message) { Console.WriteLine(_message); }
		public static void LogWarning(object _message) { Console.WriteLine("warning: " + _message); }

		public static void LogError(object _message)
		{
			Runner.errors.Add("" + _message);
			Console.WriteLine("error: " + _message);
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;

		public Touch(Vector2 _position, TouchPhase _phase) { position = _position; phase = _phase; }
	}

	/// <summary>One pointer event a frame, from the Runner's queue: it is both the touch and mouse button 0 ("Fire1").</summary>
	public static class Input
	{
		internal static Queue<Touch> sEvents = new Queue<Touch>();
		internal static List<KeyCode> sKeys = new List<KeyCode>();
		private static List<KeyCode> sFrameKeys = new List<KeyCode>();
		// A key is down for one frame and comes up the next, as a press on a device.
		internal static List<KeyCode> sHeldKeys = new List<KeyCode>();
		private static List<KeyCode> sFrameKeysUp = new List<KeyCode>();
		private static Touch[] sTouches = new Touch[0];
		private static bool sHeld;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return sTouches.Length; } }
		public static Touch[] touches { get { return sTouches; } }

		internal static void beginFrame()
		{
			sFrameKeysUp = sHeldKeys;
			sFrameKeys = sHeldKeys = sKeys;
			sKeys = new List<KeyCode>();
			if (sEvents.Count > 0)
			{
				Touch t = sEvents.Dequeue();
				if (t.phase == TouchPhase.Began) GUI.sHotButton = null;
				sHeld = t.phase != TouchPhase.Ended;
				mousePosition = t.position;
				sTouches = new Touch[] { t };
			}
			else
			{
				sTouches = sHeld ? new Touch[] { new Touch(mousePosition, TouchPhase.Stationary) } : new Touch[0];
			}
		}

		internal static void endFrame()
		{
			sFrameKeys = new List<KeyCode>();
			sFrameKeysUp = new List<KeyCode>();
			sTouches = new Touch[0];
		}

		private static bool phase(TouchPhase _phase) { return sTouches.Length > 0 && sTouches[0].phase == _phase; }

		public static Touch GetTouch(int _index) { return sTouches[_index]; }
		public static bool GetMouseButtonDown(int _button) { return _button == 0 && phase(TouchPhase.Began); }
		public static bool GetMouseButtonUp(int _button) { return _button == 0 && phase(TouchPhase.Ended); }
		public static bool GetMouseButton(int _button) { return _button == 0 && sTouches.Length > 0 && !phase(TouchPhase.Ended); }
		public static bool GetButtonDown(string _button) { return _button == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetButtonUp(string _button) { return _button == "Fire1" && GetMouseButtonUp(0); }
		public static bool GetButton(string _button) { return _button == "Fire1" && GetMouseButton(0); }
		public static bool GetKeyDown(KeyCode _key) { return sFrameKeys.Contains(_key); }
		public static bool GetKeyUp(KeyCode _key) { return sFrameKeysUp.Contains(_key); }
	}

	/// <summary>Kept in a JSON file ($PLAYERPREFS_PATH, or playerprefs.json in the working folder), written on each change.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> sValues;

		private static string path()
		{
			string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
			return string.IsNullOrEmpty(p) ? "playerprefs.json" : p;
		}

		private static Dictionary<string, JsonElement> values()
		{
			if (sValues == null)
				sValues = File.Exists(path()) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path())) : new Dictionary<string, JsonElement>();
			return sValues;
		}

		private static void set(string _key, object _value)
		{
			values()[_key] = JsonSerializer.SerializeToElement(_value);
			File.WriteAllText(path(), JsonSerializer.Serialize(sValues));
		}

		public static int GetInt(string _key) { return GetInt(_key, 0); }
		public static int GetInt(string _key, int _default)
		{
			JsonElement v;
			return values().TryGetValue(_key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : _default;
		}
		public static void SetInt(string _key, int _value) { set(_key, _value); }

		public static string GetString(string _key) { return GetString(_key, ""); }
		public static string GetString(string _key, string _default)
		{
			JsonElement v;
			return values().TryGetValue(_key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : _default;
		}
		public static void SetString(string _key, string _value) { set(_key, _value); }

		public static void DeleteAll()
		{
			values().Clear();
			File.WriteAllText(path(), "{}");
		}
	}
}
