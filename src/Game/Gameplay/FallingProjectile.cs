using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// A projectile that drops from above onto a point of the ground (an icicle): after the delay it
	/// falls for fallDuration seconds, then hands its damage to every hitable object within radius
	/// that does not carry the owner's tag, and is gone.
	/// </summary>
	public class FallingProjectile : MonoBehaviour
	{
		public float fallHeight = 10f;

		private Damage damage;
		private Vector3 target;
		private float delay;
		private float fallDuration;
		private string ownerTag;
		private float radius;
		private float elapsed;

		public void SetParams(Damage damage, Vector3 target, float delay, float fallDuration, GameObject owner, float radius)
		{
			this.damage = damage;
			this.target = target;
			this.delay = delay;
			this.fallDuration = fallDuration;
			this.ownerTag = owner != null ? owner.tag : null;
			this.radius = radius;
			elapsed = 0f;
			transform.position = target + Vector3.up * fallHeight;
		}

		void Update()
		{
			elapsed += Time.deltaTime;
			float fall = fallDuration > 0f ? Mathf.Clamp01((elapsed - delay) / fallDuration) : (elapsed >= delay ? 1f : 0f);
			transform.position = target + Vector3.up * (fallHeight * (1f - fall));
			if (fall >= 1f)
			{
				Land();
			}
		}

		private void Land()
		{
			if (damage != null)
			{
				foreach (Collider col in Physics.OverlapSphere(target, radius))
				{
					Hitable hitable = col.GetComponent<Hitable>();
					if (hitable != null && col.tag != ownerTag)
					{
						hitable.TakeDamage(new Damage(damage), null, true, false);
					}
				}
			}
			Destroy(gameObject);
		}
	}
}
