/*
 * Locks heroes by equipped item: each living hero's equipped items are scanned, and any hero
 * wearing an item whose UID equals the given string is flagged as item-locked.
 */
using System;
using System.Collections.Generic;

using Common.ObjectManager;
using Common.Item;
using Common.Hero;

namespace Village.Alchemist
{
    public static class AlchemyHelper
    {
        public static void LockItemsNamed(String uuid)
        {
            ObjectManagerHub om = ObjectManagerHub.Instance;
            HeroManager heroManager = om.HeroManager;
            List<Hero> heroes = heroManager.GetAliveHeroes();
            foreach (Hero hero in heroes)
            {
                EquipableItem[] items = hero.GetEquippedItems();
                foreach (EquipableItem item in items)
                {
                    // Equipped slots can be null when empty, so they are skipped before the UID
                    // comparison.
                    if (item != null)
                    {
                        if (item.GetUID().Equals(uuid))
                        {
                            // The lock is set on the hero, not the item, and the loop does not
                            // stop, so several matches just repeat the call.
                            hero.setItemLocked(true);
                        }
                    }
                }
            }
        }
    }
}
