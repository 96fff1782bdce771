/*
 * Names the three spatial axes, where X is 0, Y is 1 and Z is 2.
 */
namespace Common.Util
{
	public enum Axis
	{
		X,
		Y,
		Z
	}
}
