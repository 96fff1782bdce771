/*
 * Store contract: initialize, restore purchases, request products by string array, purchase, take
 * a result callback, finish.
 */
namespace Common.Store
{
	public interface StoreIntegration
	{
		void Initialize();

		void RestorePurchases();

		void RequestProducts(string[] p0);

		void PurchaseProduct(string p0);

		void OnPurchaseResult(bool p0, string p1, string p2);

		void Finish();
	}
}
