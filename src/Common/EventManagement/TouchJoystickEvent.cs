/*
 * Reports a touch joystick event type with a 2D position; unlike the other events here, Position
 * is a public field that can be changed after construction.
 */
using Common.EventManagement;
using UnityEngine;

namespace Common.EventManagement
{
	public class TouchJoystickEvent : GameEventWithType<TouchJoystickEventType>
	{
		public Vector2 Position;

		public TouchJoystickEvent(TouchJoystickEventType eventType, Vector2 position) : base(eventType)
		{
			this.Position = position;
		}
	}
}
