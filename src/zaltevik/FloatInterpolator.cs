/*
 * Maps the owning interpolator's current value onto a float range as start + value*(end - start).
 * With start 10, end 30 and value 0.5 it returns 20, and an elastic value above 1 overshoots past
 * end.
 */
using UnityEngine;

namespace zaltevik
{
public class FloatInterpolator
{
	private float start;
	private float delta;
	private Interpolator interpo;

	public FloatInterpolator()
	{
	}

	public FloatInterpolator(float _start, float _end, Interpolator _interpo)
	{
		start = _start;
		delta = _end - _start;
		interpo = _interpo;
	}

	public float getNextValue()
	{
		return start + (interpo.getInterpolatedValue() * delta);
	}
}
}
