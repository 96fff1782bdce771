using System.Collections.Generic;
using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// A trigger collider that hands its damage to every hitable object of another tag that enters
	/// it while the component is enabled; with damageIntervalSecs above 0 the objects that stay
	/// inside are hit again every damageIntervalSecs seconds.
	/// </summary>
	public class DamageTrigger : MonoBehaviour
	{
		public Damage damage;
		public float damageIntervalSecs;

		private Dictionary<Hitable, float> inside = new Dictionary<Hitable, float>();

		protected virtual void OnTriggerEnter(Collider other)
		{
			if (!enabled || damage == null || other.tag == gameObject.tag)
			{
				return;
			}
			Hitable hitable = other.GetComponent<Hitable>();
			if (hitable != null)
			{
				inside[hitable] = Time.time;
				Hit(hitable);
			}
		}

		protected virtual void OnTriggerExit(Collider other)
		{
			Hitable hitable = other.GetComponent<Hitable>();
			if (hitable != null)
			{
				inside.Remove(hitable);
			}
		}

		private void Update()
		{
			if (damageIntervalSecs <= 0 || damage == null || collider != null && !collider.enabled)
			{
				return;
			}
			foreach (Hitable hitable in new List<Hitable>(inside.Keys))
			{
				if (hitable == null)
				{
					inside.Remove(hitable);
				}
				else if (Time.time - inside[hitable] >= damageIntervalSecs)
				{
					inside[hitable] = Time.time;
					Hit(hitable);
				}
			}
		}

		/// <summary>One hit of the trigger's damage on a hitable inside it.</summary>
		protected virtual void Hit(Hitable hitable)
		{
			hitable.TakeDamage(new Damage(damage), gameObject, true, false);
		}
	}
}
