/*
 * State entered when the dungeon manager reports this difficulty as locked; entering it shows only
 * the objects bound to Locked.
 */
using Common;
using Common.Dungeon;
using Common.Util;
using Common.FiniteStateMachine;
namespace WorldMap.UI
{
	public class LockedState : DifficultyState
	{
		public LockedState () {
		}
		
		public override DungeonState StateId {
			get {
				return DungeonState.Locked;
			}
		}
		
		public override void OnEnter() {
			base.OnEnter ();
			// The icon sprite comes from a fixed key, not from the selected difficulty.
			SetLevelText (DungeonUtil.GetDifficultyNameForId ("DUNGEON_MAP.MODAL.LOGO_SPIRIT_TRIALS"));
		}
	}
}
