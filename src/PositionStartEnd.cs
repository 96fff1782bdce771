/*
 * Keeps a TweenPosition's from and to values equal to the local positions of two marker
 * transforms. The positions are cached, so FixedUpdate copies them again only when a marker moves
 * or a UI change event arrives.
 */
using UnityEngine;
using Common.EventManagement;
using Common.UI.Manager;

public class PositionStartEnd : MonoBehaviourWithUIEvents {

	TweenPosition localTweenPosition;

	public Transform start = null;
	public Transform end = null;

	Vector3 startTransform;
	Vector3 endTransform;

	// Use this for initialization
	void Start ()
	{
		// The tween is looked up in Start, so UI events or forced updates before then find no
		// tween to update.
		localTweenPosition = GetComponent<TweenPosition>();
		RegisterOnUIDidChangeEvent();
	}

	void FixedUpdate()
	{
		if (startTransform != start.transform.localPosition ||
			endTransform != end.transform.localPosition)
		{
			ForcePositionUpdate();
		}
	}

	public void ForcePositionUpdate()
	{
		OnUIDidChange();
	}

	protected override void OnUIDidChange(UIDidChangeEvent e = null)
	{
		localTweenPosition.from = start.transform.localPosition;
		localTweenPosition.to = end.transform.localPosition;

		// These cached copies are what FixedUpdate compares against to find marker movement.
		startTransform = start.transform.localPosition;
		endTransform = end.transform.localPosition;
	}
}
