namespace Common.Dungeon
{
	/// <summary>
	/// Callback to use when loading finishes.
	/// </summary>
	public delegate void LoadFinishedCallback (DungeonVendorSlot[] slots); 

	/// <summary>
	/// Members are numbered 0 to 2 by order, so new ones belong at the end.
	/// </summary>
	enum PlayTime
	{
		OpenSession,
		AvrgSessionLength,
		NumSessions
	};

}
