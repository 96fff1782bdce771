/*
 * Resets the attached UIRect's anchors, if there is one. When reparentChildren is set, it also
 * moves its children up to its parent and destroys both the rect and this object.
 */
using Common.Util;
using UnityEngine;

public class ClearAnchorsOnAwake : MonoBehaviour
{
	public bool reparentChildren = false;

	void Awake()
	{
		UIRect rect = GetComponent<UIRect>();
		
		if (null != rect)
		{
			rect.ResetAndUpdateAnchors();
		}

		if (reparentChildren)
		{
			//outModal transform order correction hack
			GameObjectUtil.reparentChildren(gameObject, transform.parent.gameObject);
			
			Destroy(rect);
			Destroy(gameObject);
		}
	}
}
