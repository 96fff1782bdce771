/*
 * Builds a row of page markers inside a grid, one per page, and highlights the current one.
 * SetPageCount destroys and recreates every marker, rotating each 45 degrees and pinning the left
 * and right anchor widgets to the centers of the first and last markers. SetPage then sets each
 * marker's state by its index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common.UI.Elements {
public class PageIndicator : MonoBehaviour
{
	public UIWidget leftAnchor;
	public UIWidget rightAnchor;
	public GameObject pagePrefab;
	public UIGrid grid;
    
    /// <summary>
    /// Default count, but no markers exist until SetPageCount is called, because Start only
    /// repositions the grid.
    /// </summary>
    private int pages = 5;
    
    private List<Page> entries = new List<Page>();

    public void SetPageCount(int pages)
    {
        this.pages = pages;
        UpdatePages();
    }
    
    public void SetPage(int page)
    {
        for (int i = 0; i < entries.Count; i++)
        {
            entries[i].SetState(i == page);
        }
    }

    void UpdatePages()
    {
        foreach (Page entry in entries)
        {
            if (entry != null)
            {
                NGUITools.Destroy(entry.gameObject);
            }
        }
        entries.Clear();

        for (int i = 0; i < pages; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, pagePrefab);
            go.transform.Rotate(new Vector3(0, 0, 45));
            entries.Add(go.GetComponent<Page>());

            // With a single page only the left anchor is pinned, since the else branch is skipped
            // when i is both 0 and pages - 1.
            if(i == 0)
            {
                CenterAnchorTo(leftAnchor, go);
            }
            else if(i == pages - 1)
            {
                CenterAnchorTo(rightAnchor, go);
            }
        }

        UpdateAnchors();
    }

    void CenterAnchorTo(UIWidget anchor, GameObject go)
    {
        anchor.leftAnchor.SetToNearest (go.transform, 0.5f, 0.0f);
        anchor.rightAnchor.SetToNearest(go.transform, 0.5f, 0.0f);
        anchor.UpdateAnchors();
    }

    void Start()
    {
        grid.onReposition += UpdateAnchors;
        grid.Reposition();
    }

    void UpdateAnchors()
    {
        foreach(UIRect rect in GetComponentsInChildren<UIRect>())
        {
            rect.ResetAndUpdateAnchors();
        }
    }
}
}
