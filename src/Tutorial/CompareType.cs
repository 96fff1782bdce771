namespace Tutorial
{
	/// <summary>
	/// How a TutorialCondition compares the stored value with its own.
	/// </summary>
	public enum CompareType
	{
		Equals,
		GreaterEq,
		Greater,
		LowerEq,
		Lower
	}
}
