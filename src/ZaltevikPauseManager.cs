/*
 * Pauses play by setting Time.timeScale to 0 and restores the scale captured in Awake, or by
 * resetPauseManager, when play resumes, pausing and resuming the audio manager's sounds alongside.
 * isPaused is static so that other classes, such as the audio manager, can read it. When the
 * application itself is paused, the game GUI's pause button handler is invoked unless play is
 * already paused.
 */
using UnityEngine;
using zaltevik;

public class ZaltevikPauseManager : MonoBehaviour {

	public static bool isPaused;
	float savedTimeScale;
	bool hasBeenInitialized;

	#region Singleton pattern
	private static ZaltevikPauseManager p_Instance = null;
	public static ZaltevikPauseManager instance {
		get {
			if (p_Instance == null) {
				p_Instance = FindObjectOfType(typeof(ZaltevikPauseManager)) as ZaltevikPauseManager;
				if (p_Instance == null) {
					Util.showLog("Could not locate an ZaltevikPauseManager object. Creating one...");
					GameObject go = GameObject.Find("UIManager");
					if(go == null)
						go = new GameObject("ZaltevikPauseManager");
					p_Instance = go.AddComponent(typeof(ZaltevikPauseManager)) as ZaltevikPauseManager;
				}
			}
			return p_Instance;
		}
	}
	#endregion
	
	#region Pause Manager
	public void Awake()
	{
		savedTimeScale = Time.timeScale;
		hasBeenInitialized = true;
	}
	
	/// <summary>
	/// Captures the time scale if Awake has not run, then restores it, clears isPaused and
	/// re-enables the component.
	/// </summary>
	public void resetPauseManager()
	{
		if(!hasBeenInitialized)
		{
			savedTimeScale = Time.timeScale;
			hasBeenInitialized = true;
		}
		
		Time.timeScale = savedTimeScale;
		isPaused = false;
		this.enabled = true;
	}
	
	void OnApplicationPause()
	{
		// Skipped when already paused, so the GUI pause handler is not triggered a second time.
		if(!isPaused && ZaltevikGameManager.instance != null && ZaltevikGameManager.instance.GetComponent<ZaltevikGameGUIManager>())
		{
			ZaltevikGameManager.instance.GetComponent<ZaltevikGameGUIManager>().onPauseButtonPressed(null);
		}
		
	}
	
	public void PauseGame()
	{
		Time.timeScale = 0;
		isPaused = true;
		
		ZaltevikAudioManager.instance.PauseAllSounds();
	}
	
	public void UnPauseGame()
	{
		Time.timeScale = savedTimeScale;
		isPaused = false;
		
		ZaltevikAudioManager.instance.UnPauseAllSounds();		
	}
	#endregion
}
