/*
 * Keeps this widget pinned just below a grid's items, recomputing its position at start and on
 * each grid reposition.
 */
using UnityEngine;

public class PositionBelowGrid : MonoBehaviour
{
    public UIGrid grid;
    public UIScrollView scrollView;

    private UIWidget above;
    private UIWidget thisWidget;

    void Start()
    {
        thisWidget = GetComponent<UIWidget>();
        above = grid.transform.parent.gameObject.GetComponent<UIWidget>();

        UpdatePos();
        grid.onReposition += UpdatePos;
    }

    void OnDestroy()
    {
        // Unsubscribes so the grid no longer calls UpdatePos on this destroyed component.
        grid.onReposition -= UpdatePos;
    }

    void UpdatePos()
    {
        var items = grid.GetChildList();
        var count = items.Count;

        // Each child counts as one cell height, so 4 items with 40-unit cells place the widget 160
        // units below the parent widget's bottom anchor offset.
        var height = (int)(count * grid.cellHeight);
        thisWidget.topAnchor.absolute = above.bottomAnchor.absolute - (height);
        thisWidget.bottomAnchor.absolute = thisWidget.topAnchor.absolute;

        var transformScrollview = scrollView.transform;
        foreach(var widget in transformScrollview.GetComponentsInChildren<UIWidget>())
        {
            widget.ResetAndUpdateAnchors();
        }
        thisWidget.enabled = false;
        thisWidget.enabled = true;
    }
}
