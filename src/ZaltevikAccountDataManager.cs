/*
 * Keeps per-level star counts and unlock progress in PlayerPrefs in step with a remote profile
 * server, keyed by game name and device UDID. Callers must first register the game name and the
 * level and world menu screens through the setters. Without them, StartGetProfile and
 * StartUpdateProfile only log a warning. A fetch runs as a coroutine that splits four
 * comma-separated world lists and merges each level through updateData, which takes the server
 * value when it is higher and pushes the local one back when it is lower. It then recomputes each
 * world's max level and the unlocked worlds. The shared dataUpdated flag, raised while merging,
 * decides whether the menu screens get refreshed, and the level menu's status display follows the
 * fetch.
 */
using System;
using UnityEngine;
using System.Collections;
using zaltevik;

public class ZaltevikAccountDataManager : MonoBehaviour
{
	/// <summary>
	/// Values handed to the level menu's setStatusTextAndTexture while a profile fetch runs.
	/// </summary>
	public enum STATUS
	{
		LOADING,
		DONE,
		ERROR,
		NO_ACCOUNT,
	}
	
	string gameName;
	ZaltevikMenuLevel levelSelection = null;
	ZaltevikMenuWorld worldSelection = null;
	/// <summary>
	/// Raised by updateData and getMaxLevelFromWorld when server data raises local progress.
	/// getProfile reads it after its one-second wait to decide on a menu refresh.
	/// </summary>
	bool dataUpdated;

	private static ZaltevikAccountDataManager accountData_Instance = null;
	/// <summary>
	/// Lazily finds an existing component in the scene. If there is none, it attaches one to the
	/// object named UIManager, or to a new object when UIManager is absent.
	/// </summary>
	public static ZaltevikAccountDataManager instance {
		get {
			if (accountData_Instance == null) {
				accountData_Instance = FindObjectOfType(typeof(ZaltevikAccountDataManager)) as ZaltevikAccountDataManager;
				if (accountData_Instance == null) {
					Util.showLog("Could not locate an ZaltevikAccountDataManager object. Creating one...");
					GameObject go = GameObject.Find("UIManager");
					if(go == null)
						go = new GameObject("ZaltevikAccountDataManager");
					accountData_Instance = go.AddComponent(typeof(ZaltevikAccountDataManager)) as ZaltevikAccountDataManager;
				}
			}
			return accountData_Instance;
		}
	}
	
	public void setGameName(string _gameName){
		gameName = _gameName;
	}
	
	public void setMenuLevelSelection(ZaltevikMenuLevel _levelSelection){
		levelSelection = _levelSelection;
	}
	
	public void setMenuWorldSelection(ZaltevikMenuWorld _worldSelection){
		worldSelection = _worldSelection;
	}
	
	/// <summary>
	/// Used both for fresh results and by updateData to push a higher local value back to the
	/// server.
	/// </summary>
	public void StartUpdateProfile(int world, int level, int nbStar){
		if(gameName == null){
			Util.showLog("You have to call ZaltevikAccountDataManager.instance.setGameName in MenuCenter defineScreen", Util.WARNING);
			return;
		}
		StartCoroutine(updateProfile(world, level, nbStar));
	}
	
	IEnumerator updateProfile(int world, int level, int nbStar){
		//Set data to server
		WWW www = new WWW("http://game-profile-api.example/"+gameName+"/update/profile?udid="+ZaltevikWrapper.getInstance().getDeviceUDID()+"&update="+world+","+level+","+nbStar);
		yield return www;
		
		if(www.error == null)
		{
			Util.showLog("Score saved to server");
		}
		else {
			Util.showLog("ERROR: "+ www.error, Util.ERROR);
			yield return null;
		}
	}
	
	/// <summary>
	/// All three setters must have run, because getProfile writes to both menu screens.
	/// </summary>
	public void StartGetProfile(){
		if(gameName == null){
			Util.showLog("You have to call ZaltevikAccountDataManager.instance.setGameName in MenuCenter defineScreen", Util.WARNING);
			return;
		}
		if(levelSelection == null){
			Util.showLog("You have to call ZaltevikAccountDataManager.instance.setMenuLevelSelection in MenuLevel defineScreen", Util.WARNING);
			return;
		}
		if(worldSelection == null){
			Util.showLog("You have to call ZaltevikAccountDataManager.instance.setMenuWorldSelection in MenuWorld defineScreen", Util.WARNING);
			return;
		}
		StartCoroutine(getProfile());
	}
	
