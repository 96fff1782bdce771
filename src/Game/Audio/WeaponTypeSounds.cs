using Game.Core;

namespace Game.Audio
{
	/// <summary>
	/// The clang a hit of each element makes on the character it lands on.
	/// </summary>
	public static class WeaponTypeSounds
	{
		/// <summary>
		/// Physical damage has no clang of its own (the attacker's weapon sound plays instead).
		/// </summary>
		public static SoundEffectType GetSwingClang(DamageType damageType)
		{
			switch (damageType)
			{
				case DamageType.FIRE: return SoundEffectType.AttackHitMagicFire;
				case DamageType.COLD: return SoundEffectType.AttackHitMagicFrost;
				case DamageType.HOLY: return SoundEffectType.AttackHitMagicHoly;
				case DamageType.LIGHTNING: return SoundEffectType.AttackHitMagicLightning;
				case DamageType.ARCANE: return SoundEffectType.AttackHitMagicArcane;
				case DamageType.POISON: return SoundEffectType.AttackHitMagicPoison;
				default: return SoundEffectType.None;
			}
		}
	}
}
