using UnityEngine;
using System.Collections;
using zaltevik;

/// <summary>
/// Moves the sprite 0.5 units down over 2 seconds, then back up, alternating forever.
/// </summary>
public class SpiderAnimation : MonoBehaviour {

	private float deltaPosition; // the delta for the movement

	// Use this for initialization
	void Start () {

		deltaPosition = -0.5f; // the spider is going page down

		StartCoroutine(spiderMovement(this.transform.position.y, this.transform.position.y + deltaPosition));

	}

	/**
	 * The current interpolation (linear) to simulate the movement
	 **/
	private IEnumerator spiderMovement(float _start, float _end)
	{
		Interpolator interpo = new LinearInterpolator(2f, _start, _end, null);
		
		while(!interpo.isFinished())
		{
			transform.position  = new Vector3(transform.position.x, interpo.getValueAsFloat(), transform.position.z) ;
			yield return null;
		}

		deltaPosition *= -1;

		// Each leg starts from the current position, so small overshoots carry over into the next
		// leg.
		StartCoroutine(spiderMovement(this.transform.position.y, this.transform.position.y + deltaPosition));
	}
}
