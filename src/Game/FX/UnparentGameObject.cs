using UnityEngine;

namespace Game.FX
{
	/// <summary>
	/// Takes its object out of its parent when it starts, so the object stays in the world on its own.
	/// </summary>
	public class UnparentGameObject : MonoBehaviour
	{
		void Start()
		{
			transform.parent = null;
		}
	}
}
