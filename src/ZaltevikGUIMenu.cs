/*
 * Runs a screen-based menu. Each screen registers under its type name, and moving between screens
 * slides a virtual camera with an elastic interpolation while cross-fading the two screens'
 * opacities. The static inAction flag is set for the whole of MoveToScreen. While it is set,
 * Update and every start or jump method do nothing, so only one transition runs at a time. OnGUI
 * draws the background, then each screen whose opacity is above zero, shifted by the camera offset
 * times the screen size. It then calls alwaysDraw on every screen unshifted and at full opacity.
 * Update forwards touch to the current screen, so one must be set before the first frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using zaltevik;
 
public class ZaltevikGUIMenu : MonoBehaviour
{
    /// <summary>
    /// Static and shared. It stays true from the first to the last frame of a transition and blocks
    /// input handling and new moves.
    /// </summary>
    public static bool inAction = false;
    public Texture2D background;

    private static ZaltevikGUIMenu menu_Instance = null;
    public static ZaltevikGUIMenu instance
    {
        get
        {
            // Searches the scene on first access and caches the result. If there is no menu it
            // only logs, so the getter keeps returning null.
            if (menu_Instance == null)
            {
                menu_Instance = FindObjectOfType(typeof(ZaltevikGUIMenu)) as ZaltevikGUIMenu;
     	        if (menu_Instance == null)
    	    	    Util.showLog("Could not locate an ZaltevikGUIMenu object. You have to have exactly one ZaltevikGUIMenu in the scene.");
            }
            
     	    return menu_Instance;
        }
    }

    void OnApplicationQuit()
    {
    	// Clears the cache so a later access searches the scene again.
    	menu_Instance = null;
    }

    ZaltevikGUIMenuScreen currentScreen = null;
    
    Matrix4x4 	guiMatrix = Matrix4x4.identity;
    Vector3		matPos = Vector3.zero;
    float		moveToScreenDuration = 1.5f;
    Dictionary<string,ZaltevikGUIMenuScreen>	screenDictionnary = new Dictionary<string,ZaltevikGUIMenuScreen>();
    Vector2 cameraPosition = Vector2.zero;

    public void addScreen(ZaltevikGUIMenuScreen _screen)
    {
		// The key is the runtime type name. Dictionary.Add throws if a second screen of the same
		// type registers.
		screenDictionnary.Add(_screen.GetType().ToString(),_screen);
    }

    public ZaltevikGUIMenuScreen getScreen(string _screenName)
    {
		// Throws KeyNotFoundException for a name that was never registered.
		return screenDictionnary[_screenName];
    }

    public void setCurrentScreen(ZaltevikGUIMenuScreen _screen)
    {
        currentScreen = _screen;
        currentScreen.setScreenOpacity(1.0f);
    }

    public ZaltevikGUIMenuScreen getCurrentScreen()
    {
    	return currentScreen;
    }

    public void startBackToPreviousScreen()
    {
    	if(!inAction)
    	{
    		ZaltevikAudioManager.instance.PlaySound("bt_back", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
    		// Passes isBack true so the target's previous screen is kept, and repeated back
    		// presses walk further back.
    		StartCoroutine(MoveToScreen(currentScreen,currentScreen.getPreviousScreen(),true));
    	}
    }

	public void startMoveToScreen(string _screenNameFrom, string _screenNameTo)
	{
		if(!inAction)
		{

			ZaltevikGUIMenuScreen screenFrom = screenDictionnary[_screenNameFrom];
			ZaltevikGUIMenuScreen screenTo = screenDictionnary[_screenNameTo];

			StartCoroutine(MoveToScreen(screenFrom,screenTo,false));
			ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		}
	}
	
	/// <summary>
	/// Plays a fast 0.2 s round trip to the target and back, then restores the default 1.5 s.
	/// MoveToScreen reads the duration when each move starts. The two moves also set each screen as
	/// the other's previous screen.
	/// </summary>
	public IEnumerator initMoveToScreen(string _screenNameFrom, string _screenNameTo)
	{
		if(!inAction)
		{
			moveToScreenDuration = 0.2f;

			ZaltevikGUIMenuScreen screenFrom = screenDictionnary[_screenNameFrom];
			ZaltevikGUIMenuScreen screenTo = screenDictionnary[_screenNameTo];
			
			yield return StartCoroutine(MoveToScreen(screenFrom,screenTo,false));
			yield return StartCoroutine(MoveToScreen(screenTo,screenFrom,false));

			moveToScreenDuration = 1.5f;
		}
	}

    /// <summary>
    /// Switches at once with no interpolation: the camera is set to the target, opacities are set
    /// to 0 and 1, and the source becomes the target's previous screen.
    /// </summary>
    public void jumpToScreen(string _screenNameFrom, string _screenNameTo)
    {
    	if(!inAction)
    	{
			ZaltevikGUIMenuScreen screenFrom = screenDictionnary[_screenNameFrom];
			ZaltevikGUIMenuScreen screenTo = screenDictionnary[_screenNameTo];

			cameraPosition = screenTo.getScreenPosition();
        	currentScreen =screenTo;
			currentScreen.setPreviousScreen(screenFrom);

        	screenFrom.setScreenOpacity(0.0f);
        	screenTo.setScreenOpacity(1.0f);    	
    	}
    }
    
    IEnumerator MoveToScreen(ZaltevikGUIMenuScreen _screenFrom, ZaltevikGUIMenuScreen _screenTo, bool _isBack)
    {
		inAction = true;

		// The move starts from the current camera position, not from the source screen's position.
		Interpolator interpo = new ElasticInterpolator(moveToScreenDuration,cameraPosition,_screenTo.getScreenPosition(),10.5f,2.0f);
		while (!interpo.isFinished())
		{
			cameraPosition = interpo.getValueAsVector2();
			// The target fades in at twice the step. At step 0.25 the target is 0.5 and the source
			// is 1 - 0.5 = 0.5. Values are not clamped, so past step 0.5 the source goes negative,
			// which OnGUI treats as hidden.
			_screenTo.setScreenOpacity(interpo.getStep()*2.0f);
			_screenFrom.setScreenOpacity(1.0f-_screenTo.getScreenOpacity());
			yield return 0;
		}
		
        currentScreen = _screenTo;
        
        // Only forward moves record a back link.
        if(!_isBack)
        	currentScreen.setPreviousScreen(_screenFrom);
        
        inAction = false;
    }

    public void Update()
    {
		if(inAction)
			return;

    	currentScreen.preProcessTouch();
    	currentScreen.processTouch();
    	
    	if(Application.platform == RuntimePlatform.Android)
    	{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				// Escape with the camera at the origin opens the exit popup. Anywhere else it goes
				// back one screen.
				if(cameraPosition == Vector2.zero)
				{
					ZaltevikWrapper.getInstance().exitPopUp();
				}
				else
				{
					startBackToPreviousScreen();
    			}
    		}
    	}
    }

    public void OnGUI ()
    {
        GUI.depth = 10;
        GUI.skin = ZaltevikUIManager.instance.getGUISkin();

        matPos = Vector3.zero;
		GUI.matrix.SetTRS(matPos, Quaternion.identity, Vector3.one);
        GUI.DrawTexture(ZaltevikUIManager.instance.getFullScreenRect(),background,ScaleMode.ScaleAndCrop);
		    
		foreach(var s in screenDictionnary.Values)
		{
			if(s.getScreenOpacity() > 0.0f)
			{
				Color color = GUI.color;
				color.a = s.getScreenOpacity();
				GUI.color = color;

				// The offset is (camera - screen position) times the screen size, rounded to whole
				// pixels. For example, camera y 0.5 and screen y 1 at height 480 give round(480 *
				// -0.5) = -240.
				matPos = new Vector3(Mathf.Round(Screen.width*(cameraPosition.x-s.getScreenPosition().x)), Mathf.Round(Screen.height*(cameraPosition.y-s.getScreenPosition().y)), 0.0f);
			    GUI.matrix = guiMatrix * Matrix4x4.TRS(matPos, Quaternion.identity, Vector3.one);
				
				s.draw();
			}
		}
		
		// Resets the matrix and alpha so alwaysDraw output is neither shifted nor faded by the
		// last screen drawn.
		GUI.matrix = Matrix4x4.identity;
		Color opaque = GUI.color;
		opaque.a = 1.0f;
		GUI.color = opaque;
		
		foreach(var s in screenDictionnary.Values)
		{
            s.alwaysDraw();
        }
    }
}
