using Common.Hero;

namespace Common.Util
{
	/// <summary>
	/// The attribute line of one of a hero's traits: the trait and its id beside the line.
	/// </summary>
	public class HeroTraitAttribute : FormattedAttributeBase
	{
		public string TraitId;

		public HeroTrait Trait;
	}
}
