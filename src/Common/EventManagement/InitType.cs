/*
 * Five members numbered 0 to 4, with Login first and Done last.
 */
namespace Common.EventManagement
{
	public enum InitType
	{
		Login,
		AssetBundle,
		ShowLoadingBar,
		InitManager,
		Done
	}
}
