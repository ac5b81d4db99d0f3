// Stand-in for the Unity engine (not Unity): the small runner that plays the engine's loop for a
// host (example/) and for the tests. It is not a Unity API: it registers scenes, loads them, steps
// frames of a fixed 1/30 s, injects pointer and key events and records what each frame draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>One thing a frame drew: a texture's name, a label's or button's text, in screen pixels (origin top left).</summary>
	public sealed class DrawItem
	{
		public string kind;
		public string text;
		public Rect rect;
		public float alpha;

		public override string ToString()
		{
			string label = kind == "texture" ? (text.Length > 0 ? text : "-") : "\"" + text + "\"";
			return kind + " " + label + " " + (int)Math.Round(rect.x) + " " + (int)Math.Round(rect.y) + " " + (int)Math.Round(rect.width) + " " + (int)Math.Round(rect.height);
		}
	}

	public static class Runner
	{
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<Component> sComponents = new List<Component>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		internal static AsyncOperation sPendingLoad;
		private static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		private static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		/// <summary>What the last frame drew, in drawing order.</summary>
		public static List<DrawItem> lastFrame = new List<DrawItem>();
		/// <summary>Every line the device stand-in printed.</summary>
		public static List<string> deviceLog = new List<string>();
		/// <summary>Every error the game logged, exceptions in its callbacks included.</summary>
		public static List<string> errors = new List<string>();

		public static void SetScreen(int _width, int _height) { Screen.width = _width; Screen.height = _height; }
		public static void SetPlatform(RuntimePlatform _platform) { Application.platform = _platform; }
		/// <summary>The device as new: no account created on it.</summary>
		public static void ResetDevice() { AndroidJNI.reset(); }
		public static void RegisterScene(string _name, Action _build) { sScenes[_name] = _build; }
		public static bool HasScene(string _name) { return sScenes.ContainsKey(_name); }

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
		public static void LoadScene(string _name)
		{
			foreach (GameObject go in new List<GameObject>(sObjects))
				if (!go.mKeep && go.transform.parent == null) go.destroyNow();
			sComponents.RemoveAll(c => c.mDestroyed);
			sCoroutines.RemoveAll(co => co.mOwner.mDestroyed);
			Application.loadedLevelName = _name;
			sScenes[_name]();
		}

		public static void Press(float _x, float _y) { Input.sEvents.Enqueue(new Touch(new Vector2(_x, _y), TouchPhase.Began)); }
		public static void Move(float _x, float _y) { Input.sEvents.Enqueue(new Touch(new Vector2(_x, _y), TouchPhase.Moved)); }
		public static void Release(float _x, float _y) { Input.sEvents.Enqueue(new Touch(new Vector2(_x, _y), TouchPhase.Ended)); }
		public static void Key(KeyCode _key) { Input.sKeys.Add(_key); }

		/// <summary>True while pointer or key events wait for their frame, a key's release included.</summary>
		public static bool HasPendingInput() { return Input.sEvents.Count > 0 || Input.sKeys.Count > 0 || Input.sHeldKeys.Count > 0; }

		public static void RunSeconds(float _seconds) { RunFrames((int)Math.Ceiling(_seconds / Time.STEP)); }

		public static void RunFrames(int _frames)
		{
			for (int i = 0; i < _frames; i++) Step();
		}

		/// <summary>Sent to every behaviour that declares it, with its bool argument or without.</summary>
		public static void SendApplicationPause(bool _paused) { broadcast("OnApplicationPause", _paused); }
		public static void SendApplicationQuit() { broadcast("OnApplicationQuit"); }

		/// <summary>Calls a message such as OnTriggerEnter on every behaviour of an object that declares it.</summary>
		public static void SendMessage(GameObject _target, string _message, object _arg)
		{
			foreach (Component c in new List<Component>(_target.mComponents))
				if (c is MonoBehaviour) invoke(c, _message, _arg);
		}

		private static void broadcast(string _message, params object[] _args)
		{
			foreach (Component c in new List<Component>(sComponents))
				if (c is MonoBehaviour && !c.mDestroyed && c.gameObject.active) invoke(c, _message, _args);
		}

		/// <summary>One frame: Start where due, Update, coroutines, OnGUI, then scene loads and destroys.</summary>
		public static void Step()
		{
			WWW.waitForPending();
			Time.beginFrame();
			Input.beginFrame();

			foreach (MonoBehaviour mb in live())
			{
				if (mb.mStarted) continue;
				mb.mStarted = true;
				object routine = invoke(mb, "Start");
				if (routine is IEnumerator) mb.StartCoroutine((IEnumerator)routine);
			}
			foreach (MonoBehaviour mb in live())
				if (mb.mStarted && mb.enabled && !mb.mDestroyed) invoke(mb, "Update");

			foreach (Coroutine co in new List<Coroutine>(sCoroutines))
			{
				if (co.mOwner.mDestroyed || !sCoroutines.Contains(co)) { sCoroutines.Remove(co); continue; }
				if (!co.mOwner.gameObject.active || !co.ready()) continue;
				co.step();
				if (co.mDone) sCoroutines.Remove(co);
			}

			drawGUI();
			Input.endFrame();

			if (sPendingLoad != null)
			{
				AsyncOperation load = sPendingLoad;
				sPendingLoad = null;
				LoadScene(load.mSceneName);
				load.isDone = true;
			}
			foreach (KeyValuePair<Object, float> entry in new List<KeyValuePair<Object, float>>(sDestroyQueue))
			{
				if (entry.Value > Time.time) continue;
				sDestroyQueue.Remove(entry);
				entry.Key.destroyNow();
			}
			sComponents.RemoveAll(c => c.mDestroyed);
		}

		private static List<MonoBehaviour> live()
		{
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (Component c in new List<Component>(sComponents))
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.enabled && mb.gameObject.active) result.Add(mb);
			}
			return result;
		}

		/// <summary>Each behaviour's OnGUI draws into its own list; a higher GUI.depth is drawn first, under the others.</summary>
		private static void drawGUI()
		{
			List<KeyValuePair<int, List<DrawItem>>> layers = new List<KeyValuePair<int, List<DrawItem>>>();
			foreach (MonoBehaviour mb in live())
			{
				if (!mb.mStarted || mb.mDestroyed || findMethod(mb.GetType(), "OnGUI", 0) == null) continue;
				GUI.beginBehaviour();
				invoke(mb, "OnGUI");
				layers.Add(new KeyValuePair<int, List<DrawItem>>(GUI.depth, GUI.sItems));
			}
			lastFrame = new List<DrawItem>();
			foreach (KeyValuePair<int, List<DrawItem>> layer in layers.OrderByDescending(l => l.Key)) lastFrame.AddRange(layer.Value);
		}

		private static MethodInfo findMethod(Type _type, string _name, int _argCount)
		{
			string key = _type.FullName + "." + _name + "/" + _argCount;
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			for (Type t = _type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == _name && m.GetParameters().Length == _argCount) { found = m; break; }
			sMethods[key] = found;
			return found;
		}

		/// <summary>Calls a message by name with the arguments it declares (all or none); an exception is logged, as Unity does.</summary>
		internal static object invoke(object _target, string _name, params object[] _args)
		{
			MethodInfo m = findMethod(_target.GetType(), _name, _args.Length);
			if (m == null && _args.Length > 0) { m = findMethod(_target.GetType(), _name, 0); _args = new object[0]; }
			if (m == null) return null;
			try { return m.Invoke(_target, _args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}
	}
}
