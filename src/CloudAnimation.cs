using UnityEngine;

/// <summary>
/// Drifts a sprite horizontally, reversing direction every 3.5 seconds with a fresh random speed.
/// </summary>
public class CloudAnimation : MonoBehaviour {
	private float speed; // speed of the sprite

	private float initialTime; // the initial time at the beginning

	// Use this for initialization
	void Start () {
		initialTime = Time.realtimeSinceStartup;
		// Magnitude lies between 0.2 and 0.5 units per second.
		speed = Random.Range(0.2F, 0.5F);

		// one chance over two, the sprite is going on the left on the beginning
		if(Random.Range(-1, 1) < 0)
		{
			speed = speed * -1;
		}

	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (new Vector3(speed * Time.deltaTime, 0, 0));

		// change of direction every 3.5 seconds
		if(Time.realtimeSinceStartup - initialTime >= 3.5f)
		{
			initialTime = Time.realtimeSinceStartup;
			// Flips the sign of the current direction and picks a new magnitude; for example speed
			// 0.3 becomes something between -0.5 and -0.2.
			speed = ((speed > 0) ? -1 : 1) * Random.Range(0.2F, 0.5F);

		}
	}
}
