/*
 * Holds child widgets in insertion order and passes drawing, input and repositioning down to them.
 * A hidden panel skips both drawing and input for all of its children, so visibility carries down
 * the tree. Update only forwards to processTouch, so calling it on a root panel runs input
 * handling for the whole tree.
 */
using UnityEngine;
using System.Collections;

namespace zaltevik{

public class ZaltevikGUIPanel : ZaltevikGUIWidget {

	/// <summary>
	/// Widgets in the order they were added; duplicates are accepted, and a widget added twice is
	/// drawn and processes input twice.
	/// </summary>
	private ArrayList children;
	/// <summary>
	/// When true, draw puts a box labelled "Panel" behind the children; the shorter constructors
	/// pass false.
	/// </summary>
	private bool showPanel;
	
	//Constructors used when the position is needed
	public ZaltevikGUIPanel(Vector2 pos, Vector2 dim): this(null, pos, dim, false){}
	public ZaltevikGUIPanel(Vector2 pos, Vector2 dim, bool _show): this(null, pos, dim, _show){}
	public ZaltevikGUIPanel(ZaltevikGUIPanel _panel, Vector2 pos, Vector2 dim): this(_panel, pos, dim, false){}
	public ZaltevikGUIPanel(ZaltevikGUIPanel _panel, Vector2 pos, Vector2 dim, bool _show){
		initGUI(_panel, pos, dim);
		initPanel(_show);
	}
	
	//Constructors used when RECT_POSITION is needed
	public ZaltevikGUIPanel(ZaltevikGUIUtil.RECT_POSITION rectP, Vector2 dim): this(null, rectP, dim, false){}
	public ZaltevikGUIPanel(ZaltevikGUIUtil.RECT_POSITION rectP, Vector2 dim, bool _show): this(null, rectP, dim, _show){}
	public ZaltevikGUIPanel(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION rectP, Vector2 dim): this(_panel, rectP, dim, false){}
	public ZaltevikGUIPanel(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION rectP, Vector2 dim, bool _show){
		initGUI(_panel, rectP, dim);
		initPanel(_show);
	}
	
	//Constructors used when RECT_TYPE is needed
	public ZaltevikGUIPanel(ZaltevikGUIUtil.RECT_TYPE rectT): this(null, rectT, false){}
	public ZaltevikGUIPanel(ZaltevikGUIUtil.RECT_TYPE rectT, bool _show): this(null, rectT, _show){}
	public ZaltevikGUIPanel(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE rectT): this(_panel, rectT, false){}
	public ZaltevikGUIPanel(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE rectT, bool _show){
		initGUI(_panel, rectT);
		initPanel(_show);
	}
	
	//Constructors used when rect is needed
	public ZaltevikGUIPanel(Rect _rectAbsolute): this(null, _rectAbsolute, false){}
	public ZaltevikGUIPanel(Rect _rectAbsolute, bool _show): this(null, _rectAbsolute, _show){}
	public ZaltevikGUIPanel(ZaltevikGUIPanel _panel, Rect _rectAbsolute): this(_panel, _rectAbsolute, false){}
	public ZaltevikGUIPanel(ZaltevikGUIPanel _panel, Rect _rectAbsolute, bool _show){
		initGUI(_panel, _rectAbsolute);
		initPanel(_show);
	}
	
	//Constructors used at the end
	private void initPanel(bool _show){
		children = new ArrayList();
		showPanel = _show;
	}
	
	//Other public methods
	public void addChildren(ZaltevikGUIWidget child){
		children.Add(child);
	}
	/// <summary>
	/// Returns the live list, so changes made through it affect the next draw and input pass.
	/// </summary>
	public ArrayList getChildren(){
		return children;
	}
	public void removeAllChildren(){
		children.Clear();
	}
	
	public override void draw (){
		if(visible){
			GUI.color = getOpacity(GUI.color);
			if(showPanel){
				GUI.Box(rect, "Panel");
			}
			// Children draw in list order, so a child added later is painted over earlier ones.
			foreach (ZaltevikGUIWidget child in children){
				child.draw();
			}
			// The debug tint is drawn after the children and covers the panel's whole rect.
			if(ZaltevikGUIUtil.debug){
				GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color, 0.2f);
				GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture4, ScaleMode.StretchToFill);
			}
		}
	}
	
	public void Update(){
		processTouch ();	
	}
	
	public override void processTouch (){
		if(visible){
			foreach (ZaltevikGUIWidget child in children){
				child.processTouch();
			}
		}
	}
	
	/// <summary>
	/// Only the children are moved; this override does not change the panel's own rect.
	/// </summary>
	public override void changePosition(float nextValueX, float nextValueY){
		foreach (ZaltevikGUIWidget child in children){
			child.changePosition(nextValueX, nextValueY);
		}
	}

}//end of class
}//end of namespace
