namespace Common.EventManagement
{
	/// <summary>
	/// Damage dealt in combat: DEALT when the hero's side hit an enemy, RECEIVED when the hero's side
	/// took it.
	/// </summary>
	public class DamageEvent : GameEventWithType<DamageEventType>
	{
		public float value;

		public DamageEvent(float value, DamageEventType eventType) : base(eventType)
		{
			this.value = value;
		}
	}
}
