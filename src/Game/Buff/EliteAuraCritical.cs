/*
 * Elite aura whose behaviour comes entirely from Aura, built with two table strings and 10 as the
 * third argument.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteAuraCritical : Aura
	{
		public EliteAuraCritical (params float[] args) : base (Helpers.StringTable.GetString2 (66314), Helpers.StringTable.GetString2 (66341), 10f)
		{
		}
	}
}
