/*
 * Maps the owning interpolator's current value onto a Vector2 range, component by component, as
 * start + value*(end - start). It reads the value afresh on each call.
 */
using UnityEngine;

namespace zaltevik
{
public class Vector2Interpolator
{
	private Vector2 start;
	private Vector2 delta;
	private Interpolator interpo;

	public Vector2Interpolator()
	{
	}

	public Vector2Interpolator(Vector2 _start, Vector2 _end, Interpolator _interpo)
	{
		start = _start;
		delta = _end - _start;
		interpo = _interpo;
	}

	public Vector2 getNextValue()
	{
		return start + (interpo.getInterpolatedValue() * delta);
	}
}
}
