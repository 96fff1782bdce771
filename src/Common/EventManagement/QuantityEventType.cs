namespace Common.EventManagement
{
	/// <summary>
	/// What changed on a quantity: its amount or its maximum.
	/// </summary>
	public enum QuantityEventType
	{
		AmountChanged,
		MaxAmountChanged
	}
}
