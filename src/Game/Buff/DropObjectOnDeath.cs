/*
 * Permanent buff that, when the bearer dies, spawns the prefab loaded from dropResourcePath at the
 * bearer's position and rotation, or logs an error if nothing loaded. The prefab is loaded in the
 * constructor, so changing dropResourcePath afterwards has no effect.
 */
using UnityEngine;
using Common.Util;
using Game.Core;
using Game.Skill;

namespace Game.Buff
{

	public class DropObjectOnDeath : BaseBuff
	{
		GameObject obstacle;
		public string dropResourcePath = "MeleeTombstone";

		public DropObjectOnDeath (SkillLevel sl)
		{
			duration = float.PositiveInfinity;
			obstacle = Resources.Load (dropResourcePath) as GameObject;
		}

		public override void OnDeath (CharController cc)
		{
			base.OnDeath (cc);
			if (obstacle != null) {
				GameObject gameObject = UnityEngine.Object.Instantiate (obstacle) as GameObject;
				gameObject.transform.position = cc.transform.position;
				gameObject.transform.rotation = cc.transform.rotation;
			} else {
				Logger.LogError ("DropObjectOnDeath => obstacle is null. Char is " + cc.name, LoggerCategory.NO_CATEGORY);
			}
		}

	}
}
