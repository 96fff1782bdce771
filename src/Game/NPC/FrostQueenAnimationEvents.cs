/*
 * Instantiates fxPrefab under this object's transform, runs the shared object initializer on it,
 * then sets its local scale to 2.
 */
using Common.Util;
using UnityEngine;

namespace Game.NPC
{
	public class FrostQueenAnimationEvents : MonoBehaviour
	{
		public GameObject fxPrefab;

		private void ShowFX()
		{
			GameObject gameObject = Instantiate(fxPrefab) as GameObject;
			gameObject.transform.parent = transform;
			GameObjectUtil.InitializeObject(gameObject);
			gameObject.transform.localScale = Vector3.one * 2f;
		}
	}
}
