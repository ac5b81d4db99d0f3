/*
 * Sets up the game's title screen. At load, defineScreen registers the game's code and name with
 * the stats and account singletons, fills the shared constants used for sharing and store links,
 * and picks the sound, music and social button textures. initScreen then builds a title sprite and
 * three buttons. drawScreen and processTouch use the fields that initScreen fills, so they depend
 * on it having run first. Play and Username each ask the menu singleton to slide from this screen
 * to another one, named by that screen's static name.
 */
using UnityEngine;
using zaltevik;

public class MenuGameCenter : ZaltevikMenuCenter
{
	private ZaltevikGUIImageButton mButtonPlay;
	private ZaltevikGUIImageButton mButtonAccount;
	private ZaltevikGUISprite mSpriteTitle;
	private ZaltevikGUIButton mButtonUsername;
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	//                                    OVERRIDES METHODES                                     //
	///////////////////////////////////////////////////////////////////////////////////////////////

	/*
	 * Function calling when the screen is load
	 */ 
	public override void defineScreen()
	{
		// These setters act on shared singletons, so the values stay in force for every later
		// screen and level until something else sets them.
		ZaltevikLevelStatsManager.instance.setGameCode("sw");
		ZaltevikAccountDataManager.instance.setGameName("sliceween");
		

		// Displaying informations
		ZaltevikConstants.GAME_NAME = "Sliceween";
		ZaltevikConstants.DESCRIPTION = "Discover Sliceween! A challenging iPhone/Android physic game!";
		ZaltevikConstants.URL_FACEBOOK_IMAGE = "http://www.studio.example/sliceween/app_icon.png";
		ZaltevikConstants.URL_LINK_APPSTORE = "";
		ZaltevikConstants.URL_LINK_MARKET = "https://market.android.com/details?id=com.example.android.sliceween";
		
		setTextureSoundButtons("btn_sound", null, "btn_sound_disabled", null, 
		                       "btn_music", null, "btn_music_disabled", null);
		setTextureSocialButtons("img_social_share", "btn_social_facebook", null, "btn_social_twitter", null);

		// Both are static flags, so setting them here clears compileFromEditor and displayLogs for
		// the whole app each time this screen loads.
		ZaltevikWrapper.compileFromEditor = false;
		Util.displayLogs = false;
	}
	
	/*
	 * Function calling at the end of the loading of the screen
	 */ 
	public override void initScreen()
	{
		// Defining buttons to display
		mButtonPlay = new ZaltevikGUIImageButton(null, new Vector2(0.18f, 0.4f), new Vector2(0.5f, 0.5f), "btn_play", null, onStartPressed);
		mButtonPlay.setTouchableRect(0.25f, 0f, 0.5f, 1f);
		mButtonAccount = new ZaltevikGUIImageButton(null, new Vector2(0.5f, 0.31f), new Vector2(0.5f, 0.5f), "btn_account", null, onAccountPressed);
		mButtonAccount.setTouchableRect(0.25f, 0f, 0.5f, 1f);

		mSpriteTitle = new ZaltevikGUISprite(null, new Vector2(0.03f, 0.02f), new Vector2(0.3f, 0.15f), "img_sliceween_title");
		mButtonUsername = new ZaltevikGUIButton(null, new Vector2(0.7f, 0.85f), new Vector2(0.26f, 0.12f), "Username", onUsernamePressed);
	}
	
	private void onUsernamePressed(object _command)
	{
		// MenuUsername.screenName starts null and gets its value in MenuUsername.defineScreen, so
		// this target name is null until that screen has been loaded.
		ZaltevikGUIMenu.instance.startMoveToScreen(screenName, MenuUsername.screenName);
	}
	
	private void onStartPressed(object _command)
	{
		ZaltevikGUIMenu.instance.startMoveToScreen(screenName, MenuWorld.screenName);
	}
	
	/*
	 * Function calling each frame
	 */ 
	public override void drawScreen()
	{
		mSpriteTitle.draw();
		mButtonPlay.draw();
		mButtonAccount.draw();
		mButtonUsername.draw();
	}

	/*
	 * Function calling to process touch events
	 */ 
	public override void processTouch()
	{
		mButtonPlay.processTouch();
		mButtonAccount.processTouch();		
	}
}
