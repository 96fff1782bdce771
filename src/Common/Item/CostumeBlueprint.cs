/*
 * Serializable costume data that also exposes its id and idString through IType.
 * GetLocalizedLocation gives the localized location text, or an empty string when no location is
 * set.
 */
using System;

using Blueprint.Factory;
using Common.Type;
using Common.Util;
namespace Common.Item
{
    [Serializable]
    public class CostumeBlueprint : BlueprintBase, IType
    {
        public string description;

        public string prefab;

        public bool removesHair;

        public bool removesBeard;

        public int basePriceSkulls;

        public string location;

        /// <summary>
        /// True unless the loaded data sets it otherwise.
        /// </summary>
        public bool show = true;

        public int GetTypeId()
        {
            return id;
        }

        public string GetTypeName()
        {
            return idString;
        }

        public string GetLocalizedLocation()
        {
            if (!string.IsNullOrEmpty(location))
            {
                // Only a non-empty key is localized, so an unset location yields an empty string.
                return LocaUtil.Localize(location);
            }
            return string.Empty;
        }
    }
}
