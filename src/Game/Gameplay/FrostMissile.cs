using Game.Core;

namespace Game.Gameplay
{
	/// <summary>
	/// An ice shard that homes in on its target (FrostMissile skill): its hit freezes the target
	/// for the skill's duration with the skill's activation chance.
	/// </summary>
	public class FrostMissile : Missile
	{
		private float freezeChance;
		private float freezeDuration;

		public void SetActivationChance(float chance, float duration)
		{
			freezeChance = chance;
			freezeDuration = duration;
		}

		protected override void OnExplode()
		{
			if (targetObject != null)
			{
				CharController character = targetObject.GetComponent<CharController>();
				if (character != null && Common.Util.RandomUtil.Chance(freezeChance))
				{
					character.GetBuffController().AddBuff("FrostStun", freezeDuration);
				}
			}
			base.OnExplode();
		}
	}
}
