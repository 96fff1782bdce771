/*
 * Warps a sprite's quad after NGUI fills its vertices. Up to four corner offsets move the corners,
 * and every vertex is remapped with a QuadUtil matrix built from the original and moved corners.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.ObjectManager;

[ExecuteInEditMode]
public class DistortSprite : MonoBehaviour {

	public UISprite	sprite;
	public List<Vector2> offsets;

	// Use this for initialization
	void Awake ()
	{
		sprite = GetComponent<UISprite>();
		// Removing before adding keeps a single subscription if Awake runs again in edit mode.
		sprite.onPostFill -= OnPostFill;
		sprite.onPostFill += OnPostFill;
	}

	void OnPostFill(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		List<Vector2> originalVertex = new List<Vector2>();
		// Corners go in the order bottom-left, top-left, top-right, bottom-right: x and y are the
		// left and bottom edges, z and w the right and top. The offsets list is indexed in that
		// same order.
		originalVertex.Add(new Vector2(widget.drawingDimensions.x, widget.drawingDimensions.y));
		originalVertex.Add(new Vector2(widget.drawingDimensions.x, widget.drawingDimensions.w));
		originalVertex.Add(new Vector2(widget.drawingDimensions.z, widget.drawingDimensions.w));
		originalVertex.Add(new Vector2(widget.drawingDimensions.z, widget.drawingDimensions.y));

		List<Vector2> distorted = new List<Vector2>();
		int count = 0;
		foreach(Vector2 vertex in originalVertex)
		{
			// Missing offsets count as zero. With only two offsets, the bottom-left and top-left
			// corners move and the right corners stay put.
			distorted.Add(OffsetVector(vertex, offsets.Count > count ? offsets[count] : Vector2.zero));
			count++;
		}

		float [,] distortMatrix = Common.Util.QuadUtil.ComputeDistortionMatrix(originalVertex, distorted);

		// Every vertex in the buffer is replaced, not just those from bufferOffset onward.
		for( int i = 0; i < verts.size; i++ )
		{
			verts[i] = Common.Util.QuadUtil.ComputeNewVert(distortMatrix, verts[i]);
		}
	}
	
	Vector2 OffsetVector(Vector2 v, Vector2 offset)
	{
		return v + offset;
	}

	void OnDestroy()
	{
		sprite.onPostFill -= OnPostFill;
	}
}
