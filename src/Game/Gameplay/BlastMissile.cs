using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// A missile that bursts where it explodes: every hitable of another tag than its shooter's
	/// within blastRadius takes its damage too (DoBlastDamage). A subclass that marks a burst done
	/// instead of ending the flight sends the missile on along its way, past the target it hit.
	/// </summary>
	public class BlastMissile : Missile
	{
		public float blastRadius = 3f;

		protected bool done;

		protected void DoBlastDamage()
		{
			Game.Util.TargetHelper.GetTargets(hitColliders, blastRadius, transform.position, targetTag, false);
			foreach (Collider target in hitColliders.ToArray())
			{
				if (target != null && target.gameObject != targetObject)
				{
					DoDamage(target.gameObject);
				}
			}
		}

		protected override void OnExplode()
		{
			DoBlastDamage();
			base.OnExplode();
		}

		protected override void OnUpdate()
		{
			if (done)
			{
				done = false;
				targetObject = null;
			}
		}
	}
}
