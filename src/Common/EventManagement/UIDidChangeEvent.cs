/*
 * A GameEvent that carries no data, so only its class tells handlers what happened.
 */
using Common.EventManagement;

namespace Common.EventManagement
{
	public class UIDidChangeEvent : GameEvent
	{
	}
}
