/*
 * Static geometry helpers. They evaluate Bezier curves by repeated interpolation, apply easing,
 * measure angles in the plane, pick random flat directions, test visibility against the main
 * camera and convert to int with saturation.
 */
using UnityEngine;
using System;

namespace Common.Util
{
	public class MathUtil
	{
		static public Vector3 QuadraticBezier( Vector3 a, Vector3 b, Vector3 c, float t )
		{
			t = Mathf.Clamp01( t );
			Vector3 ab = Vector3.Lerp( a, b, t );
			Vector3 bc = Vector3.Lerp( b, c, t );
			return Vector3.Lerp( ab, bc, t );
		}
		static public Vector3 CubicBezier( Vector3 startPt, Vector3 startControlPt, Vector3 endControlPt, Vector3 endPt, float t )
		{
			t = Mathf.Clamp01( t );
			// De Casteljau evaluation uses three first-level lerps, two second-level lerps and one
			// final lerp. With points 0, 0, 1, 1 and t=0.5, the steps give 0.25 and 0.75, then
			// 0.5.
			Vector3 p01 = Vector3.Lerp( startControlPt, endControlPt, t );
			Vector3 p0 = Vector3.Lerp( startPt, startControlPt, t );
			Vector3 p1 = Vector3.Lerp( endControlPt, endPt, t );
			Vector3 m1 = Vector3.Lerp( p0, p01, t );
			Vector3 m2 = Vector3.Lerp( p01, p1, t );
			return Vector3.Lerp( m1, m2, t );
		}

		static public float CosineEase( float x )
		{
			// Don't bother clamping because this function is meant to evaluate part of a bezier curve
			// either for a lerp or a spline, which is clamped itself
			return ( 0.5f - Mathf.Cos( x * Mathf.PI * 2 ) * 0.5f );
		}	

		static public float Angle360( Vector2 from, Vector2 to )
		{
			float f = Vector2.Angle( from, to );
			// This is the z of the 2D cross product. When it is negative the turn is clockwise and
			// the angle is mirrored into 180–360, so (1,0) to (0,-1) gives 270.
			float f2 = from.x * to.y - from.y * to.x;
			if ( f2 < 0f )
			{
				f = 360f - f;
			}
			return f;
		}

		static public float SignedAngle( Vector2 from, Vector2 to )
		{
			float f = Vector2.Angle( from, to );
			float f2 = from.x * to.y - from.y * to.x;
			if ( f2 > 0f )
			{
				f = -f;
			}
			return f;
		}

		static public Vector2 FlattenToXZ( Vector3 givenVector )
		{
			return new Vector2( givenVector.x, givenVector.z );
		}

		static public Vector3 RandomFlatDirection()
		{
			float random = UnityEngine.Random.Range( 0f, 6.283f );
			return new Vector3( -Mathf.Sin( random ), 0, Mathf.Cos( random ) );
		}

		static public Vector3 RandomPointInCircle()
		{
			// Scaling by the square root of a uniform value spreads the points evenly over the
			// area of the unit disc.
			return MathUtil.RandomFlatDirection() * Mathf.Pow( UnityEngine.Random.value, 0.5f );
		}

		//	Assumes Camera.Main
		static public bool IsInCameraView( Vector3 givenPoint )
		{
			Camera theCamera = Camera.main;
			if ( theCamera == null )
			{
				return false;
			}

			Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes( theCamera );

			Bounds objectBounds = new Bounds( givenPoint, Vector3.one * 1e-3f );

			return GeometryUtility.TestPlanesAABB( frustumPlanes, objectBounds );
		}

		static public int ClampToInt( long givenLong )
		{
			// Values outside the int range saturate instead of wrapping, so 3,000,000,000 returns
			// 2,147,483,647.
			if ( givenLong <= int.MinValue )
			{
				return int.MinValue;
			}
			else if ( givenLong >= int.MaxValue )
			{
				return int.MaxValue;
			}
			else
			{
				return (int)givenLong;
			}
		}
		
		static public int ClampToInt( double givenDouble )
		{
			if ( givenDouble <= int.MinValue )
			{
				return int.MinValue;
			}
			else if ( givenDouble >= int.MaxValue )
			{
				return int.MaxValue;
			}
			else
			{
				return (int)givenDouble;
			}
		}
	}
}
