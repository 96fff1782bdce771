/*
 * When the health-activated base triggers, multiplies the owner's movement speed by args[2], and
 * divides by the same value on deactivation. Activation and deactivation must pair up for the
 * speed to return to its earlier value.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class Cowardness : HealthActivatedPassive
	{
		private GameObject effectPrefab;
		private GameObject currentEffect;
		private GameObject currentExplosion;
		private float speedModifier;

		public Cowardness (params float[] args) : base ("Cowardness", args)
		{
			speedModifier = args [2];
			buffText = "fx_EnergyClaw";
		}

		protected override void OnActivated (CharController cc)
		{
			cc.GetComponent<PlayerController> ().movementSpeed *= speedModifier;
		}

		protected override void OnDeactivated (CharController cc)
		{ 
			cc.GetComponent<PlayerController> ().movementSpeed /= speedModifier;
		}
	}

}