	IEnumerator getProfile(){
		// With no account created, the status becomes NO_ACCOUNT and no request is made.
		if(!ZaltevikWrapper.getInstance().isAccountCreated())
		{
			levelSelection.setStatusTextAndTexture(STATUS.NO_ACCOUNT);
			yield return null;
		}
		else
		{
			levelSelection.setStatusTextAndTexture(STATUS.LOADING);
			WWW www = new WWW("http://game-profile-api.example/"+gameName+"/profile?udid="+ZaltevikWrapper.getInstance().getDeviceUDID());

			yield return www;

			if(www.error == null)
			{
				JSONObject json = new JSONObject (www.text);
				
				// Only a code of 200 counts as success. A 401 maps to NO_ACCOUNT and anything else
				// to ERROR.
				if(json.HasField("code") && json.GetField("code").n == 200)
				{
					// Each world field is a comma list read for exactly NB_LEVEL_PER_WORLD levels; a shorter
					// list throws in the loop below.
					string[] world1 = json.GetField("world1").str.Split(',');
					string[] world2 = json.GetField("world2").str.Split(',');
					string[] world3 = json.GetField("world3").str.Split(',');
					string[] world4 = json.GetField("world4").str.Split(',');
					// Keys are 1-based, so array index j is level j+1.
					for(int j = 0; j < ZaltevikGameManager.NB_LEVEL_PER_WORLD; j++)
					{
						updateData(1, j+1, Convert.ToInt16(world1[j]));
						updateData(2, j+1, Convert.ToInt16(world2[j]));
						updateData(3, j+1, Convert.ToInt16(world3[j]));
						updateData(4, j+1, Convert.ToInt16(world4[j]));
					}
					
					PlayerPrefs.SetInt("WORLD1MAX_LEVEL", getMaxLevelFromWorld(1,world1));
					PlayerPrefs.SetInt("WORLD2MAX_LEVEL", getMaxLevelFromWorld(2,world2));
					PlayerPrefs.SetInt("WORLD3MAX_LEVEL", getMaxLevelFromWorld(3,world3));
					PlayerPrefs.SetInt("WORLD4MAX_LEVEL", getMaxLevelFromWorld(4,world4));
					// Merged star totals may now cross one or more unlock thresholds.
					updateMaxWorldFromGameNbStar();
					
					yield return new WaitForSeconds(1);
					
					if(dataUpdated){
						worldSelection.updateWorldSelectionScreen();
						
						// The world screen is always refreshed on new data, but the level screen
						// only when it is the one currently shown.
						if(levelSelection == ZaltevikGUIMenu.instance.getCurrentScreen())
							levelSelection.updateLevelSelectionScreen();
					}
						
					levelSelection.setStatusTextAndTexture(STATUS.DONE);
				}
				else
				{
					Util.showLog("ZaltevikAccountDataManager error:"+www.text, Util.ERROR);
					
					if(json.HasField("code") && json.GetField("code").n == 401)
						levelSelection.setStatusTextAndTexture(STATUS.NO_ACCOUNT);
					else
						levelSelection.setStatusTextAndTexture(STATUS.ERROR);
					
					yield return null;
				}
			}
			else {
				Util.showLog("ERROR: "+ www.error, Util.ERROR);
				levelSelection.setStatusTextAndTexture(STATUS.ERROR);
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Returns the 1-based position of the last positive entry, never below the stored max. For
	/// example, "3,0,2,0" gives 3, or 5 if 5 is already stored. Any nonzero result means the
	/// previous world was reached, so MAX_WORLD is raised to at least _worldNumber-1.
	/// </summary>
	int getMaxLevelFromWorld(int _worldNumber, string[] _world){
		int i = 0;
		
		for(int j = 0; j < _world.Length ; j++)
			if(Convert.ToInt16(_world[j])>0)
				i=j+1;
			
		if(PlayerPrefs.GetInt("WORLD"+_worldNumber+"MAX_LEVEL",0) < i )
			dataUpdated = true;
		
		i = Mathf.Max(PlayerPrefs.GetInt("WORLD"+_worldNumber+"MAX_LEVEL",0),i);
		
		if(i != 0 && PlayerPrefs.GetInt("MAX_WORLD",0) < _worldNumber-1)
			PlayerPrefs.SetInt("MAX_WORLD",_worldNumber-1);
		
		return i;
	}
	
	/// <summary>
	/// Both sides count 99 as 0 before comparing. With 1 saved and 3 from the server, the world and
	/// game totals each grow by 3 minus the raw stored value (2), and the level stores 3. Equal
	/// values change nothing.
	/// </summary>
	void updateData(int world, int level, int val){
		int savedData = PlayerPrefs.GetInt("WORLD"+world+"LEVEL"+level+"_NB_STAR");
		
		val = val == 99? 0 : val;
		savedData = savedData == 99? 0 : savedData;
		
		if( savedData < val){//Update from server
			int difference = val - PlayerPrefs.GetInt("WORLD"+world+"LEVEL"+level+"_NB_STAR");
			PlayerPrefs.SetInt("WORLD"+world+"_NB_STAR", PlayerPrefs.GetInt("WORLD"+world+"_NB_STAR",0) + difference);
			PlayerPrefs.SetInt("GAME_NB_STAR", PlayerPrefs.GetInt("GAME_NB_STAR",0) + difference);
			
			PlayerPrefs.SetInt("WORLD"+world+"LEVEL"+level+"_NB_STAR", val);
			dataUpdated = true;
		}
		else if(savedData > val){//Update to server
			// The stored value is sent as read, without the 99-to-0 mapping.
			StartUpdateProfile(world,level, PlayerPrefs.GetInt("WORLD"+world+"LEVEL"+level+"_NB_STAR"));
		}
	}
	
	/// <summary>
	/// Only a better result is stored and sent. With 1 stored and 3 taken, the server gets 3 and
	/// the world and game totals grow by 2.
	/// </summary>
	public void updateNbStarForLevel(int _currentWorld, int _currentLevel, int _nbStarTaken)
	{
		if(PlayerPrefs.GetInt("WORLD"+_currentWorld+"LEVEL"+_currentLevel+"_NB_STAR") < _nbStarTaken)
		{
			instance.StartUpdateProfile(_currentWorld, _currentLevel, _nbStarTaken);
			int difference = _nbStarTaken - PlayerPrefs.GetInt("WORLD"+_currentWorld+"LEVEL"+_currentLevel+"_NB_STAR");
			PlayerPrefs.SetInt("WORLD"+_currentWorld+"_NB_STAR", PlayerPrefs.GetInt("WORLD"+_currentWorld+"_NB_STAR",0) + difference);
			PlayerPrefs.SetInt("GAME_NB_STAR", PlayerPrefs.GetInt("GAME_NB_STAR",0) + difference);
			
			PlayerPrefs.SetInt("WORLD"+_currentWorld+"LEVEL"+_currentLevel+"_NB_STAR", _nbStarTaken);
		}

		//This is used to upgrade (from default value to 0 value) local and server data 
		if(_nbStarTaken == 0 && PlayerPrefs.GetInt("WORLD"+_currentWorld+"LEVEL"+_currentLevel+"_NB_STAR") == 0)
			instance.StartUpdateProfile(_currentWorld, _currentLevel, _nbStarTaken);
	}
	
	/// <summary>
	/// Only ever raises the stored max level.
	/// </summary>
	public void updateMaxLevel(int _currentWorld, int _currentLevel)
	{
		if(PlayerPrefs.GetInt("WORLD"+_currentWorld+"MAX_LEVEL",0) < _currentLevel)
		{
			PlayerPrefs.SetInt("WORLD"+_currentWorld+"MAX_LEVEL", _currentLevel);
		}
	}
	
	/// <summary>
	/// Acts only on the world's last level. It raises MAX_WORLD if needed and flags the game as
	/// WON_WORLD.
	/// </summary>
	public void updateMaxWorldAfterWorldWon(int _currentWorld, int _currentLevel)
	{
		if(_currentLevel == ZaltevikGameManager.NB_LEVEL_PER_WORLD)
		{
			if(PlayerPrefs.GetInt("MAX_WORLD",0) < _currentWorld)
			{
				PlayerPrefs.SetInt("MAX_WORLD", _currentWorld);
			}
			ZaltevikGameManager.gameState = ZaltevikGameManager.GAME_STATE.WON_WORLD;
		}
	}
	
	/// <summary>
	/// NB_STAR_TO_UNLOCK holds the next threshold, starting at one step. Each pass sets MAX_WORLD
	/// to at least threshold/step and moves the threshold up a step. With a step of 10 and 25
	/// stars, the passes at 10 and 20 set MAX_WORLD to 1 then 2, and 30 stops the loop.
	/// </summary>
	public void updateMaxWorldFromGameNbStar()
	{
		while(PlayerPrefs.GetInt("GAME_NB_STAR",0) >= PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK",ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD))
		{
			if(PlayerPrefs.GetInt("MAX_WORLD",0) < PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK",ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD) / ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD)
			{
				PlayerPrefs.SetInt("MAX_WORLD", PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK",ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD) / ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD);
			}
			PlayerPrefs.SetInt("NB_STAR_TO_UNLOCK", PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK",ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD) + ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD);
		}
	}
}
