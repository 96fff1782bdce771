using System.Collections.Generic;
using Common.Util;

namespace Common.ObjectManager
{
	public static class ClientConfig
	{
		static Dictionary<string, string> _Data;

		public const string LocalConfigPath = "Config/ClientConfig";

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

		/// <summary>
		/// Replaces the table with the config's entries; a null config leaves an empty table.
		/// </summary>
		public static void Set( Newtonsoft.Json.Linq.JObject config )
		{
			_Data = new Dictionary<string, string>();
			if ( config != null )
			{
				foreach ( KeyValuePair<string, Newtonsoft.Json.Linq.JToken> entry in config )
				{
					_Data[entry.Key] = entry.Value.ToString();
				}
			}
		}

		/// <summary>
		/// Fills the table from the local config file (Resources/Config/ClientConfig), for the
		/// DummyServer path, which asks no server for its config.
		/// </summary>
		public static void SetLocal()
		{
			UnityEngine.TextAsset config = UnityEngine.Resources.Load<UnityEngine.TextAsset>( LocalConfigPath );
			Set( config != null ? Newtonsoft.Json.Linq.JObject.Parse( config.text ) : null );
		}

		public static void ClearSettings()
		{
			_Data = null;
		}
	}
}
