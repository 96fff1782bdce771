using Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Server.DServer
{
	/// <summary>
	/// The store's catalog and the check of a store purchase. "catalog" answers the products of
	/// the store table (Data/Shop/products) with the catalog's version. "validate" judges a
	/// purchase receipt: nothing here can verify a platform store's receipt, so every purchase
	/// is answered as failed and nothing is granted.
	/// </summary>
	public class StoreHandler : RequestHandler
	{
		public const string ProductTable = "Data/Shop/products";

		/// <summary>The version of the catalog the table holds.</summary>
		public const int CatalogVersion = 1;

		public StoreHandler()
		{
			storageKey = "store";
		}

		public override void Load(string gameId)
		{
		}

		public override void Save(string gameId)
		{
		}

		public override bool Handle(string method, Request req)
		{
			switch (method)
			{
				case "catalog":
					req.HandleResponse(new JObject
					{
						{ StringTable.GetString2(6779), CatalogVersion },
						{ StringTable.GetString2(28299), JArray.Parse(Resources.Load<TextAsset>(ProductTable).text) }
					});
					return true;
				case "validate":
					// The receipt names the purchase's transaction (order id), which the answer
					// names back.
					JObject receipt;
					try
					{
						receipt = JObject.Parse(req.RawPayload.Value<string>(StringTable.GetString2(29795)) ?? string.Empty);
					}
					catch (JsonException)
					{
						req.TryHandleError(Error("unreadable receipt"));
						return true;
					}
					req.HandleResponse(new JObject
					{
						{ StringTable.GetString2(28347), receipt.Value<string>(StringTable.Get(23875)) },
						{ StringTable.GetString2(28364), StringTable.GetString2(28509) }
					});
					return true;
				default:
					return false;
			}
		}
	}
}
