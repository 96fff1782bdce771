namespace WorldMap
{
    /// <summary>
    /// Initialized once the server data is in; StarRatingsUpdated when a better rating is kept.
    /// </summary>
    public enum StarRatingsEventType
    {
		Initialized,
		StarRatingsUpdated
    }
}
