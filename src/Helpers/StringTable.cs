namespace Helpers {
    /// <summary>
    /// Stands for the game's encrypted string table, which the scripts do not hold: a string is
    /// an opaque token made from its id, so two places that use the same id agree.
    /// </summary>
    public static class StringTable {
        public static string GetString2(int id) {
            return "s" + id;
        }

        public static string Get(int id) {
            return GetString2(id);
        }
    }
}
