/*
 * Drives the keep screen. On init it adds one HeroPoolReference entry per living hero to the grid,
 * selects the middle entry and centers on it. Selections arrive from SelectedUIEvents and from the
 * centering component finishing, and both go through UpdateSelectedHero. That method refreshes the
 * attribute maps and the level and trait labels for the chosen hero. The listeners added in
 * InitViewModel are removed in OnDestroy.
 */
using Common.EventManagement;
using Common.Hero;
using Common.Info;
using Common.UI;
using Common.UI.Manager;
using UIManagement;
using UnityEngine;
using Village.Buildings;
using Common.ObjectManager;
using System.Collections.Generic;
using Common.Util;

namespace Village.UI {
    public class KeepUIViewModel : ViewModel, IHistory {
        /// <summary>
        /// Each map pairs an attribute with a view whose data UpdateSelectedHero sets from the
        /// selected hero.
        /// </summary>
        public List<AttributeMap> attributeMaps;

        private Hero selectedHero;
        private HeroData selectedHeroData;

        public UIGrid heroGrid;
        public GameObject heroEntryPrefab;
        public UIScrollView heroScrollView;
        public UICenterOnChild center;

        public UILabel level;
        public UILabel levelLabel;
        public UILabel traitLabel;

        public delegate void RecruiteEvent(HeroData hero);
        public RecruiteEvent onRecruited;

        public Keep keep;

        public override void InitViewModel() {
            SetupKeepComponent();

            // The level label shows the keep building's level string.
            level.text = ObjectManagerHub.Instance.BuildingManager.GetBuilding(BUILDING_IDs.KEEP).GetLevelString();

            Events.Instance.AddListener<SelectedUIEvent>(OnHeroSelected);
            center.onFinished += OnCenterHeroFinished;
        }

        /// <summary>
        /// The keep houses the roster: the grid shows the living heroes.
        /// </summary>
        private void SetupKeepComponent() {
            HeroesLoaded(ObjectManagerHub.Instance.HeroManager.GetAliveHeroes().ConvertAll(hero => hero.getHeroData()));
        }

        void HeroesLoaded(List<HeroData> data) {
            GameObject centeredGO = null;
            // This gives the middle entry's index: 5 heroes give 2, and 4 heroes also give 2.
            int i = Mathf.FloorToInt(data.Count / 2);
            foreach (HeroData h in data) {
                GameObject go = NGUITools.AddChild(heroGrid.gameObject, heroEntryPrefab);
                HeroPoolReference hpr = go.GetComponent<HeroPoolReference>();
                hpr.SetHeroData(h);
               
            }

            // With no heroes the grid has no children, so centeredGO stays null and no hero
            // becomes selected.
            centeredGO = heroGrid.transform.childCount > 0 ? heroGrid.transform.GetChild(i).gameObject : null;

            // The grid is laid out before centering, so the target entry is already in its final
            // place.
            heroGrid.Reposition();
            UpdateSelectedHero(centeredGO, true);
        }

        private void OnHeroSelected(SelectedUIEvent e) {
            // Keep hero entries change the selection and recenter on it. Any other selected
            // element that has an IInfo only shows its info text.
            switch (e.EventType) {
                case UI_ELEMENT_TYPE.HERO_KEEP:
                    UpdateSelectedHero(e.SelectedGameObject, true);
                    break;
                default:
                    IInfo info = e.SelectedGameObject.GetInterface<IInfo>();
                    if (info != null) {
                        SetInfo(info.GetInfoText());
                    }
                    break;
            }
        }

        private void UpdateSelectedHero(GameObject gameObject, bool recenter = false) {
            HeroPoolReference hpr = NGUITools.GetComponentIfNotNull<HeroPoolReference>(gameObject);
            if (hpr != null) {
                selectedHero = hpr.GetHero();
                selectedHeroData = hpr.GetHeroData();

                // If either value is missing, the labels and attribute maps keep showing the
                // previous hero.
                if (selectedHero == null || selectedHeroData == null) return;

                List<KeyValuePair<string, FormattedAttributeBase>> collect = new List<KeyValuePair<string, FormattedAttributeBase>>();
                foreach (AttributeMap map in attributeMaps) {
                    // collect grows across the loop, but each map only receives the value returned
                    // for its own attribute.
                    KeyValuePair<string, FormattedAttributeBase> kvStatic = AttributeUtil.AddHeroEffectAttribute(ref collect, selectedHero, map.attribute, false);
                    map.data.SetData(kvStatic.Value);
                }

                // Sounds play only for selections reached when centering finishes. The voice is
                // switched to the selected hero for the hello sound and then set back to the
                // active hero's voice, if there is one.
                if (!recenter) {
                    ObjectManagerHub.Instance.SFXM.ApplyHeroCurrentVoice(selectedHeroData.gender, selectedHeroData.Appearance.Voice, false);
                    ObjectManagerHub.Instance.SFXM.PlayHeroHelloSound(gameObject);
                    Hero cH = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
                    if (cH != null) {
                        ObjectManagerHub.Instance.SFXM.ApplyHeroCurrentVoice(cH.GetGender(), cH.GetVoice(), false);
                    }
                }

                levelLabel.text = LocaUtil.GetText(LocaKeys.LevelLabelFormat, new string[] { Helpers.StringTable.GetString2(117869), HeroUtil.GetQualityLabel((int)selectedHero.GetQuality()) });
                traitLabel.text = LocaUtil.GetText(LocaKeys.TraitLabelFormat, new string[] { Helpers.StringTable.GetString2(51108), AttributeUtil.DescribeHeroTraits(selectedHero) });
                
                // When centering finishes it calls OnCenterHeroFinished, which selects again
                // without recentering, so centering does not loop.
                if (recenter) {
                    center.CenterOn(gameObject.transform);
                }
            }
        }

        public void OnRecruteClick() {
        }

        /// <summary>
        /// Only on delivery: listeners get the selected data, then CloseDialogForObject is called
        /// with an empty name, as in OnHistoryBack.
        /// </summary>
        private void OnDraftingFinished(bool deliver) {
            // When nothing is delivered, listeners are not called and the dialog stays open.
            if (deliver) {
                if (onRecruited != null) {
                    onRecruited(selectedHeroData);
                }
                UIExtension.CloseDialogForObject(this, string.Empty);
            }
        }

        void OnCenterHeroFinished() {
            UpdateSelectedHero(center.centeredObject);
        }

        void OnDestroy() {
            // Both subscriptions are released here, so a destroyed view no longer receives
            // selection or centering callbacks.
            Events.Instance.RemoveListener<SelectedUIEvent>(OnHeroSelected);
            center.onFinished -= OnCenterHeroFinished;
        }

        public void OnHistoryBack() {
            UIExtension.CloseDialogForObject(this, string.Empty);
        }
    }
}
