/*
 * Tracks a current page index behind left and right arrows and an "n/total" label. Every change
 * through the CurrentPage setter, NextPage or PreviousPage dispatches a PageNavEvent. Setting
 * PageCount only updates the layout.
 */
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;

namespace Common.UI.Elements {
public class PageNavBehaviour : MonoBehaviourWithDispatcher 
{
    public GameObject arrowLeft;
    public GameObject arrowRight;
    public UILabel label;

	public bool wrapAround = true;

	protected int currentPageIndex = 0;
	public int PageCount
	{
		get
		{
			return totalPages;
		}
		set
		{
			totalPages = value;
			UpdateLayout();
		}
	}
	protected int totalPages = 6;
    
	public int CurrentPage
	{
		get
		{
			return currentPageIndex;
		}
		set
		{
			currentPageIndex = value;
			UpdateLayout();
			Dispatcher.Dispatch(new PageNavEvent(this, currentPageIndex));
		}
	}

    void Awake() 
	{
		UpdateLayout();
    }

    protected virtual void UpdateLayout()
    {
        if (label != null)
			label.text = string.Format("{0}/{1}", (currentPageIndex+1), totalPages);
        // With wrapAround on, both arrows show whenever there are at least two pages; otherwise
        // the left arrow hides on the first page and the right arrow on the last.
        arrowLeft.SetActive(totalPages > 1 && (wrapAround || currentPageIndex != 0));
        arrowRight.SetActive(totalPages > 1 && (wrapAround || currentPageIndex < totalPages -1));
    }
    
    public void NextPage()
    {
		// Wraps forward: with 6 pages, index 5 becomes 0.
		currentPageIndex = ++currentPageIndex % totalPages;
        UpdateLayout();
        Dispatcher.Dispatch(new PageNavEvent(this, currentPageIndex));
    }
    
    public void PreviousPage()
    {
		currentPageIndex--;
		if(currentPageIndex<0)
		{
			currentPageIndex += totalPages;
		}
        UpdateLayout();
        Dispatcher.Dispatch(new PageNavEvent(this, currentPageIndex));
    }
}
}
