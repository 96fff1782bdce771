using System;
using Blueprint.Factory;

namespace Common.Item
{
	/// <summary>
	/// The gold price of a cubelet of one tier; its id is the tier.
	/// </summary>
	[Serializable]
	public class CubeletConversion : BlueprintBase
	{
		public int price_per_cubelet;
	}
}
