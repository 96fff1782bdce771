namespace UIManagement
{
	/// <summary>
	/// The group of views a panel key belongs to; it names the folder of the group's views.
	/// </summary>
	public enum ComponentPathType
	{
		Main
	}
}
