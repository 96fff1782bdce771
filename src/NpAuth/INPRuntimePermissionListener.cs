/*
 * Callback contract, built on INPListenerType, that receives the result of a permission request:
 * its request code, the permissions and the grant results.
 */
namespace NpAuth
{
	public interface INPRuntimePermissionListener : INPListenerType
	{
		void OnRequestPermissionsResult(int requestCode, string[] permissions, int[] grantResults);
	}
}
