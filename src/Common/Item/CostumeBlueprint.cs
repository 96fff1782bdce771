using System;

using Blueprint.Factory;
using Common.Util;
namespace Common.Item
{
    [Serializable]
    public class CostumeBlueprint : BlueprintBase
    {
        public string description;

        public string prefab;

        public bool removesHair;

        public bool removesBeard;

        public int basePriceSkulls;

        public string location;

        /// <summary>
        /// Defaults to true when the data does not set it.
        /// </summary>
        public bool show = true;

        public string GetLocalizedLocation()
        {
            // An unset location yields an empty string, not a localized key.
            if (!string.IsNullOrEmpty(location))
            {
                return LocaUtil.Localize(location);
            }
            return string.Empty;
        }
    }
}
