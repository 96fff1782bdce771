// Stand-in for the Tapjoy Unity SDK (ads, offers and event tracking; namespace TapjoyUnity): it never connects, shows nothing and sends nothing.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();

		/// <summary>Never raised here: there is no ad network to connect to.</summary>
		public static event OnConnectSuccessHandler OnConnectSuccess;

		/// <summary>
		/// Always false here; in the SDK it becomes true once the connection succeeds.
		/// </summary>
		public static bool IsConnected
		{
			get { return false; }
		}

		public static void SetUserID(string userId)
		{
		}

		public static void SetUserLevel(int userLevel)
		{
		}

		public static void SetUserFriendCount(int friendCount)
		{
		}

		public static void SetUserCohortVariable(int variableIndex, string value)
		{
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, string value1Name, long value1, string value2Name, long value2, string value3Name, long value3)
		{
		}
	}

	public class TJActionRequest
	{
	}

	/// <summary>
	/// An ad placement. Its events are never raised here and it never has content.
	/// </summary>
	public class TJPlacement
	{
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);
		public delegate void OnPurchaseRequestHandler(TJPlacement placement, TJActionRequest request, string productId);
		public delegate void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;
		public static event OnPurchaseRequestHandler OnPurchaseRequest;
		public static event OnRewardRequestHandler OnRewardRequest;

		private readonly string name;

		private TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public string GetName()
		{
			return name;
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void RequestContent()
		{
		}

		public void ShowContent()
		{
		}
	}
}
