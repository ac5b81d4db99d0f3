/*
 * The instance getter finds the component in the scene or attaches one to the UIManager object, or
 * to a new object when that is missing. TrackEvent passes its four arguments unchanged to
 * ZaltevikWrapper.trackEvent.
 */
using UnityEngine;
using zaltevik;

/// <summary>
/// Thin singleton forwarding analytics events to ZaltevikWrapper.
/// </summary>
public class ZaltevikAnalyticsManager : MonoBehaviour {
	
	#region Analytics
	private static ZaltevikAnalyticsManager an_Instance = null;
	public static ZaltevikAnalyticsManager instance {
		get {
			if (an_Instance == null) {
				an_Instance = FindObjectOfType(typeof(ZaltevikAnalyticsManager)) as ZaltevikAnalyticsManager;
				if (an_Instance == null) {
					Util.showLog("Could not locate an ZaltevikAnalyticsManager object. Creating one...");
					GameObject go = GameObject.Find("UIManager");
					if(go == null)
						go = new GameObject("ZaltevikAnalyticsManager");
					an_Instance = go.AddComponent(typeof(ZaltevikAnalyticsManager)) as ZaltevikAnalyticsManager;
				}
			}
			return an_Instance;
		}
	}
	
	public void TrackEvent(string _category, string _action, string _label, int _val) {
		ZaltevikWrapper.getInstance().trackEvent(_category,_action,_label,_val);
	}
	#endregion
}
