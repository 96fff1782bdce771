/*
 * Elite aura relying wholly on Aura, built with two table strings and 10 as the third argument.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteAuraReflect : Aura
	{
		public EliteAuraReflect (params float[] args) : base (Helpers.StringTable.GetString2 (66590), Helpers.StringTable.GetString2 (66615), 10f)
		{
		}
	}
}
