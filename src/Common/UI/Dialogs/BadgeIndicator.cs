using Common.EventManagement;
using Common.Hero;
using UnityEngine;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// Shows Attention on the badge when there is new loot or an unlockable trait for the current
    /// hero, otherwise None.
    /// </summary>
    public class BadgeIndicator : MonoBehaviour
    {
        public InfoBadge badge;
        public UIButton clearButton;
        public bool onNewItems = true;
        public bool onTraitUnlockable = true;
        public bool updateBadgeStateOnEnable = true;
        public bool showInDungeon = false;
        public bool showTraitsInDungeon = false;

        private void Awake()
        {
            if(clearButton != null)
                clearButton.onClick.Add(new EventDelegate(Clear));

            // Listeners are added only for enabled conditions and OnDestroy removes by the same
            // flags, so they must not change between Awake and OnDestroy.
            if(onNewItems)
                ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.AddListener<ItemEvent>(OnItem);

            if(onTraitUnlockable)
            {
                EventManagement.Events.Instance.AddListener<HeroLevelChangedEvent>(OnHeroLevelChanged);
                EventManagement.Events.Instance.AddListener<HeroChangedEvent>(OnHeroChanged);
                EventManagement.Events.Instance.AddListener<HeroTraitUnlockedEvent>(OnHeroTraitUnlocked);
            }

            // Exactly one of Awake or OnEnable computes the state, depending on this flag.
            if(!updateBadgeStateOnEnable)
                UpdateBadgeState();
        }

        void OnEnable()
        {
            if(updateBadgeStateOnEnable)
                UpdateBadgeState();
        }

        /// <summary>
        /// Update the indicator depending on conditions.
        /// </summary>
        private void UpdateBadgeState()
        {
            // Both conditions give Attention; the trait check runs only when there are no new
            // items.
            badge.SetState(HasNewItems()
                               ? InfoBadge.State.Attention
                               : (TraitUnlockable()
                                      ? InfoBadge.State.Attention
                                      : InfoBadge.State.None));
        }

        /// <summary>
        /// Indicates that there are new items in the loot.
        /// </summary>
        /// <returns>True when there are new items.</returns>
        private bool HasNewItems()
        {
            // showInDungeon lets new loot count while a dungeon is running; otherwise only outside
            // one.
            if(onNewItems)
                return (showInDungeon || NotInDungeon()) && ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().HasRecentLoot();
            return false;
        }

        /// <summary>
        /// Indicates that there are new traits the hero can unlock.
        /// </summary>
        /// <returns>True when unlockable traits exist.</returns>
        private bool TraitUnlockable()
        {
            if(onTraitUnlockable)
            {
                Hero.Hero hero = ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero();
                // No current hero means no trait badge.
                return (showTraitsInDungeon || NotInDungeon()) && hero != null && hero.CanUnlockNext();
            }
            return false;
        }

        /// <summary>
        /// Handles the event when the current hero has changed.
        /// </summary>
        /// <param name="e">ChangedEvent</param>
        private void OnHeroChanged(HeroChangedEvent e)
        {
            UpdateBadgeState();
        }

        /// <summary>
        /// Handles the event when the level of the current hero has changed.
        /// </summary>
        /// <param name="e">ChangedEvent</param>
        private void OnHeroLevelChanged(HeroLevelChangedEvent e)
        {
            UpdateBadgeState();
        }

        /// <summary>
        /// Handles the event when a trait for the current hero has been unlocked.
        /// </summary>
        /// <param name="e">ChangedEvent</param>
        private void OnHeroTraitUnlocked(HeroTraitUnlockedEvent e)
        {
            UpdateBadgeState();
        }

        /// <summary>
        /// Handles the item event.
        /// </summary>
        /// <param name="e">ItemEvent.</param>
        private void OnItem(ItemEvent e)
        {
            // Other item event types leave the badge as it is.
            switch(e.type)
            {
                case ITEM_EVENT_TYPE.ADD:
                case ITEM_EVENT_TYPE.ADD_TO_NEW_SLOT:
                    //Display the update only when the item has been added to the new items area.
                    if(e.inventory.HasRecentLoot())
                        UpdateBadgeState();
                    break;
            }
        }

        /// <summary>
        /// Checks for dungeon not being active.
        /// </summary>
        /// <returns>True when the dungeon is not active</returns>
        private bool NotInDungeon()
        {
            // The dungeon counts as active only when one exists and has started.
            return ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon == null ||
                   !ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.Started();
        }

        public void Clear()
        {
            // Only recent loot is cleared; an unlockable trait sets Attention again on the next
            // update.
            badge.SetState(InfoBadge.State.None);

            if(onNewItems)
                ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().ClearRecentLoot();
        }

        private void OnDestroy()
        {
            if(onNewItems && ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher != null)
                ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.RemoveListener<ItemEvent>(OnItem);

            if(onTraitUnlockable)
            {
                EventManagement.Events.Instance.RemoveListener<HeroLevelChangedEvent>(OnHeroLevelChanged);
                EventManagement.Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
                EventManagement.Events.Instance.RemoveListener<HeroTraitUnlockedEvent>(OnHeroTraitUnlocked);
            }
        }
    }
}
