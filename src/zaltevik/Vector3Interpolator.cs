/*
 * Maps the owning interpolator's current value onto a Vector3 range, component by component, as
 * start + value*(end - start). It reads the value afresh on each call.
 */
using UnityEngine;

namespace zaltevik
{
public class Vector3Interpolator
{
	private Vector3 start;
	private Vector3 delta;
	private Interpolator interpo;

	public Vector3Interpolator()
	{
	}

	public Vector3Interpolator(Vector3 _start, Vector3 _end, Interpolator _interpo)
	{
		start = _start;
		delta = _end - _start;
		interpo = _interpo;
	}

	public Vector3 getNextValue()
	{
		return start + (interpo.getInterpolatedValue() * delta);
	}
}
}
