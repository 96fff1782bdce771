// Stand-in for the MobileAppTracking (MAT) SDK's native binding: nothing is measured or sent.
namespace MATSDK
{
	public static class MATBinding
	{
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
		}

		public static void MeasureEvent(MATEvent matEvent)
		{
		}
	}
}
