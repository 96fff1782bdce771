/*
 * Elite aura whose behaviour comes entirely from Aura, built with two table strings and 10 as the
 * third argument.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public class EliteAuraManaburn : Aura
	{
		public EliteAuraManaburn (params float[] args) : base (Helpers.StringTable.GetString2 (66498), Helpers.StringTable.GetString2 (66525), 10f)
		{
		}
	}
}
