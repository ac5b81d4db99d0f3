/*
 * Drives a collectible star. At start it may attach a lens-flare child whose brightness pulses
 * between min and max in an endless loop, beginning after a random delay. When a trigger collider
 * enters and checkStarCollision accepts it, the star counts once toward the static NB_STAR_TAKEN
 * and plays a sound. It then stops the pulse, fades its flare and material alpha, and lets its
 * particle children play out. Start calls initLensFlare before reading the flare settings, so a
 * subclass can set them there.
 */
using UnityEngine;
using System.Collections;
using zaltevik;
 
public class ZaltevikStarScript : MonoBehaviour
{
	public Flare mFlare = null;
	
	private LensFlare mLensFlare = null;
	/// <summary>
	/// Set on collection so later trigger entries are ignored.
	/// </summary>
	private bool hasStarBeenUsed = false;
	private float brightnessDuration = 1.5f;
	private float minBrightness = 0.7f;
	private float maxBrightness = 1.1f;
	private Color lensFlareColor;
	private bool shouldUseFlare = true;
	
	public void setLensBrightnessDuration(float _lensBrightnessDuration)
	{
		brightnessDuration = _lensBrightnessDuration;
	}
	
	public void setMinLensBrightness(float _minBrightness)
	{
		minBrightness = _minBrightness;
	}
	
	public void setMaxLensBrightness(float _maxBrightness)
	{
		maxBrightness = _maxBrightness;
	}
	
	public void setLensFlareColor(Color _color)
	{
		lensFlareColor = _color;
	}
	
	public void useFlare(bool _shouldUseFlare)
	{
		shouldUseFlare = _shouldUseFlare;
	}
	
	public virtual void initLensFlare()
	{
		
	}

	IEnumerator Start()
	{
		// reduceStarOpacity writes alpha through material.color, which needs a _Color property.
		if(!renderer.material.HasProperty("_Color"))
			Util.showLog("Your stars should have the shader Transparent/Diffuse", Util.WARNING);

		initLensFlare();
		
		if(shouldUseFlare)
		{
			GameObject flareGO = new GameObject();
			flareGO.transform.parent = transform;
			// Offsets the flare one unit along z toward the camera: +1 when the camera's z is
			// greater than the star's, -1 otherwise.
			flareGO.transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z + ((Camera.mainCamera.transform.position.z > transform.position.z)?1.0f:-1.0f));
			flareGO.name = "Flare";
			mLensFlare = flareGO.AddComponent<LensFlare>();
			mLensFlare.flare = mFlare;
			mLensFlare.color = lensFlareColor;
			mLensFlare.brightness = minBrightness;

			// The random 0.5 to 3 s delay puts stars that start together out of step.
			yield return new WaitForSeconds(Random.Range(0.5f,3.0f));
			StartCoroutine("displayLensFlare");
		}
	}
	
	/// <summary>
	/// Each cycle goes min to max, holds for a random 0 to 1.5 s, goes max to min, then starts a
	/// new cycle.
	/// </summary>
	IEnumerator displayLensFlare()
	{
		Interpolator interpo = new LinearInterpolator(brightnessDuration,minBrightness,maxBrightness);
		while (!interpo.isFinished())
		{
			mLensFlare.brightness = interpo.getValueAsFloat();
			yield return 0;
		}
		yield return new WaitForSeconds(Random.Range(0.0f,1.5f));
		interpo = new LinearInterpolator(brightnessDuration,maxBrightness,minBrightness);
		while (!interpo.isFinished())
		{
			mLensFlare.brightness = interpo.getValueAsFloat();
			yield return 0;
		}
		StartCoroutine("displayLensFlare");
	}
	
	public virtual bool checkStarCollision(Collider other)
	{
		return false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(hasStarBeenUsed)
			return;
		
		if(checkStarCollision(other))
		{
			ZaltevikAudioManager.instance.PlaySound("game_star", ZaltevikAudioManager.SOUND_TYPE.NORMAL, 1.0f);
			ZaltevikGameManager.instance.GetComponent<ZaltevikGameGUIManager>().StartUpdateStarTexture();

			ZaltevikGameManager.NB_STAR_TAKEN++;
			
			hasStarBeenUsed = true;
			// Also ends Start if it is still waiting, so the pulse never begins.
			StopAllCoroutines();
			// A star set not to use a flare has none to hide.
			if(mLensFlare != null)
				StartCoroutine("hideLensFlare");
			StartCoroutine(reduceStarOpacity());
			
			// Turns on the particle renderers of the child objects that have one.
			for(int i=0;i<gameObject.transform.GetChildCount();i++)
			{
				if(gameObject.transform.GetChild(i).GetComponent<ParticleRenderer>())
				{
					gameObject.transform.GetChild(i).GetComponent<ParticleRenderer>().enabled = true;
				}
			}
		}
	}
	
	IEnumerator hideLensFlare()
	{
		// Fades from the current brightness, not from max, to 0 over 0.5 s.
		Interpolator interpo = new LinearInterpolator(0.5f,mLensFlare.brightness,0);
		while (!interpo.isFinished())
		{
			mLensFlare.brightness = interpo.getValueAsFloat();
			yield return 0;
		}
	}
	
	IEnumerator reduceStarOpacity()
	{
		Interpolator interpo = new LinearInterpolator(0.5f,1.0f,0.0f);
		while (!interpo.isFinished())
		{
			Color color = gameObject.renderer.material.color;
			color.a = interpo.getValueAsFloat();
			gameObject.transform.renderer.material.color = color;
			yield return 0;
		}
		
		// After the fade, caps particle energy at 1 and stops emission, so the remaining particles
		// expire.
		for(int i=0;i<gameObject.transform.GetChildCount();i++)
		{
			if(gameObject.transform.GetChild(i).GetComponent<ParticleAnimator>())
			{
				gameObject.transform.GetChild(i).GetComponent<ParticleEmitter>().minEnergy = 1.0f;
				gameObject.transform.GetChild(i).GetComponent<ParticleEmitter>().maxEnergy = 1.0f;
				gameObject.transform.GetChild(i).GetComponent<ParticleEmitter>().emit = false;
			}
		}
	}
}
