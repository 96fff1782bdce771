/*
 * Shows the current entry's name instead of a page counter; assigning Entries sets PageCount to
 * the list size.
 */
using System.Collections.Generic;

namespace Common.UI.Elements {
public class PageNavWithNamedEntries : PageNavBehaviour 
{
	private List<string> entries = new List<string>();

	public List<string> Entries
	{
		get
		{
			return entries;
		}
		set
		{
			entries = value;
			PageCount = entries.Count;
		}
	}

	protected override void UpdateLayout()
    {
		string name;
		// An index past the end of the list, for example 3 with two entries, shows
		// "Unknown_entry3".
		if(entries.Count <= currentPageIndex)
		{
			name = "Unknown_entry" + currentPageIndex;
		}
		else
		{
			name = entries[currentPageIndex];
		}
		label.text = name;
        arrowLeft.SetActive(totalPages > 1 && (wrapAround || currentPageIndex != 0));
        arrowRight.SetActive(totalPages > 1 && (wrapAround || currentPageIndex < totalPages -1));
    }
}
}
