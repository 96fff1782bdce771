using Game.Core;

namespace Game.Gameplay
{
	/// <summary>
	/// A damage trigger whose hits also push the character hit pushBackStrength units along the
	/// damage's direction.
	/// </summary>
	public class DamageTriggerWithPushback : DamageTrigger
	{
		public float pushBackStrength;

		protected override void Hit(Hitable hitable)
		{
			base.Hit(hitable);
			CharController character = hitable.GetComponent<CharController>();
			if (character != null && pushBackStrength > 0)
			{
				character.PushBack(damage.direction, pushBackStrength);
			}
		}
	}
}
