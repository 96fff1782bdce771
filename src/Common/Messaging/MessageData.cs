/*
 * JSON shape of a message: snake_case fields are mapped by attribute, attachments stay raw
 * objects, and metadata wraps the object that message data reads.
 */
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;

namespace Common.Messaging{
	[Serializable]
	public class MessageData {
		public int id;
		public int type;
		public string sender;
		[Newtonsoft.Json.JsonProperty("is_read")]
		public bool isRead;
		public int timestamp;
		
		public JObject[] attachments;
		[Newtonsoft.Json.JsonProperty("meta_data")]
		public MetaData metaData;
	}
	[Serializable]
	public class MetaData {
		public JObject data;
	}
}
