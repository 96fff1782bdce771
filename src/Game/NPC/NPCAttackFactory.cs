/*
 * Loads NPC attack blueprints and turns each into an attack object. CreateItem joins the
 * Game.Core.Attacks namespace and class_name into a type name. Through reflection, it calls the
 * generic JObject.ToObject with that type on the blueprint's values.
 */
using System;
using System.Reflection;
using Blueprint.Factory;
using Common.Dungeon;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using Game.Core.Attacks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Game.NPC
{
	public class NPCAttackFactory : BlueprintFactory
	{
		public override string GetBlueprintKey()
		{
			return "Blueprints/NPCAttackInfo";
		}

		protected override object CreateItem(IBlueprint iBlueprint)
		{
			NPCAttackInfo nPCAttackInfo = (NPCAttackInfo)iBlueprint;
			// Type.GetType returns null for a name it cannot resolve, which makes
			// MakeGenericMethod throw.
			return (BaseAttack)typeof(JObject).GetMethod("ToObject", new Type[1] { typeof(JsonSerializer) }).MakeGenericMethod(Type.GetType(string.Format("{0}.{1}", "Game.Core.Attacks", nPCAttackInfo.class_name))).Invoke(nPCAttackInfo.values, new object[1] { JSONUtil.Settings });
		}

		protected override BlueprintBase ParseBlueprint(JObject baseBlueprint)
		{
			return baseBlueprint.ToObject<NPCAttackInfo>(JSONUtil.Settings);
		}
	}
}
