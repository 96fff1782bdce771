using UnityEngine;

namespace Curves
{
	/// <summary>
	/// A control vertex of a BSpline: the "CV" prefab, whose two tangent handles are its children.
	/// The curve runs from each CV through its right tangent and the next CV's left tangent.
	/// </summary>
	[ExecuteInEditMode]
	public class ControlVertex : MonoBehaviour
	{
		public BSpline spline;
		public ControlVertexTangent leftT;
		public ControlVertexTangent rightT;

		/// <summary>The object placed on this CV by BSpline.PlaceOnCVs.</summary>
		public GameObject stickToCV;

		public float gizmoSize = 0.5f;
		public bool showGizmos = true;
		public bool lockY = true;
	}
}
