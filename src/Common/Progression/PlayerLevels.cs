using Common.Hero;

namespace Common.Progression
{
	/// <summary>
	/// The player's levels (Static.PlayerLevels): rows of the hero levels' shape, the id a level
	/// and required_xp the experience at which it is reached.
	/// </summary>
	public class PlayerLevels : HeroXp
	{
		public override string GetBlueprintKey()
		{
			return "Blueprints/PlayerLevels";
		}
	}
}
