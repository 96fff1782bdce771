namespace Village.Familytree
{
    /// <summary>
    /// The game server commands of the family tree.
    /// </summary>
    public static class ServerMessages
    {
        public const string FAMILY = "getFamilyTree";
        public const string FAMILY_UPGRADE = "upgradeTraitPath";
    }
}
