/*
 * Reports a level result (world, level, stars, time and state) to a stats server along with the
 * device UDID, once setGameCode has been called. When a send fails with a DNS error, its full URL
 * is prepended to a semicolon-separated queue in the SEND_LEVEL_STAT preference.
 * sendSavedLevelData later replays each queued URL, removes it after the attempt and re-queues it
 * if DNS fails again.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class ZaltevikLevelStatsManager : MonoBehaviour
{
	string gameCode;
	
	#region Singleton pattern
	private static ZaltevikLevelStatsManager ls_Instance = null;
	public static ZaltevikLevelStatsManager instance {
		get {
			if (ls_Instance == null) {
				ls_Instance = FindObjectOfType(typeof(ZaltevikLevelStatsManager)) as ZaltevikLevelStatsManager;
				if (ls_Instance == null) {
					Util.showLog("Could not locate an ZaltevikLevelStatsManager object. Creating one...");
					GameObject go = GameObject.Find("UIManager");
					if(go == null)
						go = new GameObject("ZaltevikLevelStatsManager");
					ls_Instance = go.AddComponent(typeof(ZaltevikLevelStatsManager)) as ZaltevikLevelStatsManager;
				}
			}
			return ls_Instance;
		}
	}
	#endregion
	
	#region Stats Level
	public void setGameCode(string _gameCode)
	{
		gameCode = _gameCode;
	}
	
	public void StartSendData(int _world, int _level, int _nbStar,float _time, int _state)
	{
		if(gameCode == null){
			Util.showLog("You have to call ZaltevikLevelStatsManager.instance.setGameCode in MenuCenter defineScreen", Util.WARNING);
			return;
		}
		
		//don't send empty value
		if(_time <= 0)
			return;
		
		StartCoroutine(sendData(_world, _level, _nbStar, _time, _state));
	}
	
	IEnumerator sendData(int _world, int _level, int _nbStar,float _time, int _state)
	{
		// The time is followed by a literal "f" in the query.
		WWW www = new WWW("http://level-stats-api.example/update?game="+gameCode+"&world="+_world+"&level="+_level+"&star="+_nbStar+"&time="+_time+"f&state="+_state+"&udid="+ZaltevikWrapper.getInstance().getDeviceUDID());
		
		yield return www;
		
		if(www.error == null)
		{
			Util.showLog("Level Stat sent !");
		}
		else {
			Util.showLog("Send stat level to server failed ERROR: "+ www.error, Util.ERROR);
			
			// Only DNS failures are queued, and other errors are dropped after logging.
			if(www.error.Contains("(Could not contact DNS servers)"))
			{
				PlayerPrefs.SetString("SEND_LEVEL_STAT", "http://level-stats-api.example/update?game="+gameCode+"&world="+_world+"&level="+_level+"&star="+_nbStar+"&time="+_time+"f&state="+_state+"&udid="+ ZaltevikWrapper.getInstance().getDeviceUDID()+";"+PlayerPrefs.GetString("SEND_LEVEL_STAT"));
			}
			yield return null;
		}
	}
	
	public void sendSavedLevelData()
	{
		string scheduledDataSend = PlayerPrefs.GetString("SEND_LEVEL_STAT");
		
		// A trailing ';' leaves an empty last entry, so "A;B;" yields A, B and "".
		// sendDataFromSaved skips the empty one by its length check.
		string[] unsentData = scheduledDataSend.Split (';');
		for(int i = 0; i<unsentData.Length; i++)
		{
			StartCoroutine(sendDataFromSaved(unsentData[i]));
		}
	}
	
	IEnumerator sendDataFromSaved(string _savedStatURL)
	{
		if(_savedStatURL.Length > 0)
		{
			WWW www = new WWW(_savedStatURL.Replace(";", string.Empty));
			yield return www;
					
			// The entry is removed whatever the outcome, and a DNS failure then puts it back at
			// the front.
			PlayerPrefs.SetString("SEND_LEVEL_STAT", PlayerPrefs.GetString("SEND_LEVEL_STAT").Replace(_savedStatURL+";", string.Empty));
			
			if(www.error == null)
			{
				Util.showLog("Level Stat sent from saved !");
			}
			else {
				Util.showLog("Send stat level to server failed ERROR: "+ www.error, Util.WARNING);
				
				if(www.error.Contains("(Could not contact DNS servers)"))
				{
					PlayerPrefs.SetString("SEND_LEVEL_STAT", _savedStatURL +";"+PlayerPrefs.GetString("SEND_LEVEL_STAT"));
				}
				yield return null;
			}
		}
	}
	#endregion
}
