using System;
using Common.Material;

namespace Common.BundleContents
{
	/// <summary>
	/// What a bundle (a quest reward, a daily quest's prize) holds, as the data tables give it.
	/// </summary>
	[Serializable]
	public class BundleContent
	{
		public Currency[] currencies = new Currency[0];
	}
}
