/*
 * Blueprint naming an attack class and the JSON values that fill it.
 */
using System;
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Game.NPC
{
	[Serializable]
	public class NPCAttackInfo : BlueprintBase
	{
		public string class_name;

		public JObject values;
	}
}
