/*
 * Lets the player pick a username from a fixed list, or wipe all saved progress. initScreen lays
 * out one button per grid cell inside a panel, and each button carries its name as the command.
 * Pressing a name shows it in the label and saves it to PlayerPrefs under GAME_USERNAME, which the
 * label also reads back when the screen is built. Reset deletes every PlayerPrefs key and reloads
 * the MainMenu scene.
 */
using UnityEngine;
using zaltevik;

public class MenuUsername : ZaltevikGUIMenuScreen
{
	///////////////////////////////////////////////////////////////////////////////////////////////
	//                                          VARIABLES                                        //
	///////////////////////////////////////////////////////////////////////////////////////////////

	public static string screenName = null;

	private string[] usernames = new string[]{"User01", "User02", "User03", "User04", "User05", "User06", "User07", "User08", "User09",
												"User10", "User11", "User12", "User13", "User14", "User15"};

    public static bool WorldWon = false;

	private ZaltevikGUIPanel mPanel = null;
	private ZaltevikGUILabel mLabel = null;

	private ZaltevikGUIButton mResetButton = null;

	private ZaltevikGUIImageButton mIButtonBack = null;

	///////////////////////////////////////////////////////////////////////////////////////////////
	//                                    OVERRIDES METHODES                                     //
	///////////////////////////////////////////////////////////////////////////////////////////////

	/*
	 * Function calling when the screen is load
	 */ 
	public override void defineScreen()
	{
		// GetType().ToString() gives the full type name, which is MenuUsername here because the
		// class has no namespace. Other screens read this static to move here.
		screenName = this.GetType().ToString();
		setScreenPosition(0f, -1f);
	}
	
	/*
	 * Function calling at the end of the loading of the screen
	 */ 
	public override void initScreen()
	{
		mPanel = new ZaltevikGUIPanel(null, new Vector2(0.02f, 0.15f), new Vector2(0.96f, 0.7f));
		
		Rect[] tSubRects = ZaltevikGUIUtil.RectQuadrillageInRect(mPanel.rect, 3, 5, 0.02f);
		
		// usernames[i] is indexed by grid cell, so the grid from RectQuadrillageInRect must not
		// yield more cells than the 15 names.
		for(int i = 0; i < tSubRects.Length; i++){
			new ZaltevikGUIButton(mPanel, tSubRects[i], usernames[i], onButtonPressed, usernames[i]);
		}

		mResetButton = new ZaltevikGUIButton(null, new Vector2(0.7f, 0.02f), new Vector2(0.26f, 0.12f), "Reset Levels", onResetButtonPressed);

		mLabel = new ZaltevikGUILabel(null, new Vector2(0f, 0.05f), new Vector2(0.2f, 0.06f), PlayerPrefs.GetString("GAME_USERNAME", "Unity"));

		mIButtonBack = new ZaltevikGUIImageButton(null, new Vector2(0f, 0.78f), new Vector2(0.3f, 0.3f), "btn_back", "btn_back_pressed", onBackButtonPressed, null);
		mIButtonBack.setTouchableRect(0.23f, 0.35f, 0.56f, 0.3f);
	}
	
	private void onButtonPressed(object _command)
	{
		string username = (string) _command;

		mLabel.setText(username);

		PlayerPrefs.SetString("GAME_USERNAME", username);
	}

	private void onResetButtonPressed(object _command)
	{
		// DeleteAll clears every key, including GAME_USERNAME and the MAX_WORLD value the world
		// screen reads, so after the reload only world 1 is open.
		PlayerPrefs.DeleteAll();

		ZaltevikUIManager.instance.startLoadLevel("MainMenu", false);
	}

	/*
	 * Function calling each frame
	 */ 
	public override void drawScreen()
	{
		mPanel.draw();
		mLabel.draw();
		mResetButton.draw();
		mIButtonBack.draw();
	}
	
	/*
	 * Function calling to process touch events
	 */ 
	public override void processTouch()
	{
		mIButtonBack.processTouch();
	}
}
