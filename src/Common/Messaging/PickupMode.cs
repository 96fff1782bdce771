/*
 * Two pickup modes, Old 0 and New 1, with Old as the default.
 */
namespace Common.Messaging
{
	public enum PickupMode
	{
		Old,
		New
	}
}
