/*
 * Eases linearly: the interpolated value is step itself, so the mapped value moves from start to
 * end at a constant rate over the given duration. Through the base class's clamp, it ends exactly
 * on end.
 */
using UnityEngine;

namespace zaltevik
{
public class LinearInterpolator : Interpolator
{
	public LinearInterpolator()
	{
	}

	public LinearInterpolator(float _speed, float _start, float _end)
	: this(_speed, _start, _end, null)
	{
	}

	public LinearInterpolator(float _speed, float _start, float _end, OnFinished _cb)
	: base(_speed, _cb)
	{
		defineFloatInterpolator(_start, _end);
	}

	public LinearInterpolator(float _speed, Vector2 _start, Vector2 _end, OnFinished _cb)
	: base(_speed, _cb)
	{
		defineVector2Interpolator(_start, _end);
	}

	public LinearInterpolator(float _speed, Vector3 _start, Vector3 _end, OnFinished _cb)
	: base(_speed, _cb)
	{
		defineVector3Interpolator(_start, _end);
	}

	public override void computeNextInterpolatedValue()
	{
		interpolatedValue = step;
	}
}
}
