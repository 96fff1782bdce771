using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Server.DServer
{
	public class PlayerHandler : RequestHandler
	{
		private static Dictionary<string, int> enumDic = null;

		/// <summary>
		/// Holds the nickname; it is only written back to preferences by Save.
		/// </summary>
		private string keyLocal = string.Empty;

		public PlayerHandler() { storageKey = "player"; }

		public override void Load(string _XMLData)
		{
			keyLocal = ReadPreference(_XMLData);
		}

		public override void Save(string _XMLData)
		{
			WritePreference(_XMLData, keyLocal);
		}

		public override bool Handle(string key, Request request)
		{
			if (key == null)
			{
				return false;
			}
			if (enumDic == null)
			{
				enumDic = new Dictionary<string, int>(2)
				{
					{"get_nickname",0},
					{"set_nickname",1},
				};
			}
			int enumValue;
			if (enumDic.TryGetValue(key, out enumValue))
			{
				switch (enumValue)
				{
					case 0:
						JObject response = new JObject();
						response.Add("nickname", JToken.FromObject(keyLocal));
						request.HandleResponse(response);
						break;

					case 1:
						// Stores the whole param as JSON text, not one field of it; set_nickname
						// sends no response.
						keyLocal = request.RawPayload.ToString();
						break;

					default:
						return false;
				}
			}
			else
			{
				return false;
			}

			return true;
		}
	}
}
