/*
 * Elite aura with 15 as the third base argument. It reparents its effect the same way the guardian
 * aura does, and it only ever targets the player.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteAuraSlow : Aura
	{
		public EliteAuraSlow (params float[] args) : base (Helpers.StringTable.GetString2 (66678), Helpers.StringTable.GetString2 (66697), 15f)
		{
		}

		public override void OnApply (CharController cc)
		{
			modelEffect.transform.parent = cc.GetModel ().transform.Find (Helpers.StringTable.GetString2 (55377));
		}

		public override List<Collider> GetTargets (CharController cc)
		{
			// Returns the player's collider when the player is within radius of the bearer;
			// otherwise, including when no player object exists, it returns an empty list.
			GameObject player = cc.GetPlayerObject ();
			if (player != null) {
				if (radius >= Vector3.Distance (player.transform.position, cc.transform.position)) {
					return new List<Collider> () { player.collider };
				}
			}
			return new List<Collider> ();
		}
	}
}
