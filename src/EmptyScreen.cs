/*
 * Defines a menu screen at position (0,0) that draws nothing, handles no touch, and records its
 * type name.
 */
using UnityEngine;
using zaltevik;
 
public class EmptyScreen : ZaltevikGUIMenuScreen
{
	public static string screenName = null;
	
	public override void defineScreen()
	{
		screenName = GetType().ToString();
		setScreenPosition(0.0f,0.0f);
	}
	
	public override void initScreen() {}
	public override void processTouch() {}
	public override void drawScreen()
	{
	}

}
