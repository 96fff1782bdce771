using Common.FiniteStateMachine;
namespace WorldMap.UI
{
	/// <summary>
	/// State that shows the DungeonState when the star ratings of the DungeonInfo are expanded.
	/// </summary>
	public class ExpandedStarRatings : DifficultyState
	{

		/// <summary>
		/// Adds no behaviour; the base OnEnter hides the body and shows the Unlocked bindings.
		/// </summary>
		public override DungeonState StateId {
			get {
				return DungeonState.ExpandedStarRating;
			}
		}
	}
}
