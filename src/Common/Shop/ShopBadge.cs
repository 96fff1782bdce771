/*
 * Serializable badge enum with one member, LIMITED_TIME, whose value is 0.
 */
using System;

namespace Common.Shop
{
	[Serializable]
	public enum ShopBadge
	{
		LIMITED_TIME
	}
}
