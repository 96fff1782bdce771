namespace Village.UI
{
    /// <summary>
    /// The alchemist's two modes, in the order of its mode switch's pages: upgrading an item with
    /// an orb, and setting a gem into an item's socket.
    /// </summary>
    public enum AlchemyMode
    {
        Orb,
        Gem
    }
}
