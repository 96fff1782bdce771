/*
 * Single method returning a CurrencyAddMode value, either Full or Delta.
 */
namespace Common.Material
{
	public interface ILootConfig
	{
		CurrencyAddMode GetCurrencyAddMode();
	}
}
