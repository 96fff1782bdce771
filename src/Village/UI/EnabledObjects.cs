/*
 * Serializable pairing of a crafting state with a list of game objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Village.UI
{
	[Serializable]
	public struct EnabledObjects
	{
		public CraftingState state;

		public List<GameObject> gameObjects;
	}
}
