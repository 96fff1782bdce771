/*
 * Shows the maintenance overlay with its countdown in seconds when the JSON carries the
 * maintenance tag, and hides it, passing zero, otherwise.
 */
namespace Common.Util
{
	public static class MaintenanceUtil
	{
		/* Methods */
		public static void ApplyMaintenanceState( Newtonsoft.Json.Linq.JObject json )
		{
			Newtonsoft.Json.Linq.JToken mView;
			if ( json.TryGetValue( Config.JsonTags.MAINTENANCE_SECONDS_UNTIL_MAINTENANCE, out mView ) )
			{
				ObjectManager.ObjectManagerHub.Instance.DialogManager.ShowMaintenanceOverlay( true, mView.ToObject<int>() );
			}
			else
			{
				ObjectManager.ObjectManagerHub.Instance.DialogManager.ShowMaintenanceOverlay( false, 0 );
			}
		}
	}
}
