namespace Village.Familytree
{
	/// <summary>
	/// What a special trait of the family tree does to the heroes.
	/// </summary>
	public enum SpecialTraitType
	{
		DamageIncrease,
		HeroItemEffect,
		GlobalModifier
	}
}
