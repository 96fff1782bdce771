/*
 * Builds a spline with five dots after an engine reset, then checks that the computed positions
 * run from the origin to (1, 0, 1), are evenly spaced, and are copied onto the dot objects.
 */
using Curves;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BSplineTests
	{
		[Fact]
		public void DotsAreSpacedEvenlyAlongTheCurveBetweenTheControlVertices()
		{
			Engine.Reset();
			BSpline spline = BSpline.NewInstance();
			spline.dotObject = new GameObject("Dot");
			spline.numLineDots = 5;

			spline.CreateDots();

			Vector3[] dots = spline.positionsOnCurve;
			Assert.Equal(5, dots.Length);
			Assert.True(Vector3.Distance(dots[0], Vector3.zero) < 0.01f);
			Assert.True(Vector3.Distance(dots[2], new Vector3(0.5f, 0f, 0.5f)) < 0.02f);
			Assert.True(Vector3.Distance(dots[4], new Vector3(1f, 0f, 1f)) < 0.01f);
			float first = Vector3.Distance(dots[0], dots[1]);
			// Each later gap must stay within 10% of the first one: a first gap of 0.35 allows
			// 0.315 to 0.385.
			for (int i = 1; i < 4; i++)
			{
				Assert.InRange(Vector3.Distance(dots[i], dots[i + 1]), first * 0.9f, first * 1.1f);
			}
			// Assert.Equal goes through Vector3.Equals, which needs exact component equality, not
			// the 1E-05 tolerance of ==.
			Assert.Equal(dots[3], spline.dotsOnCurve[3].transform.position);
		}
	}
}
