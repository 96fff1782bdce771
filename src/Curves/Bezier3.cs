using UnityEngine;

namespace Curves
{
	/// <summary>
	/// The cubic Bezier curve. t is not clamped, so a t just over 1 extrapolates past the end
	/// point (BSpline relies on that for the last dot's facing).
	/// </summary>
	public static class Bezier3
	{
		public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			float u = 1f - t;
			return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
		}
	}
}
