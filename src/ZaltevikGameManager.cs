using System;
using System.Collections;
using UnityEngine;
using zaltevik;
using Random = UnityEngine.Random;

//The main class containing all the logic of your current game. It should always be attached to an empty GameObject at the root of the
//scene/world hierarchy to be easily found with FindComponent methods. Since most background process in ZaltevikRunner are launched via
//coroutines, there is no need for updating times since a waitforsecond(1.0f) will provide the exact
//same guarantee than a 'mCurrentTime += Time.deltatime ; if (mCurrentTime >= 1.0f)' - 'Update'-based counter/timer
public class ZaltevikGameManager : MonoBehaviour 
{
	//Handling singleton.
	static ZaltevikGameManager 								g_Instance = null;
	/// <summary>
	/// The instance is looked up once and cached, so every later access returns the same manager
	/// until the static field is cleared.
	/// </summary>
	public static ZaltevikGameManager instance
    {
    	//Automaticaly references the ZaltevikGameManager of the scene if exists. It has to be attached to an GameObject obviously.
   		get 
        {
            if (g_Instance == null) 
            {
                g_Instance = FindObjectOfType(typeof(ZaltevikGameManager)) as ZaltevikGameManager;
                //Unecessary but still checking this to perform an usefull error message.
                if (g_Instance == null)
                {
                    Util.showLog("Could not locate an ZaltevikGameManager object. You have to have exactly one GameManager in the scene.");
                }
            }
            
            return g_Instance;
        }
    }
    
	public enum    GAME_MODE
	{
		RUNNING = 0,
		BEFORE_END ,
		FINISHED
	}
    public enum    GAME_STATE
	{
		NONE = 0,
        LOST,
        WON,
        WON_WORLD
	}
    
    /// <summary>
    /// These statics survive scene loads, so the level and world chosen in the menu are still set
    /// when the level scene starts.
    /// </summary>
    public static int CURRENT_LEVEL = 0;
    public static int CURRENT_WORLD = 0;
	public static int NB_WORLD = 4;
    public static int NB_LEVEL_PER_WORLD = 20;
    /// <summary>
    /// With 20 levels per world this is 20 * 3 / 4 * 3 = 45 stars, integer division being applied
    /// left to right (60 / 4 = 15, then 15 * 3).
    /// </summary>
    public static int NB_STAR_TO_UNLOCK_WORLD = NB_LEVEL_PER_WORLD * 3 / 4 * 3;
    public static int NB_STAR_TAKEN = 0;
    
	public static GAME_MODE 								gameMode;
    public static GAME_STATE                                gameState;
	
	private float 											mElapsedTime;
    private float timeToWaitBeforePopup;
    
    //SHOULD BE OVERRIDED. Called when the Start is completed (before the Update thread occurs).
    public virtual void gameStart() {}
    
    //SHOULD BE OVERRIDED. Called at each update that occurs
    public virtual void gameUpdate() {}
    
    public void setTimeToWaitBeforePopup(float _timeToWait)
    {
        timeToWaitBeforePopup = _timeToWait;
    }
	
    //Should always be named 'Start()' so the system will launch when the scene is loaded. WaitForSecRealtime is used
    //here instead of WaitForSecond so the length of the intro animation (fade in)
    //is always the same durations whatever the game speed, otherwise it would be skipped on an unplayable game speed.
	IEnumerator Start()
	{
		// Statics keep their values across scene loads, so mode, state and stars must be reset on
		// every level start.
		gameMode = GAME_MODE.RUNNING;
        gameState = GAME_STATE.NONE;
        ZaltevikGameManager.NB_STAR_TAKEN = 0;
		mElapsedTime = 0.0f;
        
        ZaltevikAdManager.instance.GenerateAd();
        ZaltevikAdManager.instance.ShowTimedAd();
        
        ZaltevikPauseManager.instance.resetPauseManager();
		
        //Waiting a bit so the time scale = 1
        yield return Util.WaitForSecRealtime(0.2f);
		//Launching the ambiance sound
 		ZaltevikAudioManager.instance.PlaySound("ambiance_loop", ZaltevikAudioManager.SOUND_TYPE.LOOP);
        
        //Implementation of the function in inheriting Class
        gameStart();
	}
    
    /// <summary>
    /// Only the first finish call while running counts; a later win or lose call in the same level
    /// is ignored.
    /// </summary>
    public void finishGameAndWin()
    {
		if (gameMode == GAME_MODE.RUNNING)
		{
            gameState = GAME_STATE.WON;
            // BEFORE_END lasts exactly one Update, which reports the result and then moves to
            // FINISHED.
            gameMode = GAME_MODE.BEFORE_END;
		}
    }
    
    public void finishGameAndLose()
    {
        if (gameMode == GAME_MODE.RUNNING)
		{
            gameState = GAME_STATE.LOST;
            gameMode = GAME_MODE.BEFORE_END;
		}
    }
	
