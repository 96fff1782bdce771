using System.Collections.Generic;
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	/// <summary>
	/// Shows modelEffect on the holder's model and gives the buff auraBuffName to every character
	/// within radius (GetTargets) for as long as it stays there and the aura lasts. Never ends by
	/// itself.
	/// </summary>
	public abstract class Aura : BaseBuff
	{
		protected float radius;
		private string auraBuffName;
		private Dictionary<CharController, BaseBuff> given = new Dictionary<CharController, BaseBuff>();

		public Aura(string modelEffect, string auraBuffName, float radius)
		{
			duration = float.PositiveInfinity;
			modelEffectPrefab = Common.Util.ResourceUtil.Load<GameObject>(modelEffect, false);
			this.auraBuffName = auraBuffName;
			this.radius = radius;
		}

		/// <summary>
		/// The characters with the holder's tag within radius.
		/// </summary>
		public virtual List<Collider> GetTargets(CharController cc)
		{
			List<Collider> targets = new List<Collider>();
			foreach (Collider c in Physics.OverlapSphere(cc.transform.position, radius))
			{
				if (c.tag == cc.tag)
				{
					targets.Add(c);
				}
			}
			return targets;
		}

		public override void OnTick(CharController cc)
		{
			List<CharController> inside = new List<CharController>();
			foreach (Collider c in GetTargets(cc))
			{
				CharController target = c.GetComponent<CharController>();
				if (target != null && !inside.Contains(target))
				{
					inside.Add(target);
					if (!given.ContainsKey(target))
					{
						given[target] = target.GetBuffController().AddBuff(auraBuffName, new float[0]);
					}
				}
			}
			foreach (CharController target in new List<CharController>(given.Keys))
			{
				if (!inside.Contains(target))
				{
					TakeBack(target);
				}
			}
		}

		public override void OnExit(CharController cc)
		{
			foreach (CharController target in new List<CharController>(given.Keys))
			{
				TakeBack(target);
			}
		}

		private void TakeBack(CharController target)
		{
			BaseBuff buff = given[target];
			given.Remove(target);
			// A destroyed character has taken its buffs with it.
			if (target != null && buff != null)
			{
				target.GetBuffController().RemoveBuff(buff);
			}
		}
	}
}
