/*
 * Draws a text button through IMGUI. The constructors place it through initGUI, which also adds it
 * to its panel, and store the text, the callback and the command. On each draw call, a visible
 * button sets GUI.color to its opacity, and when GUI.Button reports a click it passes the stored
 * command to the callback.
 */
using UnityEngine;

namespace zaltevik{
/// <summary>
/// Text button drawn by IMGUI; the click is handled by GUI.Button itself.
/// </summary>
public class ZaltevikGUIButton : ZaltevikGUIWidget {

	private string mText;
	private System.Object mCommand;
	private ZaltevikGUIImageButton.buttonPressedCB mOnButtonPressedCB;
	
	public ZaltevikGUIButton(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _text, ZaltevikGUIImageButton.buttonPressedCB _bp, System.Object _command){
		initGUI(_panel, _rectAbsolute);
		initButton(_text, _bp, _command);
	}
	
	/// <summary>
	/// This constructor has no command argument, so its callback always receives null.
	/// </summary>
	public ZaltevikGUIButton(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _text, ZaltevikGUIImageButton.buttonPressedCB _bp){
		initGUI(_panel, _pos, _dim);
		initButton(_text, _bp, null);
	}
	
	private void initButton(string _text, ZaltevikGUIImageButton.buttonPressedCB _bp, System.Object _command){
		mText = _text;
		mOnButtonPressedCB = _bp;
		mCommand = _command;
	}

	public override void draw (){
		if(visible){
			GUI.color = getOpacity(GUI.color);
			// With no callback the button still draws and takes the click, but nothing else
			// happens.
			if(GUI.Button(rect, mText) && mOnButtonPressedCB != null){
				mOnButtonPressedCB(mCommand);
			}
		}
	}

}//end of class
}//end of namespace
