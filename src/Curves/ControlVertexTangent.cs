using UnityEngine;

namespace Curves
{
	/// <summary>
	/// A tangent handle of a ControlVertex (its leftT and rightT).
	/// </summary>
	[ExecuteInEditMode]
	public class ControlVertexTangent : MonoBehaviour
	{
		public float gizmoSize = 0.5f;
		public bool showGizmos = true;
		public bool lockY = true;
	}
}
