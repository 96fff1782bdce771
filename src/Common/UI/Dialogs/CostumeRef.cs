/*
 * Shows one costume tile with a preview hero, the costume's name and location, and a locked,
 * unlocked or empty look. Start and SetData both run Refresh. Refresh first picks the state from
 * the id and the hero's owned costumes, then rebuilds the preview, then applies that state's
 * visuals. The tile also supplies its info text as an IInfo.
 */
using Common.Hero;
using Common.Info;
using Common.ObjectManager;
using Common.UI.Elements;
using Common.Item;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs {
    /// <summary>
    /// Costume ref.
    /// </summary>
    public class CostumeRef : MonoBehaviour, IInfo {

        public enum State {
            Locked,
            Unlocked,
            Empty
        }

        public UILabel costumeName;
        public UILabel costumeLocation;
        public HeroDisplay heroDisplay;
        public GameObject unlocked;
        public GameObject locked;
        public UIWidget bg;

        private CostumeBlueprint costume;
        /// <summary>
        /// -1 marks an empty tile, and SetData maps a null costume to it.
        /// </summary>
        private int id = -1;
        private SilentHero silentHero;
        private State state = State.Empty;

        public void Start() {
            Refresh();
        }

        public void SetData(CostumeBlueprint costume) {
            this.id = costume != null ? costume.id : -1;
            this.costume = costume;
            Refresh();
        }

        /// <summary>
        /// Refresh the widget.
        /// </summary>
        private void Refresh() {
            SelectState();
            UpdateData();
            UpdateState();
        }

        private void SelectState() {
            // The empty check comes first, so a negative id never reaches the costume ownership
            // lookup.
            if (id < 0) {
                state = State.Empty;
            } else if (ObjectManagerHub.Instance.InventoryManager.GetHeroCostumes().HasCostumeById(id)) {
                state = State.Unlocked;
            } else {
                state = State.Locked;
            }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <returns>The identifier.</returns>
        public int GetId() {
            return id;
        }

        private void UpdateData() {
            // An empty tile gets a null hero. Otherwise the active hero is cloned through
            // SilentHero.CloneHero, stripped of non-hand items and dressed in this costume.
            silentHero = id < 0 ? null : SilentHero.CloneHero(ObjectManagerHub.Instance.HeroManager.GetActiveHero());

            if (silentHero != null) {
                silentHero.UnequipNonHandItems();
                silentHero.EquipCostume(id, true);
            }

            // The labels keep their previous text when the costume is null.
            if (costume != null) {
                costumeName.text = TypeUtil.GetLocalizedTypeName(costume);
                costumeLocation.text = costume.GetLocalizedLocation();
            }

            // Reset runs even for an empty tile, before SetHero receives the possibly null hero.
            heroDisplay.Reset();
            heroDisplay.SetHero(silentHero);
        }

        private void UpdateState() {
            switch (state) {
                case State.Locked:
                    ConfigureLocked();
                    break;
                case State.Unlocked:
                    ConfigureUnlocked();
                    break;
                default:
                    ConfigureEmpty();
                    break;
            }
        }

        private void ConfigureLocked() {
            bg.alpha = 1f;
            unlocked.SetActive(false);
            locked.SetActive(true);
            collider.enabled = true;
        }

        private void ConfigureUnlocked() {
            bg.alpha = 1f;
            unlocked.SetActive(true);
            locked.SetActive(false);
            collider.enabled = true;
        }

        private void ConfigureEmpty() {
            // An empty tile is drawn at half alpha with neither marker shown and its collider
            // turned off.
            bg.alpha = 0.5f;
            locked.SetActive(false);
            unlocked.SetActive(false);
            collider.enabled = false;
        }

        /// <summary>
        /// Get the State
        /// </summary>
        public State GetState() {
            return state;
        }

        public InfoData GetInfoText() {
            // Returns null for an empty tile. Otherwise it returns the localized name, with the
            // description text chosen by whether the state is Locked.
            if (costume != null) {
                string name = TypeUtil.GetLocalizedTypeName(costume);
                bool isLocked = state == State.Locked;
                string description = isLocked ? TypeUtil.GetLocalizedTypeDescription(costume) : LocaUtil.Get(string.Format("COSTUME_LOCKED_X", costume.id));
                return new InfoData(name, description);
            }

            return null;
        }
    }
}
