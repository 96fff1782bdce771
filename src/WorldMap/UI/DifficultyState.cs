using Common.FiniteStateMachine;
using UnityEngine;
namespace WorldMap.UI
{
	/// <summary>
	/// Abstract Base State for the DungeonState
	/// </summary>
	public class DifficultyState : FSMState<DifficultyInfoRef, DungeonState>
	{
		public DifficultyState ()
		{
		}
		
		public override void OnEnter() {
			
			// show the objects based on the state
			RefreshGameObjectActiveStatus(this.StateId);
		}
		
		/// <summary>
		/// Refreshes the game object active status based on the current dungeon state.
		/// </summary>
		/// <param name='CurrentState'>
		/// Current state.
		/// </param>
		protected void RefreshGameObjectActiveStatus(DungeonState CurrentState)
		{
			// Each binding is shown only when its state matches, so an object bound to several
			// states needs one binding per state.
			foreach (StateObjectBinding go in this.key.gameObjectBindings) {
				go.go.SetActive(go.state == CurrentState);
			}
			UpdateExpandedView(CurrentState == DungeonState.Expanded);

			// The icon is set here, then UpdateExpandedView and UpdateStarRatingView may override
			// it, so the order of these calls decides its final visibility.
			base.key.difficultyIcons[0].gameObject.SetActive(CurrentState == DungeonState.Unlocked);

			base.key.expandStarRatingButton.gameObject.SetActive(CurrentState == DungeonState.Unlocked || CurrentState == DungeonState.ExpandedStarRating);
			UpdateStarRatingView(CurrentState == DungeonState.ExpandedStarRating);
		}

		private void UpdateExpandedView(bool expanding) {
			bool activeIfExpanding = expanding;
			GameObject[] objectsToToggle = { base.key.expanded.gameObject };
			Common.Util.GameObjectUtil.SetActive(activeIfExpanding, objectsToToggle);

			bool activeIfShrinking = !expanding;
			GameObject[] objectsToToggle2 = { 
				base.key.friends.gameObject,
				base.key.global.gameObject,
				base.key.difficultyIcons[0].gameObject,
				base.key.header
			};
			Common.Util.GameObjectUtil.SetActive(activeIfShrinking, objectsToToggle2);			
		}

		private void UpdateStarRatingView(bool previewingStarRatings) {
			// The current behavior for showing star ratings is quite different than the rest.
			// Diff cannot be changed and the "collapse button" is not visible
			// This may change in future versions of the game.
			base.key.body.SetActive(!previewingStarRatings);

			// In the star-rating view the Unlocked bindings and the icon are switched back on,
			// overriding the per-state pass above.
			if (previewingStarRatings) {
				// If previewing all trials in a dungeon, show the objects of the unlocked state.
				foreach (StateObjectBinding go in this.key.gameObjectBindings) {
					if (go.state == DungeonState.Unlocked) {
						go.go.SetActive(true);
					}					
				}

				// Show the difficulty icon.
				UISprite currentDungeonDifficultyIcon = this.key.difficultyIcons[0];
				GameObject iconContainerObj = currentDungeonDifficultyIcon.gameObject;
				iconContainerObj.SetActive(true);
			}
		}

		/// <summary>
		/// Only the first icon in difficultyIcons is ever changed.
		/// </summary>
		protected void SetLevelText (string spriteName) {
			base.key.difficultyIcons[0].spriteName = spriteName;
		}
	}
}
