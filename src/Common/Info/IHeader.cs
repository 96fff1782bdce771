namespace Common.Info
{
    /// <summary>
    /// Header info
    /// </summary>
    public interface IHeader
    {
        /// <summary>
        /// Get the header text
        /// </summary>
        string GetHeaderText();
    } 

	/// <summary>
	/// Info.
	/// </summary>
	public interface IInfo 
	{
		/// <summary>
		/// Gets the info text.
		/// </summary>
		Common.UI.Dialogs.InfoData GetInfoText ();

		
	}

}
