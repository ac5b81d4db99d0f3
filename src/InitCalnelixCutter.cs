/*
 * Performs one scripted cut when the scene starts, between fixed mouse down and up points, with
 * the cutter object active only for that call.
 */
using UnityEngine;

public class InitCalnelixCutter : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Camera.mainCamera.GetComponent<CalnelixCutter>().cutterObject.active = true;
		Camera.mainCamera.GetComponent<CalnelixCutter>().setMouseUpAndDownPosition(new Vector3(-2.3f,-2.7f,-20),new Vector3(2.6f,3.1f,-20));
		Camera.mainCamera.GetComponent<CalnelixCutter>().tryToSplitObject ();
		Camera.mainCamera.GetComponent<CalnelixCutter>().cutterObject.active = false;
		// Removes the CutterInit object once the cut is done.
		Destroy (GameObject.Find("CutterInit"));
		
	}

	// Update is called once per frame
	void Update () {					

	}
}
