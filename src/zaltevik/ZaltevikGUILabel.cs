/*
 * Draws a text label using a skin style picked by size, with its own alignment and colour.
 * Constructors set the base rect through initGUI and then apply the defaults: MEDIUM size when
 * none is given, white text and middle-centre alignment. The setters only store values, and draw
 * writes them onto the style each time it runs.
 */
using UnityEngine;

namespace zaltevik{
public class ZaltevikGUILabel : ZaltevikGUIWidget {

	private string text;
	private string styleName;
	private Color textColor;
	
	/// <summary>
	/// Each size maps to a style name that must exist in the skin returned by ZaltevikUIManager.
	/// </summary>
	public enum LabelSize{SMALL, MEDIUM, BIG};
	/// <summary>
	/// Starts as middle-centre until setTextAnchor changes it.
	/// </summary>
	private TextAnchor textAnchor = TextAnchor.MiddleCenter;
	
	//Constructors used when the position is needed
	public ZaltevikGUILabel(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _text): this(_panel, _pos, _dim, _text, LabelSize.MEDIUM){}
	public ZaltevikGUILabel(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _text, LabelSize _labelSize){
		initGUI(_panel, _pos, _dim);
		initLabel(_text, _labelSize);
	}
	
	//Constructors used when RECT_POSITION is needed
	public ZaltevikGUILabel(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, string _text): this(_panel, _rectP, _dim, _text, LabelSize.MEDIUM){}
	public ZaltevikGUILabel(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, string _text, LabelSize _labelSize){
		initGUI(_panel, _rectP, _dim);
		initLabel(_text, _labelSize);
	}
	
	//Constructors used when RECT_TYPE is needed
	public ZaltevikGUILabel(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, string _text): this(_panel, _rectT, _text, LabelSize.MEDIUM){}
	public ZaltevikGUILabel(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, string _text, LabelSize _labelSize){
		initGUI(_panel, _rectT);
		initLabel(_text, _labelSize);
	}
	
	//Constructors used when rect is needed
	public ZaltevikGUILabel(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _text): this(_panel, _rectAbsolute, _text, LabelSize.MEDIUM){}
	public ZaltevikGUILabel(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _text, LabelSize _labelSize){
		initGUI(_panel, _rectAbsolute);
		initLabel(_text, _labelSize);
	}
	
	//Constructors used at the end
	private void initLabel(string _text, LabelSize _labelSize){
		// Text, size and colour all go through the public setters, so constructing a label and
		// calling the setters later give the same state.
		setText(_text);
		setLabelSize(_labelSize);
		setTextColor(Color.white);
	}
	
	public void setText(string _text){
		text = _text;
	}
	
	public void setTextAnchor(TextAnchor _textAnchor){
		textAnchor = _textAnchor;
	}
	
	public void setTextColor(Color _textColor){
		textColor = _textColor;
	}
	
	public void setLabelSize(LabelSize _labelSize){
		// A value not listed here leaves styleName as it was.
		switch(_labelSize){
			case LabelSize.SMALL:
				styleName = "SmallLabel";
				break;
			case LabelSize.MEDIUM:
				styleName = "MediumLabel";
				break;
			case LabelSize.BIG:
				styleName = "BigLabel";
				break;
		}
	}

	//DRAWING////////////////////////////////////////////////////////////////////////
	public override void draw (){
		if(visible){
			// The style is fetched on every draw, and alignment and colour are written onto it
			// just before GUI.Label, so labels sharing a style name each apply their own settings
			// right before they draw.
			GUIStyle style = ZaltevikUIManager.instance.getGUISkin().GetStyle(styleName);
			style.alignment = textAnchor;
			GUI.color = getOpacity(GUI.color);
			style.normal.textColor = textColor;
			GUI.Label(rect, text, style);
			// In debug mode the label's rect is tinted so its bounds can be seen apart from the
			// text.
			if(ZaltevikGUIUtil.debug){
				GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color);
				GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture3, ScaleMode.StretchToFill);
			}
		}
	}
	//END DRAWING////////////////////////////////////////////////////////////////////

}//end of class
}//end of namespace
