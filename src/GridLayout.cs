/*
 * Sizes an NGUI grid so its cells fit the parent background widget. Cells take the first child's
 * widget size plus offsets. Each fixed tick checks for a parent resize or a childrenUpdate
 * request, recomputes, and asks the grid to reposition. UI change events go through the same
 * OnUIDidChange path.
 */
using UnityEngine;
using Common.EventManagement;
using Common.Util;
using Common.ObjectManager;
using Common.UI.Manager;
using Common.UI;

public class GridLayout : MonoBehaviourWithUIEvents {

	UIGrid localGrid;

	public UIWidget parentBg;
	UIWidget childWidget;

	public int offsetX;
	public int offsetY;

	/// <summary>
	/// These hold the parent size from the last calculation, so FixedUpdate can spot a resize.
	/// </summary>
	public int _parentWidth;
	public int _parentHeight;

	public bool childrenUpdate;

	void Awake()
	{
		localGrid = GetComponent<UIGrid>();
		RegisterOnUIDidChangeEvent();
	}

	void FixedUpdate()
	{
		// Recomputing stores the current parent size and clears childrenUpdate, so this stops
		// firing until something changes again.
		if (parentBg != null &&
			(_parentWidth != parentBg.width ||
			 _parentHeight != parentBg.height || childrenUpdate))
		{
			OnUIDidChange();
			localGrid.repositionNow = true;
		}
	}

	// Get Background Widget
	UIWidget GetBackgroundWidget(Transform trns)
	{
		if (trns == null)
			return null;
		
		return trns.GetComponent<UIWidget>();
	}

	protected override void OnUIDidChange(UIDidChangeEvent e = null)
	{
		// CHILD
		// There is always only 1 child containing a UIWidget.
		if (childWidget == null)
		{
			if (transform.childCount > 0)
				childWidget = GetBackgroundWidget(transform.GetChild(0));
		}

		// PARENT
		if (parentBg == null)
			parentBg = NGUITools.FindInParents<UIWidget>(transform);

		// If either widget is missing, the grid keeps its previous settings.
		if (childWidget != null)
		{
			if (parentBg != null)
			{
				// do the size calculation:
				int maxPerLine = 0;
				// A horizontal grid fits items across the parent width; any other arrangement fits
				// them down the height.
				if (localGrid.arrangement == UIGrid.Arrangement.Horizontal)
				{
					maxPerLine = GetPerLineCount(parentBg.width, childWidget.width, offsetX);
				}
				else
				{
					maxPerLine = GetPerLineCount(parentBg.height, childWidget.height, offsetY);
				}

				localGrid.maxPerLine = maxPerLine;

				localGrid.cellWidth = childWidget.width + offsetX;
				localGrid.cellHeight = childWidget.height + offsetY;

				_parentWidth = parentBg.width;
				_parentHeight = parentBg.height;
			}
		}
		childrenUpdate = false;
	}

	/// <summary>
	/// Counts how many children fit in a line, and never returns less than 1. For example, overall
	/// 300, child 100 and offset 10 give sums of 110 and then 220; 220+100 exceeds 300, so the
	/// result is 2.
	/// </summary>
	int GetPerLineCount(int overallSize, int childSize, int offset)
	{
		int sizeSum = AddToSizeSum(0, childSize, offset);

		int i = 1;
		while (sizeSum + childSize <= overallSize)
		{
			i++;
			sizeSum = AddToSizeSum(sizeSum, childSize, offset);
		}

		return i;
	}

	int AddToSizeSum(int sizeSum, int childSize, int offset)
	{
		sizeSum += childSize;
		sizeSum += offset;
		return sizeSum;
	}

	/// <summary>
	/// Repositions the grid at once instead of waiting for repositionNow to be picked up.
	/// </summary>
	public void UpdateLayoutImmediately()
	{
		OnUIDidChange();
		localGrid.Reposition();
	}
}
