/*
 * Lays out the table's children on a grid in two passes. The first pass measures each child
 * widget's scaled bounds and grows per-column and per-row bounds. The second places each child
 * using those column widths and row heights plus padding. For any pivot other than top-left, every
 * child, or its spring target, is then shifted by a fraction of the table's total size.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// THIS TABLE USES A REALLY MUCH EASIER BOUNDS CALCULATION 
/// THAN THE REGULAR UITABLE. THIS IS MUCH FASTER. JUST USE
/// IT IF YOU DONT NEED ANY SPECIAL BOUNDS CALCULATIONS.
/// </summary>

public class UITableSimple : UITable {
protected override void RepositionVariableSize (List<Transform> children)
    {
        float xOffset = 0f;
        float yOffset = 0f;

        // The extra row covers a partial last row: 7 children in 3 columns give 3 rows, and so do
        // 6.
        int rows = (columns > 0) ? children.Count / columns + 1 : 1;
        int cols = (columns > 0) ? columns : children.Count;
        Bounds[,] bounds = new Bounds[rows, cols];
        // boundsRowForWidth is indexed by column x and boundsColsForHeight by row y.
        Bounds[] boundsRowForWidth = new Bounds[cols];
        Bounds[] boundsColsForHeight = new Bounds[rows];
        int x = 0, y = 0;

        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
			UIWidget w = t.gameObject.GetComponent<UIWidget>();

			// Children without a UIWidget are not measured and don't advance the cell index in
			// this pass.
			if(null != w)
			{
				Bounds b = w.CalculateBounds();
				Vector3 s = t.localScale;
				b.min = Vector3.Scale(b.min, s);
				b.max = Vector3.Scale(b.max, s);
				
				bounds[y, x] = b;
				// Encapsulating into a default Bounds also takes in the origin, so each column and
				// row span includes zero.
				boundsRowForWidth[x].Encapsulate(b);
				boundsColsForHeight[y].Encapsulate(b);
				
				if (++x >= columns && columns > 0)
				{
					x = 0;
					++y;
				}
			}
        }
		
        x = 0;
        y = 0;
        Vector2 alignment = NGUIMath.GetPivotOffset(cellAlignment);

        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];

            Bounds b = bounds[y, x];
            Bounds boundsForWidth = boundsRowForWidth[x];
            Bounds boundsForHeight = boundsColsForHeight[y];
            Vector3 pos = t.localPosition;
            // Extents minus center equals -min.x, which puts the child's left edge at xOffset. A
            // child spanning -20 to 20 with xOffset 0 lands at 20.
            pos.x = xOffset + b.extents.x - b.center.x;
            // Aligns the child within its column width by cellAlignment. With alignment.x at 0,
            // only padding.x is added.
            pos.x -= Mathf.Lerp(0f, (b.max.x - b.min.x) - (boundsForWidth.max.x - boundsForWidth.min.x), alignment.x) - padding.x;

			if (direction == Direction.Down)
			{
				pos.y = -yOffset - b.extents.y - b.center.y;
				pos.y += Mathf.Lerp((b.max.y - b.min.y) - (boundsForHeight.max.y - boundsForHeight.min.y), 0f, alignment.y) - padding.y;
			}
			else
			{
				pos.y = yOffset + b.extents.y - b.center.y;
				pos.y -= Mathf.Lerp(0f, (b.max.y - b.min.y) - (boundsForHeight.max.y - boundsForHeight.min.y), alignment.y) - padding.y;
			}
			
			// Advances by the column width rather than the child's own width, so columns line up
			// across rows.
			xOffset += boundsForWidth.size.x + padding.x * 2f;
			t.localPosition = pos;
			
			if (++x >= columns && columns > 0)
			{
				x = 0;
				++y;
				
				xOffset = 0f;
				// When columns is zero this never runs, so every child stays in one row.
				yOffset += boundsForHeight.size.y + padding.y * 2f;
			}
        }

        if (pivot != UIWidget.Pivot.TopLeft)
        {
            alignment = NGUIMath.GetPivotOffset(pivot);

            float totalWidth;
            float totalHeight;

            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);

            // A centre pivot gives alignment 0.5, so with table bounds of 200 by 100 every child
            // moves left 100 and up 50.
            totalWidth = Mathf.Lerp(0f, b.size.x, alignment.x);
            totalHeight = Mathf.Lerp(-b.size.y, 0f, alignment.y);

            Transform myTransform = transform;

            for (int i = 0; i < myTransform.childCount; ++i)
            {
                Transform t = myTransform.GetChild(i);
                SpringPosition sp = t.GetComponent<SpringPosition>();
				
				// Children with a SpringPosition have their target shifted instead of their
				// position.
				if(null != sp)
				{
					sp.target.x -= totalWidth;
					sp.target.y -= totalHeight;
				}
				else
				{
					//special adjust when pivot as parent and has no spring Position used ie in Popuplist
					Vector3 pos = t.localPosition;
					pos.x -= totalWidth;
					pos.y -= totalHeight;
					t.localPosition = pos;
				}
            }
        }
    }
}
