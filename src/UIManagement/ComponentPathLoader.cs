namespace UIManagement
{
	/// <summary>
	/// Gives the view path of a keyed panel, relative to UIDialogPaths.BasePath: the group's
	/// folder, then the key, e.g. "Main/SHOP_DIALOG".
	/// </summary>
	public static class ComponentPathLoader
	{
		public static string GetPath(ComponentPathType type, PanelKeyName key)
		{
			return string.Format("{0}/{1}", type, key);
		}
	}
}
