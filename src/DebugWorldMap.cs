using UnityEngine;

public class DebugWorldMap : MonoBehaviour
{
	public bool unlockAllAreas;
	
	public DebugWorldMap()
	{
	}
	
	/// <summary>
	/// If set to true, all areas are unlocked, otherwise every area keeps its current state.
	/// </summary>
	/// <param name='unlock'>
	/// If  unlock all areas.
	/// </param>
	public void UnlockAll(bool unlock)
	{
		if (unlock)
		{
			WorldMap.WorldMapArea[] componentsInChildren = this.gameObject.GetComponentsInChildren<WorldMap.WorldMapArea>();
			foreach (WorldMap.WorldMapArea area in componentsInChildren)
				area.Unlock(true);
		}
		else
		{
			// Reapplies each area's current state, so no area is ever locked by passing false.
			WorldMap.WorldMapArea[] componentsInChildren = this.gameObject.GetComponentsInChildren<WorldMap.WorldMapArea>();
			foreach (WorldMap.WorldMapArea area in componentsInChildren)
				area.Unlock(area.IsUnlocked());
		}
	}
}
