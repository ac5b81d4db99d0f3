using UnityEngine;
using System.Collections;

/// <summary>
/// Logging switch and small helpers shared by the framework's managers.
/// </summary>
public static class Util
{
	public static bool displayLogs = true;
	public const int WARNING = 1;
	public const int ERROR = 2;

	public static void showLog(string _message)
	{
		showLog(_message, 0);
	}

	/// <summary>
	/// Nothing is printed once displayLogs is off; the level picks the Debug call.
	/// </summary>
	public static void showLog(string _message, int _level)
	{
		if(!displayLogs)
			return;

		if(_level == WARNING)
			Debug.LogWarning(_message);
		else if(_level == ERROR)
			Debug.LogError(_message);
		else
			Debug.Log(_message);
	}

	/// <summary>
	/// Waits real time, so it still ends while Time.timeScale is 0.
	/// </summary>
	public static IEnumerator WaitForSecRealtime(float _seconds)
	{
		float startTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - startTime < _seconds)
		{
			yield return null;
		}
	}
}
