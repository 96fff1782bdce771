namespace WorldMap
{
    /// <summary>
    /// Initialized is the only event type so far.
    /// </summary>
    public enum StarRatingsEventType
    {
		Initialized
    }
}
