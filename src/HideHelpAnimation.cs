/*
 * Fades the alpha of every child renderer's material. All children start fully transparent, a fade
 * to opaque begins one second later, and a fade back to transparent begins five seconds after
 * that. Each fade is a coroutine that writes one interpolated opacity to all children per frame.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class HideHelpAnimation : MonoBehaviour {

	/**
	 * Animation when character help clicks
	 **/
	IEnumerator Start () {

		setChildrenSpriteOpacity (0);

		// Letters appear progressively
		yield return new WaitForSeconds(1f);

		launchDisplayGameObject (0f, 1f);

		// Letters disappear progressively
		yield return new WaitForSeconds (5f);

		launchDisplayGameObject (1f, 0f);

	}
	
	// Update is called once per frame
	void Update () {
	
		if(ZaltevikGameManager.gameMode.Equals(ZaltevikGameManager.GAME_MODE.BEFORE_END))
		{
			StopAllCoroutines();
			// While the mode stays BEFORE_END, this runs every frame: it stops the timed sequence
			// and any fade, then starts a new fade to 0 from the first child's current alpha, so
			// at least one child must exist.
			launchDisplayGameObject(this.transform.GetChild(0).gameObject.renderer.material.color.a, 0f);
		}
	
	}

	public void launchDisplayGameObject(float _opacityStart, float _opacityEnd)
	{
		StartCoroutine(displayGameObject(_opacityStart, _opacityEnd));
	}

	public IEnumerator displayGameObject(float _opacityStart, float _opacityEnd)
	{
		Interpolator interpo = new LinearInterpolator (1.5f, _opacityStart, _opacityEnd, null);
		while (!interpo.isFinished()) {
			setChildrenSpriteOpacity(interpo.getValueAsFloat());
			yield return 0;
		}
	}

	private void setChildrenSpriteOpacity(float _opacity)
	{
		for(int i = 0 ; i < this.transform.GetChildCount() ; i++)
		{
			Color color = this.transform.GetChild(i).gameObject.renderer.material.color;
			color.a = _opacity;
			
			this.transform.GetChild(i).gameObject.transform.renderer.material.color = color;
		}
	}
}
