using UnityEngine;

/// <summary>
/// Texture loading, grid layout and debug overlays for the GUI widgets.
/// </summary>
public static class ZaltevikGUIUtil
{
	/// <summary>
	/// Anchors of a widget inside its parent.
	/// </summary>
	public enum RECT_POSITION{TOP_LEFT, TOP_RIGHT, CENTER, BOTTOM_LEFT, BOTTOM_RIGHT};
	/// <summary>
	/// Rects taken whole from the parent.
	/// </summary>
	public enum RECT_TYPE{FULL};

	/// <summary>
	/// When true, every widget draws a debug texture over its rect.
	/// </summary>
	public static bool debug = false;
	public static Texture2D debugTexture1;
	public static Texture2D debugTexture2;
	public static Texture2D debugTexture3;
	public static Texture2D debugTexture4;
	public static Texture2D debugTexture5;

	public static Texture2D loadTexture(string _name)
	{
		if(_name == null)
			return null;
		return Resources.Load(_name, typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// Cuts the rect into _rows by _columns cells, returned row by row, left to right. _gap is the
	/// fraction of the rect's width (between columns) and height (between rows) left between cells.
	/// </summary>
	public static Rect[] RectQuadrillageInRect(Rect _rect, int _rows, int _columns, float _gap)
	{
		float gapX = _gap * _rect.width;
		float gapY = _gap * _rect.height;
		float cellWidth = (_rect.width - gapX * (_columns - 1)) / _columns;
		float cellHeight = (_rect.height - gapY * (_rows - 1)) / _rows;

		Rect[] cells = new Rect[_rows * _columns];
		for(int row = 0; row < _rows; row++)
		{
			for(int column = 0; column < _columns; column++)
			{
				cells[row * _columns + column] = new Rect(_rect.x + column * (cellWidth + gapX), _rect.y + row * (cellHeight + gapY), cellWidth, cellHeight);
			}
		}
		return cells;
	}

	public static Color getDebugOpacity(Color _color)
	{
		return getDebugOpacity(_color, 0.5f);
	}

	public static Color getDebugOpacity(Color _color, float _opacity)
	{
		_color.a = _opacity;
		return _color;
	}
}
