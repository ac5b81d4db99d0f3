// Stand-in for the Unity engine (not Unity): immediate-mode GUI calls that record what a frame
// draws, textures and skins read from the game's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private Color[] mPixels;

		public Texture2D(int _width, int _height)
		{
			width = _width;
			height = _height;
			mPixels = new Color[_width * _height];
		}

		public Color[] GetPixels() { return (Color[])mPixels.Clone(); }
		public void SetPixels(Color[] _colors) { mPixels = (Color[])_colors.Clone(); }
		public void Apply() {}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>A skin is the list of its style names, one a line, in a .guiskin file.</summary>
	public class GUISkin : Object
	{
		internal Dictionary<string, GUIStyle> mStyles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string _styleName)
		{
			GUIStyle style;
			if (mStyles.TryGetValue(_styleName, out style)) return style;
			Debug.LogError("Unable to find style '" + _styleName + "' in skin '" + name + "'");
			return new GUIStyle();
		}
	}

	public static class Resources
	{
		/// <summary>Textures are PNG files, their size read from the file; a path with no file gives null.</summary>
		public static Object Load(string _path, Type _type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", _path);
			string name = Path.GetFileName(_path);
			if (_type == typeof(Texture2D) && File.Exists(file + ".png"))
			{
				byte[] png = File.ReadAllBytes(file + ".png");
				Texture2D texture = new Texture2D(bigEndian(png, 16), bigEndian(png, 20));
				texture.name = name;
				return texture;
			}
			if (_type == typeof(GUISkin) && File.Exists(file + ".guiskin"))
			{
				GUISkin skin = new GUISkin();
				skin.name = name;
				foreach (string line in File.ReadAllLines(file + ".guiskin"))
					if (line.Trim().Length > 0) skin.mStyles[line.Trim()] = new GUIStyle();
				return skin;
			}
			return null;
		}

		private static int bigEndian(byte[] _bytes, int _offset)
		{
			return (_bytes[_offset] << 24) | (_bytes[_offset + 1] << 16) | (_bytes[_offset + 2] << 8) | _bytes[_offset + 3];
		}
	}

	/// <summary>Each call records a DrawItem, its rect moved by GUI.matrix and its alpha from GUI.color.</summary>
	public static class GUI
	{
		internal static List<DrawItem> sItems = new List<DrawItem>();
		/// <summary>The text of the button the current press began on.</summary>
		internal static string sHotButton;

		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static GUISkin skin;

		internal static void beginBehaviour()
		{
			sItems = new List<DrawItem>();
			color = Color.white;
			matrix = Matrix4x4.identity;
			depth = 0;
		}

		private static Rect toScreen(Rect _rect)
		{
			Vector3 corner = matrix.MultiplyPoint(new Vector3(_rect.x, _rect.y, 0));
			return new Rect(corner.x, corner.y, _rect.width * matrix.m00, _rect.height * matrix.m11);
		}

		private static void record(string _kind, string _text, Rect _rect)
		{
			sItems.Add(new DrawItem { kind = _kind, text = _text ?? "", rect = toScreen(_rect), alpha = color.a });
		}

		public static void DrawTexture(Rect _rect, Texture _texture) { DrawTexture(_rect, _texture, ScaleMode.StretchToFill); }

		public static void DrawTexture(Rect _rect, Texture _texture, ScaleMode _scaleMode)
		{
			if (_texture == null) return;
			record("texture", _texture.name, _rect);
		}

		public static void Label(Rect _rect, string _text, GUIStyle _style) { record("label", _text, _rect); }

		public static void Box(Rect _rect, string _text) { record("box", _text, _rect); }

		/// <summary>True in the frame where a press that began inside the button is released inside it.</summary>
		public static bool Button(Rect _rect, string _text)
		{
			record("button", _text, _rect);
			if (Input.touchCount == 0) return false;
			Rect screen = sItems[sItems.Count - 1].rect;
			bool inside = screen.Contains(new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y));
			if (Input.touches[0].phase == TouchPhase.Began && inside) sHotButton = _text;
			return Input.touches[0].phase == TouchPhase.Ended && inside && sHotButton == _text;
		}

	}
}
