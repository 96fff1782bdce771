using UnityEngine;
using Common.Util;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Server.DServer
{
	public abstract class RequestHandler
	{
		public static bool debugLogging = false;

		// The keys of the requests' and responses' JSON, and the result values.
		public const string k_KeyIndex = "key";
		public const string k_PasswordIndex = "password";
		public const string k_ResultIndex = "result";
		public const string k_ErrorIndex = "error";
		public const string k_InventoryIndex = "inventory";
		public const string k_EquipmentIndex = "equipment";
		public const string k_BlueprintIndex = "blueprint";
		public const string k_OwnedIndex = "owned";
		public const string k_UpgradableIndex = "unowned";
		public const string k_HeroIDCounterIndex = "hero_id_counter";
		public const string k_ServerIDIndex = "id";
		public const string k_ReviveCostIndex = "amount";
		public const int k_OK = 0;
		public const int k_Fail = 1;
		public const int k_Duplicated = 2;

		protected string storageKey = string.Empty;

		/// <summary>
		/// The running server; a handler reaches the others' data through Handler.
		/// </summary>
		public static DummyServer Server;

		/// <summary>
		/// The handler of the type, holding the current player's data.
		/// </summary>
		protected static T Handler<T>() where T : RequestHandler
		{
			return Server.GetHandler<T>();
		}

		/// <summary>
		/// An answer that carries only the error. A refusal goes to the request's callback where
		/// the caller reads the error from the answer, else to its error path (TryHandleError).
		/// </summary>
		public static JObject Error(string message)
		{
			return new JObject { { k_ErrorIndex, message } };
		}

		public abstract void Load(string _XMLData);
		public abstract void Save(string _XMLData);
		public abstract bool Handle(string _Key, Request _request);

		public string GetStorageKey()
		{
			return storageKey;
		}

		protected string ReadPreference(string _XMLData)
		{
			// The slot name is the prefix plus the handler key, so "save1" and "skill" give
			// "save1.skill". A missing slot reads as an empty string.
			string data = PlayerPrefs.GetString(_XMLData + "." + storageKey);
			if (debugLogging)
			{
				// Logs the full stored value, only while debugLogging is on.
				Logger.Log("Get " + storageKey + "<" + data + System.Environment.NewLine);
			}
			return data;
		}

		protected void WritePreference(string _XMLData, string _SetXMLData)
		{
			if (debugLogging)
			{
				Logger.Log("Set " + storageKey + "<" + _SetXMLData + System.Environment.NewLine);
			}
			PlayerPrefs.SetString(_XMLData + "." + storageKey, _SetXMLData);
		}

		protected JArray ToJsonArray<T>(T[] array)
		{
			JArray j_array = new JArray();
			// Each element must serialise to a JSON object; a null array throws.
			foreach (T t in array)
			{
				j_array.Add(JObject.FromObject(t, JSONUtil.AllowIntegerEnumSerializer));
			}
			
			return j_array;
		}
	}
}
