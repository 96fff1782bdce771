using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// A ground effect that burns a cone in front of where it was cast: the targets within range
	/// and at most angle degrees off its forward direction (fire damage).
	/// </summary>
	public class GroundAECone : MultishardGroundAE
	{
		private float angle;

		public void SetParameters(GameObject parent, float baseDamage, float damageRatio, float range, float angle, float duration)
		{
			damageType = Core.DamageType.FIRE;
			this.angle = angle;
			SetParameters(parent, baseDamage, damageRatio, range, duration);
		}

		protected override bool IsInArea(Collider target)
		{
			Vector3 direction = target.transform.position - transform.position;
			direction.y = 0;
			return direction == Vector3.zero || Vector3.Angle(transform.forward, direction) <= angle;
		}
	}
}
