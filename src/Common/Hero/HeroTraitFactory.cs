/*
 * Reads hero traits from "Data/Heroes/traits" as HeroTraitBlueprint objects, then builds each
 * trait as the subclass that its category picks.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Hero
{
	/// <summary>
	/// The hero traits; a trait is made as the kind its category names.
	/// </summary>
	public class HeroTraitFactory : BlueprintFactory
	{
		public override string GetBlueprintKey()
		{
			return "Data/Heroes/traits";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<HeroTraitBlueprint>();
		}

		protected override object CreateItem(IBlueprint iblueprint)
		{
			// A blueprint of any other type throws InvalidCastException here.
			HeroTraitBlueprint blueprint = (HeroTraitBlueprint)iblueprint;
			switch (blueprint.category)
			{
			case HeroTraitCategory.WEAPON:
				return new WeaponTrait(blueprint);
			case HeroTraitCategory.ARMOR:
				return new ArmorTrait(blueprint);
			case HeroTraitCategory.DAMAGE:
				return new DamageTrait(blueprint);
			// Every category other than WEAPON, ARMOR and DAMAGE falls back to ItemTrait.
			default:
				return new ItemTrait(blueprint);
			}
		}
	}
}
