/*
 * Base for elite buffs: it never expires and loads a shared model effect prefab, and its
 * constructor args are ignored.
 */
using UnityEngine;
using Common.Util;
using Game.Core;

namespace Game.Buff
{
	public class EliteBuff : BaseBuff
	{
		public EliteBuff (params float[] args)
		{
			duration = float.PositiveInfinity;
			modelEffectPrefab = ResourceUtil.Load<GameObject> (Helpers.StringTable.GetString2 (66834), false);
		}
	}
}
