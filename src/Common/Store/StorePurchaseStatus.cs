/*
 * Purchase statuses numbered 0 to 3: NEW, SENT, VALIDATED, FAILED.
 */
namespace Common.Store
{
	public enum StorePurchaseStatus
	{
		NEW,
		SENT,
		VALIDATED,
		FAILED
	}
}
