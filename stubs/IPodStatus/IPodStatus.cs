// Stand-in for the iOS native music-status plugin (IPodStatus): there is no native music player here, so no status is ever reported.
public static class IPodStatus
{
	public static void SetupNotifications(string objectName, string methodName)
	{
	}
}
