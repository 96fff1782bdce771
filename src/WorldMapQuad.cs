using UnityEngine;

/// <summary>
/// A dot of the world map's path: lit once the path reaches it, either at once or with its
/// lighting animation.
/// </summary>
public class WorldMapQuad : MonoBehaviour
{
	/// <summary>Shown while the dot is lit, and while it is not.</summary>
	public GameObject activeGO;
	public GameObject inactiveGO;

	public bool IsActive { get; private set; }

	/// <summary>Lights the dot with its animation.</summary>
	public void SetStateActive()
	{
		SetStateActive(true, false);
	}

	public void SetStateActive(bool active, bool immediately)
	{
		IsActive = active;
		activeGO.SetActive(active);
		inactiveGO.SetActive(!active);
		if (active && !immediately)
		{
			activeGO.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
		}
	}
}
