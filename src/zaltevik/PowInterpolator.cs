/*
 * Eases by raising step to a fixed power. With a power above 1, the mapped value starts slowly and
 * speeds up; with a power below 1, it starts fast and slows down, so step 0.5 with power 0.5 gives
 * about 0.707.
 */
using UnityEngine;

namespace zaltevik
{
public class PowInterpolator : Interpolator
{
	private float pow;

	public PowInterpolator()
	{
	}

	public PowInterpolator(float _speed, float _start, float _end, float _pow, OnFinished _cb)
	: base(_speed, _cb)
	{
		initPowInterpolator(_pow);
		defineFloatInterpolator(_start, _end);
	}

	public PowInterpolator(float _speed, Vector2 _start, Vector2 _end, float _pow, OnFinished _cb)
	: base(_speed, _cb)
	{
		initPowInterpolator(_pow);
		defineVector2Interpolator(_start, _end);
	}

	public PowInterpolator(float _speed, Vector3 _start, Vector3 _end, float _pow, OnFinished _cb)
	: base(_speed, _cb)
	{
		initPowInterpolator(_pow);
		defineVector3Interpolator(_start, _end);
	}

	private void initPowInterpolator(float _pow)
	{
		pow = _pow;
	}

	public override void computeNextInterpolatedValue()
	{
		// Squaring by multiplication avoids Mathf.Pow for the common power of 2. With power 3,
		// step 0.5 gives 0.125 through Mathf.Pow.
		if (pow == 2)
		{
			interpolatedValue = step * step;
		}
		else
		{
			interpolatedValue = Mathf.Pow(step, pow);
		}
	}
}
}
