using Game.Buff;

namespace Common.EventManagement
{
	/// <summary>
	/// A buff came onto a character (ADD) or went off it (REMOVE); its BuffController dispatches it.
	/// </summary>
	public class BuffEvent : GameEvent
	{
		public BUFF_EVENT_TYPE type;
		public BaseBuff buff;

		public BuffEvent(BUFF_EVENT_TYPE type, BaseBuff buff)
		{
			this.type = type;
			this.buff = buff;
		}
	}
}
