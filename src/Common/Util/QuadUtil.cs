using System.Collections.Generic;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// Projective distortion of a quad: the 3x3 matrix that maps four corners onto four others,
	/// and its application to a vertex (DistortSprite).
	/// </summary>
	public static class QuadUtil
	{
		/// <summary>
		/// Solves the homography taking each original corner to its distorted one (four each).
		/// </summary>
		public static float[,] ComputeDistortionMatrix(List<Vector2> original, List<Vector2> distorted)
		{
			// Unknowns h0..h7 (h8 = 1): x' = (h0 x + h1 y + h2) / (h6 x + h7 y + 1), y' likewise
			// with h3..h5.
			double[,] a = new double[8, 9];
			for (int i = 0; i < 4; i++)
			{
				double x = original[i].x, y = original[i].y, u = distorted[i].x, v = distorted[i].y;
				int r = i * 2;
				a[r, 0] = x; a[r, 1] = y; a[r, 2] = 1; a[r, 6] = -x * u; a[r, 7] = -y * u; a[r, 8] = u;
				a[r + 1, 3] = x; a[r + 1, 4] = y; a[r + 1, 5] = 1; a[r + 1, 6] = -x * v; a[r + 1, 7] = -y * v; a[r + 1, 8] = v;
			}
			// Gauss-Jordan elimination with partial pivoting.
			for (int col = 0; col < 8; col++)
			{
				int pivot = col;
				for (int r = col + 1; r < 8; r++)
				{
					if (System.Math.Abs(a[r, col]) > System.Math.Abs(a[pivot, col]))
						pivot = r;
				}
				for (int c = 0; c < 9; c++)
				{
					double t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t;
				}
				double p = a[col, col];
				for (int c = 0; c < 9; c++)
					a[col, c] /= p;
				for (int r = 0; r < 8; r++)
				{
					if (r == col)
						continue;
					double f = a[r, col];
					for (int c = 0; c < 9; c++)
						a[r, c] -= f * a[col, c];
				}
			}
			return new float[,]
			{
				{ (float)a[0, 8], (float)a[1, 8], (float)a[2, 8] },
				{ (float)a[3, 8], (float)a[4, 8], (float)a[5, 8] },
				{ (float)a[6, 8], (float)a[7, 8], 1f }
			};
		}

		/// <summary>
		/// Maps the vertex's x and y through the matrix; z is kept.
		/// </summary>
		public static Vector3 ComputeNewVert(float[,] m, Vector3 vert)
		{
			float w = m[2, 0] * vert.x + m[2, 1] * vert.y + m[2, 2];
			float x = (m[0, 0] * vert.x + m[0, 1] * vert.y + m[0, 2]) / w;
			float y = (m[1, 0] * vert.x + m[1, 1] * vert.y + m[1, 2]) / w;
			return new Vector3(x, y, vert.z);
		}
	}
}
