/*
 * Picks a lightmap size from dungeon type and floor count via per-type thresholds.
 */
using UnityEngine;

public class LightmapSizeMapping : MonoBehaviour  { 

	public LightmapMapping[] mappings;

	public int GetSize(string dungeonType, int floorCount){

		// The last mapping matching the type wins; no match logs an error and gives 128.
		LightmapMapping found = null;
		foreach(var mapping in mappings){
			if(mapping.dungeonType.Equals(dungeonType)){
				found = mapping;
			}
		}

		if(found != null) {
			return found.GetSizeForFloor(floorCount);
		}

		Debug.LogError("No lightmap size for dungeon type " + dungeonType);

		return 128;
	}

	[System.Serializable]
	public class LightmapMapping{ 
		public string dungeonType;
		public int x512 = 50;
		public int x1024 = 200;


		/// <summary>
		/// Thresholds are strict: with the defaults, 50 floors gives 256, 51 gives 512 and 201
		/// gives 1024.
		/// </summary>
		public int GetSizeForFloor(int floorCount){ 
			if(x1024 < floorCount){
				return 1024;
			} 

			if(x512 < floorCount){
				return 512;
			}

			return 256;
		}
	} 
		

}
