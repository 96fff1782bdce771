/*
 * Elite aura relying wholly on Aura, built with two table strings and 10 as the third argument.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteAuraSpeed : Aura
	{
		public EliteAuraSpeed (params float[] args) : base (Helpers.StringTable.GetString2 (66754), Helpers.StringTable.GetString2 (66775), 10f)
		{
		}
	}
}
