using Common.Item;

namespace Game.Gameplay
{
	/// <summary>
	/// A currency pickup for gold.
	/// </summary>
	public class GoldPickup : CurrencyPickup
	{
		protected override void InitData()
		{
			base.InitData(CURRENCY_IDs.GOLD, "UI.GOLD_AMOUNT");
		}
	}
}
