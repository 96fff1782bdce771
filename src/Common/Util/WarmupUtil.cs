/*
 * Returns a point five units ahead of the main camera, or at world (0,0,5) when none exists.
 */
using UnityEngine;
using Common.Util;
using Game;
using Common.Dungeon;
using Game.Core;

namespace Common.Util{
	public static class WarmupUtil{
		public static Vector3 GetWarmupPosition() {
			
			if (Camera.main != null) {
				return (Camera.main.transform.position + Camera.main.transform.forward * 5f);
			}
			
			return Vector3.forward * (5.0f);
		}
	}
} 
