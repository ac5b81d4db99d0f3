using UnityEngine;
using zaltevik;

public class MenuLevel : ZaltevikMenuLevel
{
	///////////////////////////////////////////////////////////////////////////////////////////////
	//                                    OVERRIDES METHODES                                     //
	///////////////////////////////////////////////////////////////////////////////////////////////
	
	/*
	 * Function calling when the screen is load
	 */ 
	public override void defineScreen()
	{
		// Define screen options
		setTextureButtonBack("btn_back_small", null);
		setTextureLevelStar("img_level_star", "img_level_star_disabled");
		setTextureButtonLevel("btn_level", "img_level_locked", "btn_level_pressed");
		setTextLevelColor(Color.black);
	}
	
	/*
	 * Function calling at the end of the loading of the screen
	 */ 
	public override void initScreen()
	{
		// The back button uses the textures set by setTextureButtonBack in defineScreen, which
		// runs first.
		mIButtonBack = new ZaltevikGUIImageButton(null, new Vector2(0f, 0.82f), new Vector2(0.15f, 0.15f), textureButtonBack, textureButtonBackPressed, onBackButtonPressed);
	}
	
	/*
	 * Function calling each frame
	 */ 
	public override void drawScreen()
	{
	}
	
	/*
	 * Function calling to process touch events
	 */ 
	public override void processTouch()
	{
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	//                              FUNCTIONS CALLING ON CLICK                                   //
	///////////////////////////////////////////////////////////////////////////////////////////////

	public override void onLevelPressed(object _command)
	{
		// The command is the zero-based level index; levels are numbered from 1 for loading.
		int numLevel = (int) _command;
		ZaltevikGameManager.CURRENT_LEVEL = numLevel + 1;
		// The scene name joins world and level, e.g. world 2 with index 0 loads "World2Level1", so
		// scene names must follow this pattern.
		ZaltevikUIManager.instance.startLoadLevel("World" + ZaltevikGameManager.CURRENT_WORLD + "Level" + ZaltevikGameManager.CURRENT_LEVEL, true);
	}
}
