using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// One piece of a harmful trail (a poison puddle left behind, a thrown poison): its damage
	/// trigger hurts what walks in for lifetime seconds from Init, then the piece goes back to its
	/// pool.
	/// </summary>
	public class HarmfulTrailElement : MonoBehaviour
	{
		public DamageTrigger damageTrigger;
		public float lifetime = 5f;

		private float startTime;

		public virtual void Init()
		{
			startTime = Time.time;
		}

		protected virtual void Update()
		{
			if (Time.time - startTime >= lifetime)
			{
				gameObject.Recycle();
			}
		}
	}
}
