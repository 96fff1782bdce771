/*
 * Remembers a UIRect's relative and absolute anchor values, then either puts them back or
 * reapplies them shifted by a pixel offset. CaptureAnchors has to run first; otherwise the other
 * two methods apply the arrays' default zeros.
 */
using UnityEngine;

namespace Common.UI.NGUI
{
	public class AnchorData
	{
		/// <summary>
		/// Both arrays are indexed left, right, bottom, top in every method.
		/// </summary>
		int[] anchorsAbsolute = new int[4];
		float[] anchorsRelative = new float[4];


		// Use this for initialization
		public AnchorData ()
		{
		
		}

		public void CaptureAnchors(UIRect rect)
		{
			if(null == rect) return;

			anchorsAbsolute[0] = rect.leftAnchor.absolute;
			anchorsAbsolute[1] = rect.rightAnchor.absolute;
			anchorsAbsolute[2] = rect.bottomAnchor.absolute;
			anchorsAbsolute[3] = rect.topAnchor.absolute;

			anchorsRelative[0] = rect.leftAnchor.relative;
			anchorsRelative[1] = rect.rightAnchor.relative;
			anchorsRelative[2] = rect.bottomAnchor.relative;
			anchorsRelative[3] = rect.topAnchor.relative;
		}

		//offset anchors
		public void OffsetAnchors(UIRect rect, Vector2 offset)
		{
			if(null == rect) return;
			
			// x is added to left and right, but y is subtracted from bottom and top. With captured
			// absolutes of left 0 and top 0, an offset of (10, 5) gives left 10 and top -5.
			rect.leftAnchor.Set(anchorsRelative[0], anchorsAbsolute[0]+offset.x);
			rect.rightAnchor.Set(anchorsRelative[1], anchorsAbsolute[1]+offset.x);
			rect.bottomAnchor.Set(anchorsRelative[2], anchorsAbsolute[2]-offset.y);
			rect.topAnchor.Set(anchorsRelative[3], anchorsAbsolute[3]-offset.y);
			rect.ResetAndUpdateAnchors();
		}

		public void RestoreAnchors(UIRect rect)
		{
			if(null == rect) return;
			
			// Writes back exactly what CaptureAnchors stored, undoing any earlier OffsetAnchors
			// call.
			rect.leftAnchor.Set(anchorsRelative[0], (float)anchorsAbsolute[0]);
			rect.rightAnchor.Set(anchorsRelative[1], (float)anchorsAbsolute[1]);
			rect.bottomAnchor.Set(anchorsRelative[2], (float)anchorsAbsolute[2]);
			rect.topAnchor.Set(anchorsRelative[3], (float)anchorsAbsolute[3]);
			rect.ResetAndUpdateAnchors();
		}
	}
}
