using Common.FiniteStateMachine;
namespace WorldMap.UI
{
	/// <summary>
	/// State that shows the DungeonState when the DungeonInfo is expanded.
	/// </summary>
	public class ExpandedState : DifficultyState
	{

		/// <summary>
		/// Adds no behaviour; the base OnEnter shows the expanded list and hides the normal lists,
		/// icon and header.
		/// </summary>
		public override DungeonState StateId {
			get {
				return DungeonState.Expanded;
			}
		}
	}
}
