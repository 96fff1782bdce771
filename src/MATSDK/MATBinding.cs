// Stand-in for the MobileAppTracking (MAT) SDK's native binding: it keeps the names of the
// events it is told to measure; nothing is sent.
using System.Collections.Generic;

namespace MATSDK
{
	public static class MATBinding
	{
		public static readonly List<string> MeasuredEvents = new List<string>();

		public static void Init(string advertiserId, string conversionKey)
		{
		}

		public static void SetUserId(string userId)
		{
		}

		public static void MeasureSession()
		{
		}

		public static void MeasureEvent(string eventName)
		{
			MeasuredEvents.Add(eventName);
		}

		public static void MeasureEvent(MATEvent matEvent)
		{
			MeasuredEvents.Add(matEvent.StringParam);
		}
	}
}
