/*
 * Builds string keys for funnel events and funnels, and maps elite dungeon ids to funnels.
 */
namespace Common.Tracking
{
    public class TrackerUtil
    {
        /// <summary>
        /// The key is the enum's numeric value, then a separator from the string table, then its
        /// name, so a value 7 named X gives 7, the separator, then X.
        /// </summary>
        public static string BuildEventKey(FunnelEvent funnelEvent)
        {
            return string.Concat(((int)funnelEvent).ToString(), Helpers.StringTable.GetString2(18674), funnelEvent.ToString());
        }

        public static string BuildFunnelKey(Funnel funnel)
        {
            return string.Concat(((int)funnel).ToString(), Helpers.StringTable.GetString2(18674), funnel.ToString());
        }

        /// <summary>
        /// Only these six dungeon ids map to an elite funnel, for example 2120 to Elite_Vault; any
        /// other id yields Funnel.None.
        /// </summary>
        public static Funnel ToFunnel(int dgnId)
        {
            switch (dgnId)
            {
                case 1120:
                    return Funnel.Elite_Crypt;
                case 2120:
                    return Funnel.Elite_Vault;
                case 3120:
                    return Funnel.Elite_Swamp;
                case 4120:
                    return Funnel.Elite_Magma;
                case 5120:
                    return Funnel.Elite_Forest;
                case 6120:
                    return Funnel.Elite_Ice;
            }
            return Funnel.None;
        }
    }
}
