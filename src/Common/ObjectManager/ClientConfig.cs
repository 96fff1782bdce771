using System.Collections.Generic;
using Common.Util;

namespace Common.ObjectManager
{
	public static class ClientConfig
	{
		static Dictionary<string, string> _Data;

		/// <summary>
		/// A missing key, or a table not yet created, logs an error and returns null.
		/// </summary>
		public static string GetValue( string key )
		{
			if ( _Data != null && _Data.ContainsKey( key ) )
			{
				return _Data[key] ;
			}
			Logger.LogError( "No entry found in TABLE_CLIENTCONFIG for the ID " + key, LoggerCategory.NO_CATEGORY );

			return null;
		}

		/// <summary>
		/// Returns false and logs an error while no table exists.
		/// </summary>
		public static bool HasKey( string key )
		{
			if ( _Data != null )
			{
				return _Data.ContainsKey( key );
			}
			Logger.LogError( "Client config not yet created !", LoggerCategory.NO_CATEGORY );
			return false;
		}

		public static void ClearSettings()
		{
			_Data = null;
		}
	}
}
