/*
 * Holds one hit's data: amount, relative amount, crit, blockability, damage type, direction, melee
 * flag, and whether it was dodged or blocked. It is serializable so it can be stored as a plain
 * value.
 */
using UnityEngine;

namespace Game.Core {
	[System.Serializable]
	public class Damage {
		
		public float value;
		public float relativeValue;		
		public bool crit;
		public bool blockable;
		public DamageType type;

		public Vector3 direction = Vector3.zero;
		
		public bool dodged;
		public bool blocked;

		public bool isMelee;
		
		public Damage(float v, float r, Vector3 d = default(Vector3), bool c=false, DamageType t= DamageType.PHYSICAL, bool b=true, bool isMelee=false) {
			value = v;
			relativeValue = r;
			crit = c;
			blockable = b;
			type = t;
			direction = d;
			this.isMelee = isMelee;
		}

		/// <summary>
		/// Copies all nine fields, including the dodged and blocked outcome; the other constructor
		/// always leaves those two false.
		/// </summary>
		public Damage(Damage d) {
			value = d.value;
			relativeValue = d.relativeValue;
			crit = d.crit;
			blockable = d.blockable;
			type = d.type;
			direction = d.direction;

			dodged = d.dodged;
			blocked = d.blocked;

			isMelee = d.isMelee;
		}
		
	}
}
