/*
 * Component holding only a list of GameObjects; it defines no behavior.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EditorExt{
	public class DisabledObjects : MonoBehaviour {
		
		public List<GameObject> disabledObjects = new List<GameObject>();
	}
}
