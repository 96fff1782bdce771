/*
 * Four view event kinds numbered 0 to 3 in declaration order.
 */
namespace Common.EventManagement
{
	public enum QuantitiesViewEventType
	{
		QuantitiesViewInitialized,
		PreviousLayoutCleared,
		NewElementsCreated,
		LayoutAnimationComplete
	}
}
