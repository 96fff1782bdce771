namespace Common.EventManagement
{
	/// <summary>
	/// The state of the level in play: SCENE_IDLE once its intro (the start room's tour) is over
	/// and the player has the controls.
	/// </summary>
	public class SceneEvent : GameEventWithType<SCENE_EVENT_TYPE>
	{
		/// <summary>Whether the player has the controls in this state.</summary>
		public readonly bool playerControls;

		public SceneEvent(SCENE_EVENT_TYPE eventType, bool playerControls) : base(eventType)
		{
			this.playerControls = playerControls;
		}
	}
}
