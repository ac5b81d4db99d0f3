/*
 * Base class for easing curves. step runs from 0 toward 1 as frame time builds up, a subclass
 * turns step into interpolatedValue, and one of three range mappers scales that value into a
 * float, Vector2 or Vector3 between start and end. Callers advance it by calling isFinished once
 * per frame, then read the value with the getter that matches the constructor they used. The other
 * two mappers stay null.
 */
using UnityEngine;

namespace zaltevik
{
public abstract class Interpolator
{
	public delegate void OnFinished();

	protected float step;
	protected float speed;
	protected float interpolatedValue;
	protected OnFinished cbOnFinished;

	private FloatInterpolator floatInterpolator;
	private Vector2Interpolator vector2Interpolator;
	private Vector3Interpolator vector3Interpolator;

	public Interpolator()
	{
	}

	public Interpolator(float _speed, OnFinished _cb)
	{
		// _speed is a duration in seconds: with _speed 2, speed is 0.5, and step reaches 1 after
		// about two seconds of Time.deltaTime.
		speed = 1f / _speed;
		cbOnFinished = _cb;
		step = 0f;
	}

	public void computeNextValue()
	{
		step += speed * Time.deltaTime;
		computeNextInterpolatedValue();
	}

	public virtual void computeNextInterpolatedValue()
	{
	}

	public virtual void reset()
	{
		step = 0f;
	}

	public virtual bool isFinished()
	{
		bool tOverstep = (step + speed * Time.deltaTime > 1);
		bool tFinished = (step >= 1);

		if (tFinished && cbOnFinished != null)
		{
			cbOnFinished();
		}
		else if (tOverstep)
		{
			// Clamps the last advance to exactly 1 so the final value lands on end. At step 0.99
			// with a 0.02 advance, step becomes 1 here, and the next call reports finished.
			step = 1;
			computeNextInterpolatedValue();
		}
		else
		{
			computeNextValue();
		}
		return tFinished;
	}

	public float getInterpolatedValue()
	{
		return interpolatedValue;
	}

	/**
	 * INTERPOLATOR PARAMETERS
	 */

	protected void defineFloatInterpolator(float _start, float _end)
	{
		floatInterpolator = new FloatInterpolator(_start, _end, this);
	}

	protected void defineVector2Interpolator(Vector2 _start, Vector2 _end)
	{
		vector2Interpolator = new Vector2Interpolator(_start, _end, this);
	}

	protected void defineVector3Interpolator(Vector3 _start, Vector3 _end)
	{
		vector3Interpolator = new Vector3Interpolator(_start, _end, this);
	}

	public float getValueAsFloat()
	{
		return floatInterpolator.getNextValue();
	}

	public Vector2 getValueAsVector2()
	{
		return vector2Interpolator.getNextValue();
	}

	public Vector3 getValueAsVector3()
	{
		return vector3Interpolator.getNextValue();
	}

	public float getStep()
	{
		return step;
	}
}
}
