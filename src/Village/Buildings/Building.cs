/*
 * Models a village building whose level comes from its blueprint's level list, with components
 * keyed by type. The level rises through paid upgrades confirmed by the server or through earned
 * experience. Initialize creates the components and sets the starting level, and only then marks
 * the building initialized. After that point, every level change raises UPGRADE_SUCCEEDED,
 * reattaches the components and plays a sound. BuildingBlueprint holds the level list and the
 * currency. BuildingLevel holds each level's cost, keep requirement, values and experience
 * threshold.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Common.EventManagement;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Util;

using Newtonsoft.Json.Linq;

using Server;

using Tutorial;

using Village.Util;

namespace Village.Buildings
{
    public class Building : CreateableFromMaterial, IMaterials
    {
        /// <summary>
        /// workingLevel is the current level, and nextLevel is the entry one above it, or null when
        /// the blueprint has no such entry.
        /// </summary>
        private BuildingBlueprint buildingBlueprint;
        private BuildingLevel workingLevel;
        private BuildingLevel nextLevel;

        private int xp;

        private BuildingManager bm;

        private BUILDING_IDs building_ID;

        /// <summary>
        /// Becomes true once any added component that Helpers.UpgradeCast.TryCast returns null for
        /// has a dialog type other than NONE, and nothing shown resets it.
        /// </summary>
        private bool nextLevelOpensDialog;

        /// <summary>
        /// Suppresses the event, reattachment and sound in UpgradeToLevel while Initialize is
        /// running.
        /// </summary>
        private bool buildingInitialized;

        private Dictionary<BUILDING_COMPONENT_TYPE, BuildingComponent> components = new Dictionary<BUILDING_COMPONENT_TYPE, BuildingComponent>();

        public Building(BuildingBlueprint buildingBlueprint)
        {
            this.buildingBlueprint = buildingBlueprint;
            id = buildingBlueprint.id;
            idString = buildingBlueprint.idString;
        }

        #region IMaterials

        /// <summary>
        /// Rebuilds the list on each call, so it holds exactly one entry: the next level's cost in
        /// the blueprint's currency. This means nextLevel must be set.
        /// </summary>
        List<Currency> IMaterials.GetCurrencies()
        {
            materials.currencies.Clear();
            materials.currencies.Add(new Currency(buildingBlueprint.currency, nextLevel.cost));
            return materials.currencies;
        }

        List<Common.Material.Item> IMaterials.GetEquipables()
        {
            return materials.items;
        }

        List<Cubelet> IMaterials.GetCubelets()
        {
            return materials.cubelets;
        }

        #endregion IMaterials

        public BUILDING_IDs GetBuildingId()
        {
            return building_ID;
        }

        public BuildingBlueprint GetBlueprint()
        {
            return buildingBlueprint;
        }

        public BuildingLevel GetCurrentLevel()
        {
            return workingLevel;
        }

        /// <summary>
        /// The current level's number as the labels show it.
        /// </summary>
        public string GetLevelString()
        {
            return Common.Util.TextUtil.FormatInteger(workingLevel.level);
        }

        public BuildingLevel GetNextLevel()
        {
            return nextLevel;
        }

        /// <summary>
        /// Treats level as an index into the blueprint's level list and returns the level number
        /// stored there, or -1 when the index is past the end.
        /// </summary>
        public int GetLevelNumberAt(int level)
        {
            if (buildingBlueprint.levels.Count > level) return buildingBlueprint.levels[level].level;
            return -1;
        }

        public BuildingLevel FindLevel(int value)
        {
            foreach (BuildingLevel data in buildingBlueprint.levels) { if (data.level == value) return data; }
            return null;
        }

        /// <summary>
        /// Returns the position of the first level with a matching number; with no match it returns
        /// the number of levels, one past the last index.
        /// </summary>
        public int FindLevelIndex(int value)
        {
            int index = 0;
            foreach (BuildingLevel data in buildingBlueprint.levels) { if (data.level == value) return index; index++; }

            return index;
        }

        public void AddComponent(BuildingComponent component)
        {
            // A second component of the same type replaces the first.
            components[component.GetComponentType()] = component;
            if (Helpers.UpgradeCast.TryCast(component) == null)
            {
                nextLevelOpensDialog = nextLevelOpensDialog || (component.GetDialogType() != DIALOG_TYPE.NONE);
            }
        }

        public Dictionary<BUILDING_COMPONENT_TYPE, BuildingComponent> GetComponents()
        {
            return components;
        }

        public BuildingComponent GetComponent(BUILDING_COMPONENT_TYPE componentType)
        {
            BuildingComponent neededBuildingComponent;
            if (components.TryGetValue(componentType, out neededBuildingComponent))
            {
                return neededBuildingComponent;
            }

            return null;
        }

        /// <summary>
        /// The order matters here. UpgradeToLevel runs while buildingInitialized is false, so the
        /// starting level raises no event and plays no sound, and the components are attached once
        /// afterwards.
        /// </summary>
        public void Initialize(BUILDING_IDs id, int value, int xp, BuildingManager bm)
        {
            this.xp = xp;
            building_ID = id;
            this.bm = bm;
            BuildingUtil.CreateComponents(this);

            UpgradeToLevel(value);

            CleanupComponents();
            buildingInitialized = true;
        }

        private void CleanupComponents()
        {
            foreach (var component in components.Values)
            {
                component.Attach(bm);
            }
        }

        /// <summary>
        /// Never lowers the level: a value below the current one leaves newValue equal to oldValue,
        /// so the call only logs unless the building is uninitialized. For example, at level 3,
        /// UpgradeToLevel(4) sets workingLevel to level 4 and nextLevel to level 5, or null if the
        /// blueprint stops at 4.
        /// </summary>
        public void UpgradeToLevel(int value)
        {
            int oldValue = workingLevel == null ? 0 : (int)workingLevel.level;
            int newValue = Mathf.Max(value, oldValue);

            if (oldValue != newValue || !buildingInitialized)
            {
                BuildingLevel baseLevel = null;
                nextLevel = null;
                // The loop searches for value itself rather than newValue, and tracks the highest
                // level it has seen as baseLevel.
                foreach (BuildingLevel data in buildingBlueprint.levels)
                {
                    if (data.level == value)
                        workingLevel = data;
                    else if (data.level == value + 1)
                        nextLevel = data;

                    if (baseLevel == null || baseLevel.level < data.level)
                        baseLevel = data;
                }

                // Reached only when no level has been set yet and none matches; the building then
                // starts at the blueprint's highest level.
                if (workingLevel == null)
                    workingLevel = baseLevel;

                RefreshComponents();
                // Skipped during Initialize, which attaches the components itself once the level
                // is set.
                if (buildingInitialized)
                {
                    bm.RaiseEvent(new BuildingEvent(BUILDING_EVENT.UPGRADE_SUCCEEDED, this));
                    CleanupComponents();
                    AudioSource audio = ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(Game.Audio.SoundEffectType.VillageUpgradeSuccess, Vector3.zero, Game.Audio.SoundChannelType.UI, false, 1f, 0f, 0d, 1f);
                }
            }
            else
            {
                Logger.Log(string.Format("UpdateValue was called but value never changed: {0} (int)", oldValue), LoggerCategory.NO_CATEGORY);
            }
        }

        public override void SendUpgradeRequest()
        {
            ServerCallback callback = ServerMatrixResponseParser;
            GameServer.Send("upgradeBuilding", GetRequestData(), callback);
        }

        public override bool CanUpgrade()
        {
            // No next level means the building is already at the highest level in its blueprint.
            if (GetNextLevel() == null)
                return false;

            // Upgrading requires the village level to be at least the next level's required keep
            // level, and the wallet to hold the next level's cost (the server refuses either).
            return bm.VillageLevel() >= GetNextLevel().requiredKeepLevel
                && ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(buildingBlueprint.currency, GetNextLevel().cost);
        }

        /// <summary>
        /// The response body is not read, so any response counts as parsed.
        /// </summary>
        public override bool TryParseResponse(JObject data)
        {
            return true;
        }

        /// <summary>
        /// Pays first, then raises the level by one. Because the building is initialized by now,
        /// UpgradeToLevel raises UPGRADE_SUCCEEDED and reattaches the components.
        /// </summary>
        public override void Execute()
        {
            bool noOp = ObjectManagerHub.Instance.InventoryManager.PayMaterials(this);

            UpgradeToLevel(workingLevel.level + 1);

            base.Execute();
        }

        /// <summary>
        /// Reports the failure to the building manager before the base handling runs.
        /// </summary>
        public override void OnUpgradeFailed()
        {
            bm.RaiseEvent(new BuildingEvent(BUILDING_EVENT.UPGRADE_FAILED, this));

            base.OnUpgradeFailed();
        }

        private JObject GetRequestData()
        {
            // The request carries the blueprint id, not a level number.
            return new JObject {
                { "level_id", buildingBlueprint.id }
            };
        }

        public bool HasDialogComponent()
        {
            return nextLevelOpensDialog;
        }

        public string GetUpgradeDescription()
        {
            // Level 0 has no description.
            if (workingLevel.level == 0) return string.Empty;

            string pre = LocaKeys.KEEP_LEVEL;
            return LocaUtil.Localize(pre, "", TextUtil.FormatInteger(workingLevel.level));
        }

        public void RefreshComponents()
        {
            foreach (var component in components.Values)
            {
                component.Refresh();
            }
        }

        public void AddExperience(int delta)
        {
            xp += delta;
            CheckLevelUp();
        }

        /// <summary>
        /// Spends experience one level at a time, checking each new level's own threshold. For
        /// example, with 250 xp and a required_xp of 100, one pass leaves 150 xp and raises the
        /// level. The loop then compares 150 with the new level's threshold.
        /// </summary>
        private void CheckLevelUp()
        {
            while (HasEnoughXP())
            {
                xp -= workingLevel.required_xp;
                UpgradeToLevel(workingLevel.level + 1);
            }
        }

        private bool HasEnoughXP()
        {
            // A required_xp of -1 stops experience from raising this level any further.
            return workingLevel.required_xp != -1 && xp >= workingLevel.required_xp;
        }

        public int GetExperience()
        {
            return xp;
        }

        public int GetRequiredXp()
        {
            return workingLevel.required_xp;
        }
    }

    [Serializable]
    public class BuildingBlueprint : Blueprint.Factory.BlueprintBase, Common.Type.IType
    {
        public CURRENCY_IDs currency;

        public List<BuildingLevel> levels;

        /// <summary>
        /// The name of the building's model, which places it on the upgrade screen
        /// (BuildingUtil.GetBuildingsValues); null for the default place.
        /// </summary>
        public string model;

        public string modelInstanceId()
        {
            return model;
        }

        public int GetTypeId()
        {
            return id;
        }

        public string GetTypeName()
        {
            return idString;
        }
    }

    [Serializable]
    public class BuildingLevel
    {
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt level;

        /// <summary>
        /// Reading returns the stored cost passed through Logic.GetRoundedModifiedValue with the
        /// BUILDINGS constant, so the result can differ from the value that was set.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt cost
        {
            get
            {
                return Common.ObjectManager.ObjectManagerHub.Instance.Logic.GetRoundedModifiedValue(UpgradesConstants.BUILDINGS, _cost);
            }
            set
            {
                _cost = value;
            }
        }

        /// <summary>
        /// Read from the JSON key required_keep_level, and CanUpgrade compares it with the village
        /// level.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("required_keep_level")]
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt requiredKeepLevel;

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt value;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt value_2;

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt required_xp;

        private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _cost;
    }
}
