namespace Game.Buff
{
	/// <summary>
	/// The particle effects a buff shows on its character (BaseBuff.particlesName), by resource name.
	/// </summary>
	public static class ParticleName
	{
		public const string characterStun = "characterStun";
		public const string characterSlow = "characterSlow";
		public const string characterPoison = "characterPoison";
		public const string characterHealing = "characterHealing";
		public const string characterIsTough = "characterIsTough";
		public const string characterIsBattleCrying = "characterIsBattleCrying";
		public const string characterWarCryEffect = "characterWarCryEffect";
		public const string characterIsMarkedLittle = "characterIsMarkedLittle";
		public const string bloodSmall = "bloodSmall";
	}
}
