/*
 * Runs a hero overview dialog that builds the content of its skills, costumes and traits tabs from
 * prefabs the first time each tab is picked, dims its child lights to suit the scene's ambient
 * light, and shows info text for whatever UI object gets selected. On init it caches the active
 * hero, hands the inventory to the inventory view and decides between village and dungeon state by
 * whether a player object exists. That state picks the build the skills tab starts from. The
 * edited build is written to the hero when the hero changes and when the dialog is disabled. The
 * hero state is then reported when there is neither a dungeon nor a game manager instance, or when
 * the dungeon is not cached.
 */
using Common.Dungeon;
using Common.EventManagement;
using Common.Info;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.UI.Manager;
using Common.Util;
using Game.Core;
using Game.Skill;
using System;
using System.Collections.Generic;
using UIManagement;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class HeroOverviewViewModel : ViewModel, IHistory
    {
        /// <summary>
        /// Village when GetPlayerObject returns null, Dungeon otherwise, as set by UpdateState.
        /// </summary>
        public enum OverviewState
        {
            Village,
            Dungeon
        }

        /// <summary>
        /// Read only when the Skills tab is first built, to choose which build seeds it.
        /// </summary>
        public OverviewState vmState;

        public InventoryViewModel inventoryVM;

        public BuildOverviewViewModel buildVM;

        private Common.Hero.Hero mCurrentHero;

        public UIButton closeButton;

        public UIButton infoButton;

        public List<UIToggle> tabToggles;

        public GameObject simpleHeroDisplay;

        public GameObject content;

        public UIWidget bg;

        public GameObject skillsPrefab;

        private GameObject mSkills;

        public GameObject costumesPrefab;

        private GameObject mCostumes;

        public GameObject traitsPrefab;

        private GameObject mTraits;

        public UILabel header;

        public InfoBadge traitsBadge;

        private IInfo mInfo;

        /// <summary>
        /// Holds each light's intensity as captured in Awake, so DimLights always scales from the
        /// original value and repeated calls from Refresh and OnEnable do not compound the dimming.
        /// </summary>
        private Dictionary<Light, float> mOriginalLightValues = new Dictionary<Light, float>();

        /// <summary>
        /// Static and shared by every instance, filled on first use in CheckTabInitialization; it
        /// maps a tab object's name to a case of the switch there.
        /// </summary>
        private static Dictionary<string, int> TabIndices;

        private void Awake()
        {
            foreach (UIToggle current in this.tabToggles)
            {
                // onChange fires for the toggle being switched off as well as the one switched on;
                // OnTabChanged copes by looking for the toggle whose value is true.
                EventDelegate.Add(current.onChange, new EventDelegate.Callback(this.OnTabChanged));
            }
            GameObject gameObject = base.gameObject;
            // Called without includeInactive, so lights under inactive children, or lights added
            // after Awake, are not recorded and never dimmed.
            Light[] componentsInChildren = gameObject.GetComponentsInChildren<Light>();
            Light[] array = componentsInChildren;
            for (int i = 0; i < array.Length; i++)
            {
                Light key = array[i];
                this.mOriginalLightValues[key] = key.intensity;
            }
            if (this.closeButton != null)
            {
                EventDelegate.Add(this.closeButton.onClick, new EventDelegate.Callback(this.OnHistoryBack));
            }
            if (this.infoButton != null)
            {
                EventDelegate.Add(this.infoButton.onClick, new EventDelegate.Callback(this.ShowInfo));
            }
        }

        /// <summary>
        /// Runs after Awake, because the light table and button hooks must exist before Refresh or
        /// OnEnable dim anything.
        /// </summary>
        public override void InitViewModel()
        {
            this.bg.ResizeCollider();
            Events.Instance.AddListener<SelectedUIEvent>(new Events.EventDelegate<SelectedUIEvent>(this.OnSelectedUI));
            // Cached here and replaced in OnHeroChanged; UpdatingBuild writes the build to this
            // hero.
            this.mCurrentHero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
            if (this.inventoryVM != null)
            {
                // A new InventoryData component is attached on each call, and the inventory view
                // reads its data from there.
                InventoryData inventoryData = this.inventoryVM.gameObject.AddComponent<InventoryData>();
                inventoryData.SetData(ObjectManagerHub.Instance.InventoryManager.GetInventory());
            }
            // Sets vmState before any tab can be opened, so the Skills tab seeds its build from
            // the right source.
            this.UpdateState();
            Events.Instance.AddListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
        }

        public override void Refresh()
        {
            this.DimLights();
        }

        private void DimLights()
        {
            Color ambientLight = RenderSettings.ambientLight;
            foreach (KeyValuePair<Light, float> current in this.mOriginalLightValues)
            {
                // The dimming factor is 1 minus 0.7 times the ambient grayscale: with a grayscale
                // of 0.5 the factor is 0.65, so an original intensity of 2 becomes 1.3. White
                // ambient light leaves 30 percent of the original, and black ambient light leaves
                // it unchanged.
                current.Key.intensity = current.Value * (1f - ambientLight.grayscale * 0.7f);
            }
        }

        private void UpdateState()
        {
            this.vmState = ((this.GetPlayerObject() == null) ? OverviewState.Village : OverviewState.Dungeon);
        }

        /// <summary>
        /// Recomputes the state each time the dialog is shown, since the player object may have
        /// appeared or gone since the last time.
        /// </summary>
        private void OnEnable()
        {
            this.DimLights();
            this.UpdateState();
        }

        /// <summary>
        /// In the village a hero without a current build gets Build.CreateDefault, so the skills
        /// view always has a build to show.
        /// </summary>
        private void InitVillageStates()
        {
            Build buildBackup;
            if (SkillUtil.GetCurrentBuild() == null)
            {
                buildBackup = this.DefaultBuild();
            }
            else
            {
                buildBackup = SkillUtil.GetCurrentBuild();
            }
            this.InitBuildData(buildBackup);
        }

        private void InitDungeonStates()
        {
            // Unlike the village path, this passes the current build through unchanged, even when
            // it is null.
            this.InitBuildData(SkillUtil.GetCurrentBuild());
        }

        private Build DefaultBuild()
        {
            return Build.CreateDefault();
        }

        private void InitBuildData(Build data)
        {
            // Each call adds another BuildData component; UpdatingBuild reads it back through
            // GetComponent on the same game object, so buildVM must already be set.
            BuildData buildData = this.buildVM.gameObject.AddComponent<BuildData>();
            buildData.SetData(data);
        }

        private void OnSelectedUI(SelectedUIEvent e)
        {
            // A Clear event empties the shown text but leaves mInfo as it was.
            if (e.eventFlag != EventFlag.Clear)
            {
                this.mInfo = e.SelectedGameObject.GetInterface<IInfo>();
                // Objects without IInfo show default(InfoData).
                InfoData data = (this.mInfo == null) ? default(InfoData) : this.mInfo.GetInfoText();
                this.SetInfo(data);
            }
            else
            {
                this.SetInfo(new InfoData(string.Empty));
            }
        }

        /// <summary>
        /// Applies the edited build first, so the state reported afterwards already holds it.
        /// </summary>
        public void SaveBuildData()
        {
            this.UpdatingBuild();
            DungeonInstance dungeonInstance = ObjectManagerHub.Instance.currentActivity.mDungeon;
            bool flag;
            // flag is true only when there is no dungeon and no game manager instance. flag3
            // covers a dungeon that is not cached, and a cached dungeon reports nothing.
            if (dungeonInstance == null)
            {
                flag = (GameManagerBase.GetInstance() == null);
            }
            else
            {
                flag = false;
            }
            bool flag2 = flag;
            bool flag3 = dungeonInstance != null && !dungeonInstance.isCached;
            if (flag2 || flag3)
            {
                ObjectManagerHub.Instance.HeroManager.ReportActiveHeroState();
            }
        }

        /// <summary>
        /// Writes to the hero only when ApplyBuild returns true, and then reinitialises the skill
        /// controller if there is one. When buildVM is null, nothing happens.
        /// </summary>
        private void UpdatingBuild()
        {
            if (this.buildVM != null)
            {
                bool flag = this.buildVM.ApplyBuild();
                if (flag)
                {
                    this.mCurrentHero.SetBuild(this.buildVM.gameObject.GetComponent<BuildData>().GetData());
                    if (this.GetSkillController() != null)
                    {
                        this.GetSkillController().Initialize();
                    }
                }
            }
        }

        private void OnHeroChanged(HeroChangedEvent e)
        {
            // Saves the edited build to the outgoing hero before mCurrentHero is replaced;
            // swapping the two lines would write the old hero's build onto the new one.
            this.UpdatingBuild();
            this.mCurrentHero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
        }

        private void OnTabChanged()
        {
            foreach (UIToggle current in this.tabToggles)
            {
                // Acts on the first toggle that is on; simpleHeroDisplay is shown only for a tab
                // named "Badges" or "badges".
                if (current.value)
                {
                    this.simpleHeroDisplay.SetActive(current.gameObject.name == "Badges" || current.gameObject.name == "badges");
                    this.CheckTabInitialization(current.gameObject.name);
                    break;
                }
            }
        }

        private void CheckTabInitialization(string name)
        {
            // content must have a child named exactly like the tab, or FindChild returns null and
            // .gameObject throws.
            GameObject gameObject = this.content.transform.FindChild(name).gameObject;
            string text = name;
            if (text != null)
            {
                int num;
                if (HeroOverviewViewModel.TabIndices == null)
                {
                    HeroOverviewViewModel.TabIndices = new Dictionary<string, int>(3)
                    {
                        {
                            "Skills",
                            0
                        },
                        {
                            "badges",
                            1
                        },
                        {
                            "Badges",
                            2
                        }
                    };
                }
                // A name missing from the table creates nothing, but the header below is still
                // updated.
                if (HeroOverviewViewModel.TabIndices.TryGetValue(text, out num))
                {
                    switch (num)
                    {
                        case 0:
                            // The Skills tab is built once. buildVM is taken from the new
                            // instance, seeded from the village or dungeon build, and applied
                            // right away.
                            if (this.mSkills == null)
                            {
                                this.mSkills = NGUITools.AddChild(gameObject, this.skillsPrefab);
                                this.buildVM = this.mSkills.GetComponent<BuildOverviewViewModel>();
                                switch (this.vmState)
                                {
                                    case OverviewState.Village:
                                        this.InitVillageStates();
                                        break;
                                    case OverviewState.Dungeon:
                                        this.InitDungeonStates();
                                        break;
                                }
                                this.UpdatingBuild();
                            }
                            break;
                        // Lookup is case sensitive: "badges" creates the costumes prefab and
                        // "Badges" creates the traits prefab.
                        case 1:
                            if (this.mCostumes == null)
                            {
                                this.mCostumes = NGUITools.AddChild(gameObject, this.costumesPrefab);
                            }
                            break;
                        case 2:
                            if (this.mTraits == null)
                            {
                                this.mTraits = NGUITools.AddChild(gameObject, this.traitsPrefab);
                            }
                            break;
                    }
                }
            }
            if (this.header != null)
            {
                // The text key is the lowercased tab name; for example, "Skills" looks up
                // "skills".
                this.header.text = LocaUtil.GetText(string.Format("{0}", name.ToLower()));
            }
        }

        public void OnHistoryBack()
        {
            this.CloseDialogForObject(string.Empty);
        }

        /// <summary>
        /// Closing the dialog deactivates it, so this is the point where an edited build is kept
        /// and reported.
        /// </summary>
        private void OnDisable()
        {
            this.SaveBuildData();
        }

        private void ShowInfo()
        {
            // Uses the IInfo of the last selected object, and does nothing if none has been
            // selected.
            if (this.mInfo != null)
            {
                this.ShowDialog<InfoDataRef, InfoData>(DIALOG_TYPE.INFO_POPUP_DIALOG, this.mInfo.GetInfoText(), null);
            }
        }

        private void OnDestroy()
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // listeners added in InitViewModel.
            Events.Instance.RemoveListener<SelectedUIEvent>(new Events.EventDelegate<SelectedUIEvent>(this.OnSelectedUI));
            Events.Instance.RemoveListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
        }
    }
}
