/*
 * Keeps this object's GameObject alive across scene loads.
 */
using Common.ObjectManager;
using Common.Util;
using UnityEngine;

namespace UIManagement
{
	public class UIPersistence : MonoBehaviour
	{
		private void Awake()
		{
			DontDestroyOnLoad(this.gameObject);
		}
	}
}
