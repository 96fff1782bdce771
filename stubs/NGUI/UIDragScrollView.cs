// Working replacement for NGUI's UIDragScrollView (Unity UI plug-in): passes presses and drags on an item to its scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView Find()
	{
		if (scrollView == null)
		{
			scrollView = NGUITools.FindInParents<UIScrollView>(transform);
		}
		return scrollView;
	}

	void Start()
	{
		Find();
	}

	void OnPress(bool pressed)
	{
		UIScrollView sv = Find();
		if (sv != null && enabled && NGUITools.GetActive(gameObject))
		{
			sv.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = Find();
		if (sv != null && enabled && NGUITools.GetActive(gameObject))
		{
			sv.Drag();
		}
	}
}
