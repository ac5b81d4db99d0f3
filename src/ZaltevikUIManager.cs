/*
 * Provides a persistent screen fader and GUI skin. The first instance survives scene loads, picks
 * a skin by screen width and builds a 1x1 black texture; later instances destroy themselves. It
 * starts fully black and fades out after half a second of real time. startLoadLevel fades to
 * black, loads the scene asynchronously and fades back. After the first fade-out, the loading
 * image is drawn over the black.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class ZaltevikUIManager : MonoBehaviour
{
	private static ZaltevikUIManager ui_Instance;
    GUISkin	mySkin;
    
    Texture2D faderImg;
    Texture2D loadingImg;
    Rect	 fullScreenRect;
    float	 currentFaderOpacity = 1.0f;
    
    bool firstLaunch = true;

    /// <summary>
    /// Static, so the first Awake keeps the object for the rest of the run.
    /// </summary>
    private static bool created = false;
 	
 	public static ZaltevikUIManager instance
	{
		get {
			if(ui_Instance == null)
		    {
		        // Falls back to creating a new object, so the getter does not return null.
		        ui_Instance = FindObjectOfType(typeof(ZaltevikUIManager)) as ZaltevikUIManager;
		     	if (ui_Instance == null)
		     	{
		    	    Util.showLog("Could not locate an ZaltevikUIManager object. Creating one...");
					GameObject go = new GameObject();
					go.name = "UIManager";
					ui_Instance = go.AddComponent(typeof(ZaltevikUIManager)) as ZaltevikUIManager;
		     	}
		    }
		    
		    return ui_Instance;
		}
	}
	 
    void Awake()
    {
        if(!created)
        {
			GUISkin skinSmall = (GUISkin)Resources.Load("Small/GUISkin001Small",typeof(GUISkin));
	        GUISkin skinMedium = (GUISkin)Resources.Load("Medium/GUISkin001Medium",typeof(GUISkin));
	        GUISkin skinBig = (GUISkin)Resources.Load("Large/GUISkin001Large",typeof(GUISkin));
	        
        	DontDestroyOnLoad (transform.gameObject);
        	created = true;

        	// Width 960 or more uses the large skin, 481 to 959 the medium skin, and 480 or less
        	// the small skin. For example, 800 uses medium.
        	if(Screen.width >= 960)
			{
				mySkin = skinBig;
			}
			else if(Screen.width > 480)
			{
				mySkin = skinMedium;
			}
			else
			{
				mySkin = skinSmall;
			}

        	initLoadingElements();
        }
        else
        {
            Destroy(gameObject);
        }
	}
	
    public GUISkin getGUISkin()
    {
    	return mySkin;
    }

	public IEnumerator Start()
	{
		yield return StartCoroutine(Util.WaitForSecRealtime(0.5f));
		yield return StartCoroutine(FadeOut(1.5f));

		// From now on, fades also draw the loading image.
		if(firstLaunch)
			firstLaunch = false;
	}
	
	private void initLoadingElements()
	{
 		faderImg = new Texture2D(1, 1);
		Color[] colorBlack = faderImg.GetPixels();
		for(int i = 0; i < colorBlack.Length; ++i)
		{
			colorBlack[i] = Color.black;
		}
		faderImg.SetPixels(colorBlack);
		faderImg.Apply();
        
        loadingImg = ZaltevikGUIUtil.loadTexture("sprite_loading");
        
        fullScreenRect = new Rect(0,0,Screen.width,Screen.height);
	}
	
	public Rect getFullScreenRect()
	{
		return fullScreenRect;
	}

    private IEnumerator FadeIn(float duration)
    {
    	yield return StartCoroutine(FadeInOut(1.0f,duration));
    }

    private IEnumerator FadeOut(float duration)
    {
		yield return StartCoroutine(FadeInOut(0.0f,duration));
    }

	private IEnumerator FadeInOut(float targetVal, float duration)
	{
        float currentOpacity = currentFaderOpacity;
        float startTime = Time.realtimeSinceStartup;
        // SmoothStep uses t = elapsed / duration. With duration 0.5, 0.25 s in gives t = 0.5.
        // Starting from the current opacity lets a fade pick up where another stopped.
        float durationVal = 1.0f/duration;
        
	    while (Time.realtimeSinceStartup - startTime < duration)
	    {
	        currentFaderOpacity = Mathf.SmoothStep(currentOpacity,targetVal,(Time.realtimeSinceStartup-startTime)*durationVal);
	        yield return null;
	    }
	    
        // Snaps to the exact target, since the loop can end before t reaches 1.
        currentFaderOpacity = targetVal;
	}

    public void startLoadLevel(string _level, bool _loadingSound)
    {
        StartCoroutine(LoadLevel(_level,_loadingSound));
    }
    
    IEnumerator LoadLevel(string _level, bool _loadingSound)
    {
		// Acts only when the fader is fully clear, so a request during a fade or before the
		// startup fade ends is ignored.
		if(currentFaderOpacity == 0.0f)
		{
		    ZaltevikAudioManager.instance.DestroySoundFromName("ambiance_loop");
		    ZaltevikAudioManager.instance.DestroySoundFromName("intro_loop");
		    if(_loadingSound)
		    	ZaltevikAudioManager.instance.PlaySound("select_level", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
			
		    yield return StartCoroutine(FadeIn(0.5f));
		    AsyncOperation async = Application.LoadLevelAsync(_level);
		 	yield return async;
		 	
		    yield return StartCoroutine(FadeOut(0.5f));
		}
    }
    
    
    public void OnGUI()
    {
		// Depth 0 draws above the menu's depth 10.
		GUI.depth = 0;
    	
        if(currentFaderOpacity > 0.0f)
        {
			Color color = GUI.color;
			color.a = currentFaderOpacity;
			GUI.color = color;
			GUI.DrawTexture(fullScreenRect,faderImg);
			if(!firstLaunch)
				GUI.DrawTexture(fullScreenRect,loadingImg,ScaleMode.ScaleAndCrop);

			// Restores full alpha for later GUI drawing.
			color = GUI.color;
			color.a = 1.0f;
			GUI.color = color;
        }
    }
}
