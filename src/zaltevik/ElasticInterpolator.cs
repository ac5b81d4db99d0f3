/*
 * Produces a value that starts at 0, overshoots and swings around 1 with shrinking swings, then
 * snaps to 1. The base class advances step each frame, and computeNextInterpolatedValue turns it
 * into 1 + sin(omega*step - π/2) * e^(-damping*step), which is 0 at step 0. Unlike the base class,
 * it finishes when the decay factor drops below 0.005, not when step reaches 1.
 */
using UnityEngine;

namespace zaltevik
{
public class ElasticInterpolator : Interpolator
{
	private float X0 = 1;
	private float damping;
	private float omega;
	private float phase = -Mathf.PI / 2f;
	private float attenuation = 1;
	private float deltaAttenuation = 0.005f;

	public ElasticInterpolator()
	{

	}

	public ElasticInterpolator(float _speed, float _start, float _end, float _damping, float _omega, OnFinished _cb)
	: base(_speed, _cb)
	{
		initElasticInterpolator(_damping, _omega);
		defineFloatInterpolator(_start, _end);
	}

	public ElasticInterpolator(float _speed, Vector2 _start, Vector2 _end, float _damping, float _omega)
	: this(_speed, _start, _end, _damping, _omega, null)
	{
	}

	public ElasticInterpolator(float _speed, Vector2 _start, Vector2 _end, float _damping, float _omega, OnFinished _cb)
	: base(_speed, _cb)
	{
		initElasticInterpolator(_damping, _omega);
		defineVector2Interpolator(_start, _end);
	}

	public ElasticInterpolator(float _speed, Vector3 _start, Vector3 _end, float _damping, float _omega, OnFinished _cb)
	: base(_speed, _cb)
	{
		initElasticInterpolator(_damping, _omega);
		defineVector3Interpolator(_start, _end);
	}

	private void initElasticInterpolator(float _damping, float _omega)
	{
		damping = _damping;
		omega = _omega;
	}

	public override void computeNextInterpolatedValue()
	{
		attenuation = Mathf.Exp(-damping * step);
		interpolatedValue = X0 * (1f + Mathf.Sin(omega * step + phase) * attenuation);
		// The threshold is crossed once damping*step exceeds ln(200), about 5.3. With damping 5
		// that happens near step 1.06, so the run can last longer than the base duration.
		if (attenuation < deltaAttenuation)
		{
			interpolatedValue = 1;
		}
	}

	public override void reset()
	{
		// attenuation is reset too, otherwise isFinished would report true at once on the next
		// run.
		step = 0f;
		attenuation = 1f;
	}

	public override bool isFinished()
	{
		bool tFinished = (attenuation < deltaAttenuation);
		
		if (tFinished && cbOnFinished != null)
		{
			cbOnFinished();
		}
		else
		{
			computeNextValue();
		}
		return tFinished;
	}
}
}
