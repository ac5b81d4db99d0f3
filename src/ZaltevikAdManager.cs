/*
 * Drives a single banner ad through ZaltevikWrapper, created at the bottom-right by GenerateAd.
 * ShowAd keeps the banner up. ShowTimedAd shows it for timedAdDuration seconds only on screens 480
 * pixels tall or less, and otherwise just calls ShowAd. Show and hide both stop a running timed
 * coroutine so its delayed hide cannot override them.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class ZaltevikAdManager : MonoBehaviour
{
	private float timedAdDuration = 5f;
	
	private static ZaltevikAdManager ad_Instance = null;
	public static ZaltevikAdManager instance {
		get {
			if (ad_Instance == null) {
				ad_Instance = FindObjectOfType(typeof(ZaltevikAdManager)) as ZaltevikAdManager;
				if (ad_Instance == null) {
					Util.showLog("Could not locate an ZaltevikAdManager object. Creating one...");
					GameObject go = GameObject.Find("UIManager");
					if(go == null)
						go = new GameObject("ZaltevikAdManager");
					ad_Instance = go.AddComponent(typeof(ZaltevikAdManager)) as ZaltevikAdManager;
				}
			}
			return ad_Instance;
		}
	}
	
	public void GenerateAd(){
		
		ZaltevikWrapper.getInstance().createBanner(ZaltevikWrapper.ANDROID_BANNER, ZaltevikWrapper.ANDROID_AD_BOTTOM | ZaltevikWrapper.ANDROID_AD_RIGHT);
	}
	
	public void ShowAd(){
		StopCoroutine("showTimedAd");
		ZaltevikWrapper.getInstance().showBanner();
	}
	
	private void HideAd(){
		StopCoroutine("showTimedAd");
		ZaltevikWrapper.getInstance().hideBanner();
	}
	
	public void ShowTimedAd(){
		
		if(Screen.height <= 480){
			// Started by name so that StopCoroutine("showTimedAd") in ShowAd and HideAd can cancel
			// it.
			StartCoroutine("showTimedAd");
		}else
			ShowAd();
	}
	
	IEnumerator showTimedAd(){		
		ZaltevikWrapper.getInstance().showBanner();
		yield return new WaitForSeconds(timedAdDuration);
		
		ZaltevikWrapper.getInstance().hideBanner();
	}
}