	void Update()
	{
        // On Android the back key arrives as Escape and is routed to the pause button.
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                GetComponent<ZaltevikGameGUIManager>().onPauseButtonPressed(null);
            }
        }
        
		switch (gameMode)
		{
		case GAME_MODE.RUNNING :
			//The gameLogic of the game is resumed here :
			gameUpdate();
			mElapsedTime += Time.deltaTime;
            break;
		// This branch runs once per level, so stats are sent and stars saved a single time.
		case GAME_MODE.BEFORE_END :
			//The gameLogic of the game is resumed here :
			gameUpdate();	
			
			//Calls the StartShowPopup method from ZaltevikGameGUIManager after a time to ensure that 
			//the ball will not do anything anymore.
			GetComponent<ZaltevikGameGUIManager>().StartShowPopup(timeToWaitBeforePopup);
            
			// Pause is disabled so the result popup cannot be covered or the game resumed after
			// the end.
			ZaltevikPauseManager.instance.enabled = false; 
			
			//Send the data to the server
            int hasWon = (gameState == GAME_STATE.LOST) ? 0: 1;
			// Won reports 1, Lost reports 0; skip sends 3 and replay sends 2 from their own
			// methods.
			ZaltevikLevelStatsManager.instance.StartSendData(CURRENT_WORLD, CURRENT_LEVEL, NB_STAR_TAKEN, mElapsedTime, hasWon);
			
			//Update nb star for level in playerprefs
            if(gameState == GAME_STATE.WON)
            {
				// The max level is updated before the world checks so they see the level just won.
				ZaltevikAccountDataManager.instance.updateNbStarForLevel(CURRENT_WORLD, CURRENT_LEVEL, NB_STAR_TAKEN);
                ZaltevikAccountDataManager.instance.updateMaxLevel(CURRENT_WORLD, CURRENT_LEVEL);
                ZaltevikAccountDataManager.instance.updateMaxWorldAfterWorldWon(CURRENT_WORLD, CURRENT_LEVEL);
                ZaltevikAccountDataManager.instance.updateMaxWorldFromGameNbStar();
            }
            ZaltevikConstants.MESSAGE_LOST = "Damn! I've lost at World " + CURRENT_WORLD + " Level " + CURRENT_LEVEL;
            ZaltevikConstants.MESSAGE_WIN = "Yes! I've won at World " + CURRENT_WORLD + " Level " + CURRENT_LEVEL;
            
			gameMode = GAME_MODE.FINISHED;
			break;
			
		case GAME_MODE.FINISHED :
			//The gameLogic of the game is launched here :
			gameUpdate();
			// Time is held at zero once finished, so a replay or skip reports zero elapsed time.
			mElapsedTime = 0.0f;
			break;
		}
	}
    
    //Used when you want to make a pause lasting for an frame (ex : when using the PauseManager script)
    public void setAllObjectsToKinematic()
    {
        // Only objects with a rigidbody are frozen; isKinematic stops physics from moving them.
        UnityEngine.Object[] objects = UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject));
        
        foreach (GameObject currentObject in objects)
        {
            if (currentObject.rigidbody)
            {
                currentObject.rigidbody.isKinematic = true;
            }
        }
    }
    
    /// <summary>
    /// A skip stores zero stars for the level but still unlocks progress as if it were won.
    /// </summary>
    public void skipCurrentLevel()
    {
        //Send the data to the server
        ZaltevikLevelStatsManager.instance.StartSendData(CURRENT_WORLD, CURRENT_LEVEL, NB_STAR_TAKEN, mElapsedTime, 3);
        
        ZaltevikAccountDataManager.instance.updateNbStarForLevel(CURRENT_WORLD, CURRENT_LEVEL, 0);
        ZaltevikAccountDataManager.instance.updateMaxLevel(CURRENT_WORLD, CURRENT_LEVEL);
        ZaltevikAccountDataManager.instance.updateMaxWorldAfterWorldWon(CURRENT_WORLD, CURRENT_LEVEL);
        
        goToNextLevel();
    }
    
    public void goToHomeScreen()
    {
        // The flag is read by the main menu on load, making it open straight on the level screen.
        ZaltevikMenuLevel.jumpToLevel = true;
		ZaltevikUIManager.instance.startLoadLevel("MainMenu", false);
    }
    
    public void replayLevel()
    {
        //Send the data to the server
		ZaltevikLevelStatsManager.instance.StartSendData(CURRENT_WORLD, CURRENT_LEVEL, NB_STAR_TAKEN, mElapsedTime, 2);
        // The same scene name as goToNextLevel and the level screen build: "World...Level...".
        ZaltevikUIManager.instance.startLoadLevel("World" + CURRENT_WORLD + "Level" + CURRENT_LEVEL, true);
    }
    
    public void goToNextLevel()
    {
        // After a world is won the player returns to the world screen instead of a next level.
        if(gameState == GAME_STATE.WON_WORLD)
        {
            ZaltevikMenuWorld.jumpToWorld = true;
            ZaltevikUIManager.instance.startLoadLevel("MainMenu", false);
        }
        else
        {
            // CURRENT_LEVEL is incremented before the load so the new scene sees the next level
            // number.
            CURRENT_LEVEL ++;
            ZaltevikUIManager.instance.startLoadLevel("World" + CURRENT_WORLD + "Level" + CURRENT_LEVEL, true);
        }
    }
    
    //SHOULD BE OVERRIDED. Called when the game is put in background (by example by pressing Pause)
    public virtual void onGamePaused(){}
    
    //SHOULD BE OVERRIDED. Called when the game is put in foreground (by example by pressing Unpause)
    public virtual void onGameUnPaused(){}
}
