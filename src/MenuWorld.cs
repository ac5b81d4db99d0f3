/*
 * Builds the world selection screen, with four playable worlds and a coming-soon tile, and locks
 * each world by the saved MAX_WORLD value. defineScreen sets textures and text colors on the base
 * class when the screen loads. initScreen loads the world textures, creates every widget with
 * mPanel as its first argument, and ends by calling updateWorldSelectionScreen. Choosing a world
 * stores its 1-based number in ZaltevikGameManager.CURRENT_WORLD, refreshes the MenuLevel
 * component and slides to the level screen. There, MenuLevel.onLevelPressed joins that world with
 * a level number into a scene name, so world 2, level 3 loads World2Level3.
 */
using UnityEngine;
using zaltevik;

public class MenuWorld : ZaltevikMenuWorld
{
	///////////////////////////////////////////////////////////////////////////////////////////////
	//                                          VARIABLES                                        //
	///////////////////////////////////////////////////////////////////////////////////////////////
						

	ZaltevikGUISprite mSpriteSelectLevel;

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
		setTextureLevelStar("img_level_star");
		setTextureButtonWorld("btn_level", "img_level_locked", "btn_level_pressed", "btn_world_coming_soon");
		setTextWorldColor(new Color[]{Color.black,	Color.black,	Color.black,	Color.black,	Color.white});
		overrideWorldDesign = true;
	}
	
	/*
	 * Function calling at the end of the loading of the screen
	 */ 
	public override void initScreen()
	{
		mSpriteSelectLevel = new ZaltevikGUISprite(null, new Vector2(0.1f, 0.1f), new Vector2(0.7f, 0.7f), "img_select_world");

		mIButtonBack = new ZaltevikGUIImageButton(null, new Vector2(0f, 0.82f), new Vector2(0.15f, 0.15f), textureButtonBack, textureButtonBackPressed,onBackButtonPressed);
		
		Texture2D tTex1 = ZaltevikGUIUtil.loadTexture("btn_world_1");
		Texture2D tTex1Locked = ZaltevikGUIUtil.loadTexture("btn_world_1_locked");
		
		Texture2D tTex2 = ZaltevikGUIUtil.loadTexture("btn_world_2");
		Texture2D tTex2Locked = ZaltevikGUIUtil.loadTexture("btn_world_2_locked");
		
		Texture2D tTex3 = ZaltevikGUIUtil.loadTexture("btn_world_3");
		Texture2D tTex3Locked = ZaltevikGUIUtil.loadTexture("btn_world_3_locked");
		
		Texture2D tTex4 = ZaltevikGUIUtil.loadTexture("btn_world_4");
		Texture2D tTex4Locked = ZaltevikGUIUtil.loadTexture("btn_world_4_locked");
		
		// The coming-soon tile has only this one texture, with no locked variant and no button.
		Texture2D tTex5 = ZaltevikGUIUtil.loadTexture("btn_world_coming_soon");

		// The number of the highest unlocked world: MAX_WORLD is its 0-based index, so with no saved
		// value world 1 is open.
		int maxWorld = PlayerPrefs.GetInt("MAX_WORLD", 0) + 1;
		
		// drawScreen calls draw only on the title sprite and mPanel, so the world widgets below
		// are not drawn one by one here.
		Vector2 pPosition = new Vector2(0f, 0.4f);
		Vector2 pSize = new Vector2(1f, 0.6f);
		
		mPanel = new ZaltevikGUIPanel(pPosition, pSize);
		
		// WORLD 1
		pPosition = new Vector2(0.03f, 0.10f);
		pSize = new Vector2(0.2f, 0.65f);
		// The last argument is the 0-based world index passed as the command. onWorldPressed adds
		// 1 to it, so world 1 sends 0 and becomes CURRENT_WORLD 1.
		ZaltevikGUIImageButton tButton1 = new ZaltevikGUIImageButton(mPanel, pPosition, pSize, tTex1, null, preOnWorldPressed, 0);
		// The button and the locked sprite share one rectangle, and the two setVisible calls below
		// show exactly one of them.
		ZaltevikGUISprite tSprite1 = new ZaltevikGUISprite(mPanel, pPosition, pSize, tTex1Locked);
		tButton1.setTouchableRect(0.05f, 0f, 0.9f, 1f);
		// The star sprite is a third of the tile's size: 0.2 by 0.65 gives about 0.067 by 0.217.
		// It is offset from the tile's corner.
		new ZaltevikGUISprite(mPanel, pPosition + new Vector2(0.11f, 0.30f), pSize / 3f, textureLevelStar);
		new ZaltevikGUILabel(mPanel, pPosition + new Vector2(0.04f, 0.15f), pSize, "");
		ZaltevikGUILabel tLabel1Star = new ZaltevikGUILabel(mPanel, pPosition + new Vector2(0.00f, 0.10f), pSize, "", ZaltevikGUILabel.LabelSize.BIG);
		tLabel1Star.setTextColor(Color.yellow);
		// A saved MAX_WORLD of 2 gives maxWorld 3, so worlds 1 to 3 show their buttons and world 4
		// shows its locked sprite. A saved value below 0 would lock world 1 as well.
		tButton1.setVisible(1 <= maxWorld);
		tSprite1.setVisible(1 > maxWorld);
		
		// WORLD 2
		pPosition = new Vector2(0.22f, 0.30f);
		pSize = new Vector2(0.2f, 0.65f);
		ZaltevikGUIImageButton tButton2 = new ZaltevikGUIImageButton(mPanel, pPosition, pSize, tTex2, null, preOnWorldPressed, 1);
		ZaltevikGUISprite tSprite2 = new ZaltevikGUISprite(mPanel, pPosition, pSize, tTex2Locked);
		tButton2.setTouchableRect(0.05f, 0f, 0.9f, 1f);
		new ZaltevikGUISprite(mPanel, pPosition + new Vector2(0.11f, 0.30f), pSize / 3f, textureLevelStar);
		new ZaltevikGUILabel(mPanel, pPosition + new Vector2(0.04f, 0.15f), pSize, "");
		ZaltevikGUILabel tLabel2Star = new ZaltevikGUILabel(mPanel, pPosition + new Vector2(0.00f, 0.10f), pSize, "", ZaltevikGUILabel.LabelSize.BIG);
		tLabel2Star.setTextColor(Color.yellow);
		tButton2.setVisible(2 <= maxWorld);
		tSprite2.setVisible(2 > maxWorld);
		
		// WORLD 3
		pPosition = new Vector2(0.41f, 0.27f);
		pSize = new Vector2(0.17f, 0.73f);
		ZaltevikGUIImageButton tButton3 = new ZaltevikGUIImageButton(mPanel, pPosition, pSize, tTex3, null, preOnWorldPressed, 2);
		ZaltevikGUISprite tSprite3 = new ZaltevikGUISprite(mPanel, pPosition, pSize, tTex3Locked);
		tButton3.setTouchableRect(0.05f, 0f, 0.9f, 1f);
		new ZaltevikGUISprite(mPanel, pPosition + new Vector2(0.10f, 0.32f), pSize / 3f, textureLevelStar);
		new ZaltevikGUILabel(mPanel, pPosition + new Vector2(0.04f, 0.15f), pSize, "");
		ZaltevikGUILabel tLabel3Star = new ZaltevikGUILabel(mPanel, pPosition + new Vector2(0.00f, 0.10f), pSize, "", ZaltevikGUILabel.LabelSize.BIG);
		tLabel3Star.setTextColor(Color.yellow);
		tButton3.setVisible(3 <= maxWorld);
		tSprite3.setVisible(3 > maxWorld);
		
		// WORLD 4
		pPosition = new Vector2(0.58f, 0.30f);
		pSize = new Vector2(0.17f, 0.53f);
		ZaltevikGUIImageButton tButton4 = new ZaltevikGUIImageButton(mPanel, pPosition, pSize, tTex4, null, preOnWorldPressed, 3);
		ZaltevikGUISprite tSprite4 = new ZaltevikGUISprite(mPanel, pPosition, pSize, tTex4Locked);
		tButton4.setTouchableRect(0.05f, 0f, 0.9f, 1f);
		new ZaltevikGUISprite(mPanel, pPosition + new Vector2(0.10f, 0.26f), pSize / 3f, textureLevelStar);
		new ZaltevikGUILabel(mPanel, pPosition +  new Vector2(0.04f, 0.15f), pSize, "");
		ZaltevikGUILabel tLabel4Star = new ZaltevikGUILabel(mPanel, pPosition + new Vector2(0.00f, 0.10f), pSize, "", ZaltevikGUILabel.LabelSize.BIG);
		tLabel4Star.setTextColor(Color.yellow);
		tButton4.setVisible(4 <= maxWorld);
		tSprite4.setVisible(4 > maxWorld);

		// COMING SOON WORLD
		pPosition = new Vector2(0.73f, 0.00f);
		pSize = new Vector2(0.13f, 0.73f);
		// Added with no setVisible call, so this tile shows whatever the value of maxWorld.
		ZaltevikGUISprite tSpriteComingSoon = new ZaltevikGUISprite(mPanel, pPosition, pSize, tTex5);
		
		updateWorldSelectionScreen();
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	//                              FUNCTIONS CALLING ON CLICK                                   //
	///////////////////////////////////////////////////////////////////////////////////////////////

	/*
	 * Functions calling when a world is clicked
	 */
	public override void onWorldPressed(object _command)
	{
		// The command is the 0-based index given to each world button in initScreen.
		int tWorld = (int) _command;
		
		ZaltevikGameManager.CURRENT_WORLD = tWorld + 1;
		// GetComponent looks for a MenuLevel only on this same GameObject and returns null
		// otherwise, which would throw here. The level grid is refreshed for the new CURRENT_WORLD
		// before the screen transition starts.
		GetComponent<MenuLevel>().updateLevelSelectionScreen();
		// The source name is the static ZaltevikMenuWorld.screenName from the base type, not a
		// name declared in this class.
		ZaltevikGUIMenu.instance.startMoveToScreen(ZaltevikMenuWorld.screenName, MenuLevel.screenName);
	}
	
	/*
	 * Function calling each frame
	 */ 
	public override void drawScreen()
	{
		// Draw order is the title sprite first, then the panel with its world tiles.
		mSpriteSelectLevel.draw();
		mPanel.draw();
	}
	
	/*
	 * Function calling to process touch events
	 */ 
	public override void processTouch()
	{

	}
}
