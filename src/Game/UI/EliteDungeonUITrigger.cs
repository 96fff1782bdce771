namespace Game.UI
{
	using UnityEngine;

	/**
	 * @info UI
	 * Enables to trigger the elite dungeon UI.
	 * @ref Assets/Content/Scenes/Dungeon/UI/Default/Prefab/Col/PF_UI_Traveller2.prefab
	 **/
	public class EliteDungeonUITrigger : MonoBehaviour
	{
		/* Attributes */

		/**
		 * @info UI
		 **/
		public string locaKey;
		
		/* Monobehaviour */

		/**
		 * @info UI
		 **/
		void Start()
		{
			// Opens the pop-up as soon as this object starts, or refreshes it if it is already
			// open, with this object as caller.
			EliteDungeonUI.Trigger(locaKey, this.gameObject);
		}
	}
}
