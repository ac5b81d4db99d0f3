// Stand-in for the device's Java side (not Android, not a JVM): the classes, static fields and
// activity methods that ZaltevikWrapper looks up. Each call prints one "android:" line saying what
// the device was asked. Like a device, it aborts past 512 live local references. mUDID comes from
// $ANDROID_UDID, else a fixed test id.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct jvalue
	{
		public IntPtr l;
	}

	public static class AndroidJNI
	{
		private const string ACTIVITY = "com/prilaro/android/library/activity/CalnelixUnityPlayerActivity";

		/// <summary>Static int fields: Android's Gravity values and the ad library's banner sizes.</summary>
		private static readonly Dictionary<string, int> sIntFields = new Dictionary<string, int>
		{
			{ "android/view/Gravity.TOP", 48 }, { "android/view/Gravity.BOTTOM", 80 },
			{ "android/view/Gravity.LEFT", 3 }, { "android/view/Gravity.RIGHT", 5 },
			{ "android/view/Gravity.CENTER", 17 }, { "android/view/Gravity.CENTER_HORIZONTAL", 1 },
			{ "android/view/Gravity.CENTER_VERTICAL", 16 },
			{ "com/prilaro/android/library/thirdparty/admob/Admob.BANNER", 0 },
			{ "com/prilaro/android/library/thirdparty/admob/Admob.IAB_BANNER", 1 },
			{ "com/prilaro/android/library/thirdparty/admob/Admob.IAB_LEADERBOARD", 2 },
			{ "com/prilaro/android/library/thirdparty/admob/Admob.IAB_MRECT", 3 },
		};

		/// <summary>Handles stand for classes, ids and strings: index + 1 in this table.</summary>
		private static List<object> sHandles = new List<object>();
		private static bool sAccountCreated;
		private static int sLocalRefs;

		private static IntPtr handle(object _value)
		{
			sHandles.Add(_value);
			return new IntPtr(sHandles.Count);
		}

		/// <summary>Like a device's JNI, which aborts past 512 live local references.</summary>
		private static IntPtr localRef(object _value)
		{
			if (++sLocalRefs > 512) throw new InvalidOperationException("JNI ERROR: local reference table overflow (max=512)");
			return handle(_value);
		}

		private static object get(IntPtr _handle) { return _handle == IntPtr.Zero ? null : sHandles[(int)_handle - 1]; }

		/// <summary>For the Runner: a device on which no account has been created yet.</summary>
		internal static void reset() { sAccountCreated = false; }

		public static IntPtr FindClass(string _name) { return localRef(_name); }
		public static IntPtr GetMethodID(IntPtr _class, string _name, string _signature) { return handle(new string[] { _name, _signature }); }
		public static IntPtr GetStaticFieldID(IntPtr _class, string _name, string _signature) { return handle(get(_class) + "." + _name); }
		public static IntPtr NewStringUTF(string _text) { return localRef(_text); }
		public static void DeleteLocalRef(IntPtr _ref) { sLocalRefs--; }

		public static IntPtr GetStaticObjectField(IntPtr _class, IntPtr _field) { return localRef(ACTIVITY + " instance"); }

		public static int GetStaticIntField(IntPtr _class, IntPtr _field)
		{
			int value;
			return sIntFields.TryGetValue((string)get(_field), out value) ? value : 0;
		}

		public static string GetStaticStringField(IntPtr _class, IntPtr _field)
		{
			string udid = Environment.GetEnvironmentVariable("ANDROID_UDID");
			return string.IsNullOrEmpty(udid) ? "test-device-0001" : udid;
		}

		public static void CallVoidMethod(IntPtr _object, IntPtr _method, jvalue[] _args)
		{
			string name = call(_method, _args);
			if (name == "startSocialActivity") sAccountCreated = true;
		}

		public static bool CallBooleanMethod(IntPtr _object, IntPtr _method, jvalue[] _args)
		{
			call(_method, _args);
			return sAccountCreated;
		}

		/// <summary>Prints the call with its arguments, read by the method's signature: a string for L...;, a number for I.</summary>
		private static string call(IntPtr _method, jvalue[] _args)
		{
			string[] method = (string[])get(_method);
			string signature = method[1];
			List<string> shown = new List<string>();
			int arg = 0;
			for (int i = 1; signature[i] != ')'; i++)
			{
				if (signature[i] == 'L')
				{
					shown.Add("\"" + get(_args[arg++].l) + "\"");
					i = signature.IndexOf(';', i);
				}
				else shown.Add("" + (int)_args[arg++].l);
			}
			string line = "android: " + method[0] + "(" + string.Join(", ", shown) + ")";
			Runner.deviceLog.Add(line);
			Console.WriteLine(line);
			return method[0];
		}
	}
}
