using Common.ObjectManager;

namespace Common.Settings
{
	/// <summary>
	/// The settings screen's switches that the client config decides.
	/// </summary>
	public static class SettingsUtil
	{
		/// <summary>
		/// The coupon button shows when the config's "RedeemCoupon" is "1".
		/// </summary>
		public static bool IsRedeemCouponAvailable()
		{
			return ClientConfig.GetValue("RedeemCoupon") == "1";
		}
	}
}
