using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// A trigger collider that hands its damage to every hitable object of another tag that enters
	/// it while the component is enabled.
	/// </summary>
	public class DamageTrigger : MonoBehaviour
	{
		public Damage damage;

		protected virtual void OnTriggerEnter(Collider other)
		{
			if (!enabled || damage == null || other.tag == gameObject.tag)
			{
				return;
			}
			Hitable hitable = other.GetComponent<Hitable>();
			if (hitable != null)
			{
				hitable.TakeDamage(new Damage(damage), gameObject, true, false);
			}
		}
	}
}
