/*
 * State entered when the dungeon manager reports this difficulty as unlocked; entering it shows
 * the Unlocked bindings and the star-rating button.
 */
using Common.Util;
using Common.Dungeon;
using Common.FiniteStateMachine;
namespace WorldMap.UI
{
	public class UnlockedState : DifficultyState
	{
		public UnlockedState () {
		}
		
		public override DungeonState StateId {
			get {
				return DungeonState.Unlocked;
			}
		}
		
		public override void OnEnter() {
			base.OnEnter ();
			// The icon sprite follows the selected difficulty's id.
			SetLevelText(DungeonUtil.GetDifficultyNameForId(base.key.GetDifficulty()));
		}

	}
}
