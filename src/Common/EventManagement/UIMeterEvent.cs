/*
 * Pairs a meter event type with the GameObject it refers to; the object is set once in the
 * constructor and read through MeterObject.
 */
using Common.EventManagement;
using UnityEngine;

namespace Common.EventManagement
{
	public class UIMeterEvent : GameEventWithType<UIMeterEventType>
	{
		private GameObject meterObject;

		public GameObject MeterObject
		{
			get
			{
				return this.meterObject;
			}
		}

		public UIMeterEvent(UIMeterEventType eventType, GameObject meterObject) : base(eventType)
		{
			this.meterObject = meterObject;
		}
	}
}
