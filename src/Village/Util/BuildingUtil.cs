/*
 * Static helpers for village buildings. They attach components to a building according to its id,
 * build and cache the overview's list of buttons, and pick an indoor model prefab for a level.
 * They also assemble localized stat, requirement and cost text and place a model's parent
 * transform according to a model name. CreateComponents has to run before GetOverviewData: the
 * overview reads the building's components, and the first result is cached in _overviewCache. That
 * cache and _rotationDict are static, so every caller shares them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Village.Buildings;
using Village.Crafting;
using Village.UI;

namespace Village.Util
{
    public class BuildingUtil
    {
        /// <summary>
        /// Keyed by Building instance through the key type's own equality, which the code here does
        /// not override. Entries are added but never removed.
        /// </summary>
        private static Dictionary<Building, BuildingOverviewData> _overviewCache = new Dictionary<Building, BuildingOverviewData>();
        public static Building GetBuildingTypeForRecipe(RECIPE_TYPE type)
        {
            // Parses the recipe type's member name as a BUILDING_IDs name, so it depends on both
            // enums using the same names, for example RECIPE_TYPE.ARMOR gives BUILDING_IDs.ARMOR.
            // Enum.Parse is case-sensitive here and throws if BUILDING_IDs has no member of that
            // name.
            return Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.GetBuilding((BUILDING_IDs)Enum.Parse(typeof(BUILDING_IDs), type.ToString()));
        }

        /// <summary>
        /// Works in two passes. The first adds the component that belongs to the building's id. The
        /// second adds an Upgrade to every upgradable id, so the specific component is always added
        /// before Upgrade.
        /// </summary>
        public static void CreateComponents(Building building)
        {
            switch (building.GetBuildingId())
            {
                case BUILDING_IDs.WEAPON:
                    building.AddComponent(new Workshop(RECIPE_TYPE.WEAPON,building));
                    break;
                case BUILDING_IDs.ARMOR:
                    building.AddComponent(new Workshop(RECIPE_TYPE.ARMOR, building));
                    break;
                case BUILDING_IDs.JEWLERY:
                    building.AddComponent(new Workshop(RECIPE_TYPE.JEWLERY, building));
                    break;
                // These ids and STASH, which has no case here, get no specific component, only the
                // Upgrade from the second switch. An id in neither switch gets no components at
                // all.
                case BUILDING_IDs.SOUL_STORAGE:
                case BUILDING_IDs.GOLD_VAULT:
                    break;
                case BUILDING_IDs.CUBE_VAULT:
                    building.AddComponent(new CubeVault(building));
                    break;
                case BUILDING_IDs.ALCHEMY:
                    building.AddComponent(new Alchemy(building));
                    break;
                case BUILDING_IDs.KEEP:
                    building.AddComponent(new Keep(building));
                    break;
            }

            switch (building.GetBuildingId())
            {
                case BUILDING_IDs.WEAPON:
                case BUILDING_IDs.ARMOR:
                case BUILDING_IDs.JEWLERY:
                case BUILDING_IDs.SOUL_STORAGE:
                case BUILDING_IDs.STASH:
                case BUILDING_IDs.ALCHEMY:
                case BUILDING_IDs.GOLD_VAULT:
                case BUILDING_IDs.CUBE_VAULT:
                case BUILDING_IDs.KEEP:
                    building.AddComponent(new Upgrade(building));
                    break;
            }
        }

        public static BuildingOverviewData GetOverviewData(Building building)
        {
            BuildingOverviewData data;
            // A cache hit skips the name and component walk, so changes made to the building after
            // the first call do not appear in the overview. The cache is by building, so the
            // buildings of a new login (BuildingManager.AddBuilding) get their own.
            if (_overviewCache.TryGetValue(building, out data))
            {
                return data;
            }
            data = new BuildingOverviewData();
            data.headerIdString = building.GetTypeName();
            // One button per component, in the order the component collection yields its values. A
            // building with no components gets a header and an empty button list.
            foreach (var item in building.GetComponents().Values)
            {
                ButtonData buttonData = new ButtonData();
                buttonData.dialog = item.GetDialogType();
                buttonData.idString = item.GetName();
                // The method group is bound to this component instance, so each button opens its
                // own component's dialog.
                buttonData.OpenDialog = item.OpenDialog;

                data.buttonData.Add(buttonData);
            }
            _overviewCache[building] = data;
            return data;
        }

        /// <summary>
        /// Places the upgrade screen's model parent for the building's model.
        /// </summary>
        public static void SetupModel(Transform modelParent, string modelInstanceId)
        {
            // The id is the name that GetBuildingsValues matches. A null or unmatched id gives the
            // default placement.
            GetBuildingsValues(modelParent, modelInstanceId);
        }

        /// <summary>
        /// The name of a level's page on the upgrade screen: the level and the keep level it
        /// needs. Level -1 (past the last level) has no requirements.
        /// </summary>
        public static string GetUpgradeRequirements(Building building, int level)
        {
            BuildingLevel buildingLevel = building.FindLevel(level);
            if (buildingLevel == null)
            {
                // Returns empty text when the building has no such level, instead of a
                // requirements line.
                return string.Empty;
            }
            // Fills the %LEVEL% and %KEEP_LEVEL% placeholders with the formatted level and the
            // level's requiredKeepLevel.
            return Common.Util.LocaUtil.Get("BUILDING_UPGRADE_REQUIREMENTS", "%LEVEL%", Common.Util.TextUtil.FormatInteger(level), "%KEEP_LEVEL%", Common.Util.TextUtil.FormatInteger(buildingLevel.requiredKeepLevel));
        }

        public static GameObject GetModelForBuilding(Building building, int offset = 0)
        {
            if(building == null)
            {
                return null;
            }
            // The offset is relative to the current level, for example offset 1 asks for the next
            // level's model. The lookup falls back to lower levels if that prefab is missing.
            return GetModelForBuildingLevel(building, building.GetCurrentLevel().level+offset);
        }

        public static GameObject GetModelForBuildingLevel(Building building, int level)
        {
            GameObject go = null;
            // Walks down from the requested level to 0 and keeps the first prefab that loads. For
            // type "Armor" at level 3 it tries "Prefabs/VillageIndoor/Armor/Armor_0003", then
            // "_0002", and so on. A negative level skips the loop and returns null.
            for (int i = level; i >= 0; i--)
            {
                // i.ToString("00") pads to at least two digits, so level 12 gives "_0012" and
                // level 123 gives "_00123".
                go = Common.Util.ResourceUtil.Load<GameObject>($"Prefabs/VillageIndoor/{building.GetTypeName()}/{building.GetTypeName()}_00{i.ToString("00")}", false);
                if (go != null)
                {
                    break;
                }
            }
            return go;
        }

        public static string GetBuildingStatsForDisplay(Building building)
        {
            string retVal = string.Empty;
            // Descriptions are gathered only while GetNextLevel returns a level. Otherwise the
            // text is the localized unknown-stats string.
            if(building.GetNextLevel() != null)
            {
                foreach (var component in building.GetComponents().Values)
                {
                    string stats = component.GetDescription();
                    if (!string.IsNullOrEmpty(stats))
                    {
                        // Each non-empty description ends with a newline, so descriptions "A" and
                        // "B" give "A\nB\n". Components with empty descriptions add nothing.
                        retVal += stats + "\n";
                    }
                }
            }
            else
            {
                retVal = Common.Util.LocaUtil.Get("BUILDING_STATS_UNKNOW");
            }
            return retVal;
        }

        public static string GetBuildingStatsForDisplay(Building building, int level)
        {
            string retVal = string.Empty;
            BuildingBlueprint blueprint = building.GetBlueprint();
            BuildingLevel buildingLevel = building.FindLevel(level);
            // Level 0 or below counts as not built. This check comes before the blueprint check,
            // even though FindLevel has already been called for such a level.
            if(level <= 0)
            {
                retVal = Common.Util.LocaUtil.Get("BUILDING_NOT_BUILT");
            }
            else if (blueprint != null && blueprint.levels != null && buildingLevel != null)
            {
                foreach (var component in building.GetComponents().Values)
                {
                    string stats = component.GetDescription(buildingLevel);
                    if (!string.IsNullOrEmpty(stats))
                    {
                        retVal += stats + "\n";
                    }
                }
            }
            else
            {
                retVal = Common.Util.LocaUtil.Get("BUILDING_STATS_UNKNOW");
            }
            return retVal;
        }

        public static string GetBuildingUpgradeCostsForDisplay(Building building, int level)
        {
            int nextLevel = level;
            // Level 0 gives the build text. Any other value, negatives included, gives the cost
            // text with the level filled in.
            if(nextLevel == 0)
            {
                return Common.Util.LocaUtil.Get("BUILDING_UPGRADE_COST_TEXT_BUILD");
            }
            else
            {
                // The array holds a placeholder name and its value as a pair.
                return Common.Util.LocaUtil.Get("BUILDING_UPGRADE_COST_TEXT", new string[] { "LEVEL", Common.Util.TextUtil.FormatInteger(level) });
            }
        }


        /// <summary>
        /// Maps a model name to a case number for GetBuildingsValues. It is built on the first
        /// lookup with a non-null name and reused after that.
        /// </summary>
        private static Dictionary<string, int> _rotationDict;
        /// <summary>
        /// Sets local position and scale for the model name. Only case 5 also sets a rotation, so
        /// other names keep whatever rotation the transform already had. A null name and an unknown
        /// name get the same default placement.
        /// </summary>
        public static void GetBuildingsValues(Transform buildingTransform, string buildingName)
        {
            switch (buildingName)
            {
                // Null is handled here because Dictionary.TryGetValue throws on a null key.
                case null:
                    buildingTransform.localPosition = new Vector3(0f, -110f, -109f);
                    buildingTransform.localScale = new Vector3(20f, 20f, 20f);
                    break;
                default:
                    if (_rotationDict == null)
                    {
                        _rotationDict = new Dictionary<string, int>(9)
                        {
                            { "Armor", 0 },
                            { "Jewlery", 1 },
                            { "Weapon", 2 },
                            { "Alchemy", 3 },
                            { "GoldVault", 4 },
                            { "SoulVault", 5 },
                            { "SoulStorage", 6 },
                            { "CubeVault", 7 },
                            { "Castle", 8 }
                        };
                    }

                    int d;
                    // The lookup uses the default string comparer, so it is case-sensitive.
                    if (_rotationDict.TryGetValue(buildingName, out d))
                    {
                        switch (d)
                        {
                            case 0:
                                buildingTransform.localPosition = new Vector3(10f, -90f, -109f);
                                buildingTransform.localScale = new Vector3(31f, 31f, 31f);
                                break;
                            case 1:
                                buildingTransform.localPosition = new Vector3(0f, -127f, -109f);
                                buildingTransform.localScale = new Vector3(8.5f, 8.5f, 8.5f);
                                break;
                            case 2:
                                buildingTransform.localPosition = new Vector3(0f, -124f, -109f);
                                buildingTransform.localScale = new Vector3(14f, 14f, 14f);
                                break;
                            case 3:
                                buildingTransform.localPosition = new Vector3(34f, -73f, -109f);
                                buildingTransform.localScale = new Vector3(35f, 35f, 35f);
                                break;
                            case 4:
                                buildingTransform.localPosition = new Vector3(-83f, -110f, -109f);
                                buildingTransform.localScale = new Vector3(14.6f, 14.6f, 14.6f);
                                break;
                            case 5:
                                buildingTransform.localPosition = new Vector3(-55f, -113f, -109f);
                                buildingTransform.localEulerAngles = new Vector3(9.91f, 140f, -8.2f);
                                buildingTransform.localScale = new Vector3(16.2f, 16.2f, 16.2f);
                                break;
                            case 6:
                                buildingTransform.localPosition = new Vector3(0f, 43f, -109f);
                                buildingTransform.localScale = new Vector3(13.6f, 13.6f, 13.6f);
                                break;
                            case 7:
                                buildingTransform.localPosition = new Vector3(-49, -139, -150);
                                buildingTransform.localScale = new Vector3(35, 35, 35);
                                break;
                            case 8:
                                buildingTransform.localPosition = new Vector3(0, -92, -109);
                                buildingTransform.localScale = new Vector3(20, 20, 20);
                                break;
                        }
                        // Leaves the outer switch after a known name so that the default placement
                        // below does not overwrite it.
                        break;
                    }
                    buildingTransform.localPosition = new Vector3(0f, -110f, -109f);
                    buildingTransform.localScale = new Vector3(20f, 20f, 20f);
                    break;
            }
        }

        public static BUILDING_IDs ConvertRecipeTypeToBuildingID(RECIPE_TYPE type)
        {
            // ARMOR and JEWLERY map to their own ids. Every other recipe type, WEAPON included,
            // maps to WEAPON.
            switch (type)
            {
                case RECIPE_TYPE.ARMOR:
                    return BUILDING_IDs.ARMOR;
                case RECIPE_TYPE.JEWLERY:
                    return BUILDING_IDs.JEWLERY;
                default:
                    return BUILDING_IDs.WEAPON;
            }
        }
    }
}
