/*
 * Marks one page marker as current by giving its widget full alpha, or half alpha otherwise.
 */
using UnityEngine;

namespace Common.UI.Elements {
public class Page : MonoBehaviour
{
    UIWidget widget;
    
	void Awake ()
    {
        widget = GetComponent<UIWidget>();
    }
	
    public void SetState(bool active)
    {
        if (widget != null)
            widget.alpha = active ? 1 : 0.5f;
    }
}
}
