/*
 * Wins each game automatically: gameStart launches a coroutine that waits 0.8 seconds, sets three
 * stars and finishes with a win. The camera's CalnelixCutter is disabled on pause and in
 * BEFORE_END mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using zaltevik;

public class GameManager : ZaltevikGameManager 
{
	public override void gameStart()
	{
		StartCoroutine(winFromStart());
	}
	
	IEnumerator winFromStart()
	{
		yield return new WaitForSeconds(0.8f);//time before vitory;
		ZaltevikGameManager.NB_STAR_TAKEN = 3;
		finishGameAndWin();
	}
	
	public override void gameUpdate()
	{
		if(gameMode == GAME_MODE.BEFORE_END)
		{
			Camera.mainCamera.GetComponent<CalnelixCutter>().enabled = false;
		}
	}
	
	public override void onGamePaused()
	{
		Camera.mainCamera.GetComponent<CalnelixCutter> ().enabled = false;
		// Pausing also deactivates the cutter object, while onGameUnPaused only re-enables the
		// component.
		Camera.mainCamera.GetComponent<CalnelixCutter>().cutterObject.active = false;
		
	}
	
	public override void onGameUnPaused()
	{
		Camera.mainCamera.GetComponent<CalnelixCutter> ().enabled = true;
	}
}
