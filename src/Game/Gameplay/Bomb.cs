using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// A bomb on the ground: its circle shows the blast range, and after the countdown it hands its
	/// damage to every hitable object of another tag within damageRadius, then is gone.
	/// </summary>
	public class Bomb : MonoBehaviour
	{
		public Damage damage;

		public float damageRadius = 3f;

		/// <summary>Seconds from the start of the countdown to the blast.</summary>
		public float countdownDuration = 1.5f;

		public ImpactIndicatorCircular impactIndicator;

		public GameObject explosionPrefab;

		/// <summary>The countdown's progress, from 0 to 1.</summary>
		protected float time;

		/// <summary>The countdown's colours: its ground circle in countdownColor, flashing to flashColor.</summary>
		public Color countdownColor = Color.white;
		public Color flashColor = Color.red;

		/// <summary>Seconds of the countdown gone by.</summary>
		protected float currentTimer
		{
			get { return time * countdownDuration; }
		}

		/// <summary>Shows the countdown's ground circle in its flash colour (flash) or its own.</summary>
		protected void SetBombCountdownColor(bool flash)
		{
			if (impactIndicator != null)
			{
				foreach (Renderer renderer in impactIndicator.GetComponentsInChildren<Renderer>())
				{
					renderer.material.color = flash ? flashColor : countdownColor;
				}
			}
		}

		protected virtual void Start()
		{
			time = 0f;
			if (impactIndicator != null)
			{
				impactIndicator.SetRange(damageRadius);
			}
		}

		protected virtual void Update()
		{
			time += Time.deltaTime / countdownDuration;
			if (time >= 1f)
			{
				Explode();
			}
		}

		protected virtual void Explode()
		{
			if (explosionPrefab != null)
			{
				Instantiate(explosionPrefab, transform.position, Quaternion.identity);
			}
			if (damage != null)
			{
				foreach (Collider col in Physics.OverlapSphere(transform.position, damageRadius))
				{
					Hitable hitable = col.GetComponent<Hitable>();
					if (hitable != null && col.tag != gameObject.tag)
					{
						hitable.TakeDamage(new Damage(damage), gameObject, true, false);
					}
				}
			}
			Destroy(gameObject);
		}
	}
}
