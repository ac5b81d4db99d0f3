/*
 * Plays named clips from the inspector array. Each play spawns a child GameObject with its own
 * AudioSource, named "Audio: <name>_<tag>", where the tag encodes the sound type. Those names are
 * the only record of what is playing, because lookup, duplicate checks, muting by type and pause
 * or resume all scan the children and match on them. Effects (normal and interruptable) follow
 * soundEnabled, loops follow musicEnabled, and both are saved in PlayerPrefs and default to on.
 * Start must run first to fill the name table, or PlaySound finds nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using zaltevik;

public class ZaltevikAudioManager : MonoBehaviour {
	
	public enum SOUND_TYPE
	{
		NORMAL,
		LOOP,
		INTERRUPTABLE,
	}
	#region Inspector Variables
	/// <summary>
	/// Keyed by clip name in Start, where a duplicate name makes Dictionary.Add throw.
	/// </summary>
	public AudioClip[] sounds;
	#endregion
	
	#region Private Variables
	
	/// <summary>
	/// Global mute flag set by setMute, separate from the two per-type enabled flags.
	/// </summary>
	bool mute;
	bool soundEnabled = true;
	bool musicEnabled = true;
	
	Dictionary<string, AudioClip> listSound = new Dictionary<string, AudioClip>();
	#endregion
	
	#region Singleton pattern
	private static ZaltevikAudioManager am_Instance = null;
	public static ZaltevikAudioManager instance
	{
		get {
			if (am_Instance == null) {
				am_Instance = FindObjectOfType(typeof(ZaltevikAudioManager)) as ZaltevikAudioManager;
				if (am_Instance == null) {
					Util.showLog("Could not locate an ZaltevikAudioManager object. Creating one...");
					GameObject go = GameObject.Find("UIManager");
					if(go == null)
						go = new GameObject("ZaltevikAudioManager");
					am_Instance = go.AddComponent(typeof(ZaltevikAudioManager)) as ZaltevikAudioManager;
				}
			}
			return am_Instance;
		}
	}
	#endregion
	
	#region Start and Update
	public void Start()
	{
		// The manager and its playing children survive scene loads.
		DontDestroyOnLoad (transform.gameObject);
		
		if(sounds != null)
			for(int i = 0; i<sounds.Length; i++)
				listSound.Add(sounds[i].name, sounds[i]);

		soundEnabled = isSoundEnabled();
		musicEnabled = isMusicEnabled();
	}
	
	#endregion
	
	#region Sound Manager
	public void PlaySound(string _name, SOUND_TYPE _soundType)
	{
		PlaySound(_name, _soundType, 0.5f);
	}
	
	public void PlaySound(string _name, SOUND_TYPE _soundType, float _volume)
	{
		if(!listSound.ContainsKey(_name)){
			Util.showLog("The sound '"+ _name+"' does not exist in the array of AudioController", Util.WARNING);
			return;
		}
		
		// The name is completed with the type tag in the switch, and it must match the format
		// getSoundFromName compares against.
		GameObject go = new GameObject("Audio: "+ _name);
		go.transform.position = transform.position;
		go.transform.parent = transform;
		AudioSource audioSource = go.AddComponent<AudioSource>();
		AudioClip clip = listSound[_name];
		
		audioSource.clip = clip;
		audioSource.volume = _volume;
		audioSource.playOnAwake = false;
		
		switch (_soundType){
			case SOUND_TYPE.NORMAL:
				go.name += "_sound_normal";
				audioSource.mute = !soundEnabled;
				// Normal sounds are removed once the clip length has elapsed.
				Destroy(audioSource.gameObject, clip.length);
				break;
			case SOUND_TYPE.LOOP:
				go.name += "_sound_loop";
				// Loops ignore the volume argument and play at full volume.
				audioSource.volume = 1;
				audioSource.loop = true;
				audioSource.mute = !musicEnabled;
			
				// A second loop with the same name is discarded, and the first one keeps playing.
				if(getSoundFromName(go, SOUND_TYPE.LOOP, _name) != null){
					Destroy(go);
					Util.showLog("The sound "+_name+" already exist as a loop", Util.WARNING);
					return;
				}
				break;
			case SOUND_TYPE.INTERRUPTABLE:
				go.name += "_sound_interruptable";
				audioSource.mute = !soundEnabled;
				
				// An earlier instance of the same interruptable clip is destroyed, so the new one
				// restarts it.
				if(getSoundFromName(go, SOUND_TYPE.INTERRUPTABLE, _name) != null){
					Destroy(getSoundFromName(go, SOUND_TYPE.INTERRUPTABLE, _name));
				}
				Destroy(audioSource.gameObject, clip.length);
				break;
		}
		
		audioSource.Play();
	}
	
	/// <summary>
	/// Skipping _originalGO stops a newly created sound from matching itself, and passing null lets
	/// any child match.
	/// </summary>
	GameObject getSoundFromName(GameObject _originalGO, SOUND_TYPE _soundType, string _name){
		string tag = getTagFromSoundType (_soundType);
			
		for(int i=0; i < gameObject.transform.GetChildCount(); i++)
			if(gameObject.transform.GetChild(i).gameObject != _originalGO && 
				gameObject.transform.GetChild(i).name.Contains(tag) &&
				gameObject.transform.GetChild(i).name.Equals("Audio: "+_name+"_"+tag))
					return gameObject.transform.GetChild(i).gameObject;
		
		return null; 
	}
	
	string getTagFromSoundType(SOUND_TYPE _soundType){
		string tag = string.Empty;
		switch (_soundType){
			case SOUND_TYPE.NORMAL:
				tag = "sound_normal";
				break;
			case SOUND_TYPE.INTERRUPTABLE:
				tag = "sound_interruptable";
				break;
			case SOUND_TYPE.LOOP:
				tag = "sound_loop";
				break;
		}
		return tag;
	}
	
	/// <summary>
	/// Only looping sounds can be stopped by name.
	/// </summary>
	public void DestroySoundFromName(string _name)
	{
		GameObject go;
		go = getSoundFromName(null, SOUND_TYPE.LOOP, _name);
		
		if(go != null)		
			Destroy(go);
	}
	
	public void DestroyAllSounds()
	{
		// Assumes every child has an AudioSource. Unity defers Destroy to the end of the frame, so
		// the child count does not shrink during the loop.
		for(int i=0; i < gameObject.transform.GetChildCount(); i++)
		{
			AudioSource asSource;
			asSource = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			asSource.Stop();
			Destroy(asSource.gameObject);
		}
	}
	
	void MuteAllSoundsOfType(SOUND_TYPE _soundType, bool _shouldMute)
	{
		string tag = getTagFromSoundType(_soundType);
		
		for(int i=0; i < gameObject.transform.GetChildCount(); i++)
			if(gameObject.transform.GetChild(i).name.Contains(tag))
				gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>().mute = _shouldMute;
	}
	
	void MuteAllSounds()
	{
		for(int i=0; i < gameObject.transform.GetChildCount(); i++)
		{
			AudioSource asSource;
			asSource = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			asSource.mute = true;
		}
	}	
	
	void UnMuteAllSounds()
	{
		for(int i=0; i < gameObject.transform.GetChildCount(); i++)
		{
			AudioSource asSource;
			asSource = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			asSource.mute = false;
		}
	}
	
	public void PauseAllSounds()
	{
		for(int i=0; i < gameObject.transform.GetChildCount(); i++)
		{
			AudioSource asSource;
			asSource = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			
			asSource.Pause();
		}
	}
	
	public void UnPauseAllSounds()
	{
		for(int i=0; i < gameObject.transform.GetChildCount(); i++)
		{
			AudioSource asSource;
			asSource = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			
			asSource.Play();
			
			// Mute is re-applied from the type's enabled flag, not from the global mute flag.
			if(gameObject.transform.GetChild(i).gameObject.name.Contains("sound_interruptable") || gameObject.transform.GetChild(i).gameObject.name.Contains("sound_normal")){
				asSource.mute = !soundEnabled;
			}
			else if(gameObject.transform.GetChild(i).gameObject.name.Contains("sound_loop"))
			{
				asSource.mute = !musicEnabled;
			}
		}
	}
	
	/// <summary>
	/// Applies to every child regardless of type or enabled flags.
	/// </summary>
	public void setMute(bool _mute)
	{
		mute = _mute;
		
		if(mute)
			MuteAllSounds();
		else
			UnMuteAllSounds();
	}
	
	public bool isMute()
	{
		return mute;
	}

	public void onSoundButtonPressed()
	{
		soundEnabled = !soundEnabled;
		
		// Stored as 1 or 0, and isSoundEnabled treats a missing key as 1.
		PlayerPrefs.SetInt("GAME_SOUND_ENABLED", (soundEnabled)?1:0);
		
		MuteAllSoundsOfType(SOUND_TYPE.NORMAL, !soundEnabled);
		MuteAllSoundsOfType(SOUND_TYPE.INTERRUPTABLE, !soundEnabled);
	}
	
	public void onMusicButtonPressed()
	{
		musicEnabled = !musicEnabled;
		
		PlayerPrefs.SetInt("GAME_MUSIC_ENABLED", (musicEnabled)?1:0);
		
		// don't make play music when jump from options (es : sound disabled when you pause/unpause jeux)
		if(!ZaltevikPauseManager.isPaused)
			MuteAllSoundsOfType(SOUND_TYPE.LOOP, !musicEnabled);
	}

	public bool isSoundEnabled()
	{
		return (PlayerPrefs.GetInt("GAME_SOUND_ENABLED", 1) == 1);
	}
	
	public bool isMusicEnabled()
	{
		return (PlayerPrefs.GetInt("GAME_MUSIC_ENABLED", 1) == 1);
	}	
	#endregion
}
