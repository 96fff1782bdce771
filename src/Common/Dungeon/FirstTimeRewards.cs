/*
 * Serializable data holding one item id and an array of currencies.
 */
using System;
using Common.Material;

namespace Common.Dungeon
{
	[Serializable]
	public struct FirstTimeRewards
	{
		public int itemId;
		public Currency[] currencies;
	}
}
