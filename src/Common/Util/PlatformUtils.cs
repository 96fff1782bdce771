/*
 * Reports a fixed platform id of 1 and derives the name from it: 1 maps to iOS, any other id to
 * Android.
 */
using UnityEngine;

namespace Common.Util
{
    public static class PlatformUtils
    {
        public static int GetPlatformId()
        {
            return 1;
        }

        public static string GetPlatformName()
        {
            if (GetPlatformId() == 1)
            {
                return "iOS";
            }
            return "Android";
        }
    }
}
