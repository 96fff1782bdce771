/*
 * Decides where an equipable item goes on a hero, checks whether the hero's class may use it and
 * whether the inventory has room for what it displaces, and carries out the swap. ResolveEquipSlot
 * is the core: it picks a slot, applies two-handed and paired-wielding rules against the hero's
 * equipped array, and checks open inventory spaces unless forced. GetDisplacedItems calls it with
 * force set, then unequips and equips on the hero. The class checks read the item's recipe
 * blueprint, and the slot/type mapping helpers translate between item kinds and slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Common.Item;
using Common.Util;

namespace Common.Hero
{
    public class HeroEquipper
    {
        public HeroEquipper()
        {
        }

        /// <summary>
        /// Equips newItem on hero into (ITEM_SLOT)slot if the slot is valid.
        /// Returns the items that were unequipped by the equip action.
        /// </summary>
        /// <param name="hero">
        /// A <see cref="Hero"/>
        /// </param>
        /// <param name="newItem">
        /// A <see cref="EquipableItem"/>
        /// </param>
        /// <param name="s">
        /// A <see cref="ITEM_SLOT"/>
        /// </param>
        /// <returns>
        /// A list of <see cref="EquipableItem"/>
        /// </returns>
        public static List<EquipableItem> GetDisplacedItems(Hero hero, EquipableItem newItem, ITEM_SLOT s = ITEM_SLOT.NONE)
        {
            List<EquipableItem> effect = new List<EquipableItem>();

            ITEM_SLOT result = ResolveEquipSlot(hero, newItem, s, true); // No reason to equip into invalid slot.
            
            if (result != ITEM_SLOT.NONE)
            {
                effect.Add(hero.Unequip(result, true, true));
                if (IsTwoHandedWeapon(hero, newItem, result))
                {
                    effect.Add(hero.Unequip(ITEM_SLOT.LEFTHAND, true, false));
                }
                hero.Equip(newItem, result, true);
            }

            return effect;
        }

        /// <summary>
        /// True only when the target slot is the right hand and either the new weapon is two-handed
        /// or it cannot be wielded together with the entry at index 10. In either case
        /// GetDisplacedItems also clears the left hand, so this is wider than the name suggests.
        /// </summary>
        private static bool IsTwoHandedWeapon(Hero hero, EquipableItem newItem, ITEM_SLOT s)
        {
            return s == ITEM_SLOT.RIGHTHAND &&
                            (WeaponInfo.IsTwoHanded(newItem.GetWeaponType()) ||
                                !WeaponInfo.CanWieldTogether(newItem, hero.GetEquippedItems()[10]));
        }

        /// <summary>
        /// Returns ITEM_SLOT that specified item can/will be equipped into.
        /// </summary>
        /// <param name="hero">
        /// A <see cref="Hero"/>
        /// </param>
        /// <returns>
        /// A <see cref="ITEM_SLOT"/>
        /// </returns>
        public static ITEM_SLOT ResolveEquipSlot(Hero hero, EquipableItem item, ITEM_SLOT s, bool force = false)
        {
            // A class check that fails returns NONE before any slot logic, and in that case no
            // warning is shown.
            if (!IsUsableByClass(hero.GetClass(), item))
            {
                return ITEM_SLOT.NONE;
            }

            // Collects the equipped entries that would be freed, so that its count can be checked
            // against inventory space at the end. Entries may be null and still count, for example
            // an empty target slot.
            List<EquipableItem> effect = new List<EquipableItem>(); // track items that are being unequipped/freed.

            EQUIPABLE_ITEM_TYPE type = item.ItemEquipType();
            EquipableItem[] heroEquips = hero.GetEquippedItems();

            ITEM_SLOT s1;

            if (s == ITEM_SLOT.NONE)
            {
                // With no slot requested, start from the type's first slot (index 0): the right
                // hand for weapons, the right ring for rings.
                s1 = GetSlotForItemType(type, 0); // translate EquipableItemType to ITEM_SLOT.

                // Only an occupied first slot leads to trying the second one. Example: a ring with
                // the right ring taken and the left ring empty resolves to LEFTRING. If both are
                // taken, it stays on RIGHTRING and replaces that ring.
                if (heroEquips[(int)s1] != null)
                {
                    // Don't need to do anything if a two handed weapon is already equipped.
                    bool keepSlot = WeaponInfo.IsTwoHanded(item.GetWeaponType()) && s1 == ITEM_SLOT.RIGHTHAND &&
                                    WeaponInfo.IsTwoHanded(heroEquips[(int)s1].GetWeaponType());

                    // Swapping one two-hander for another keeps the right hand even if the item
                    // could otherwise be dual wielded. IsDualWieldable also gates the move, so
                    // non-paired types never leave their first slot.
                    if (!keepSlot && IsDualWieldable(item))
                    {
                        ITEM_SLOT s2 = GetSlotForItemType(type, 1);

                        if (heroEquips[(int)s2] == null)
                        {
                            s1 = s2;
                        }
                    }
                }
            }
            else
            {
                // A requested slot is used as given. It is not compared with the item's type here;
                // only the hand rules below limit it.
                s1 = s; // translate sendslot
            }

            // Hand rules. A two-handed weapon in the right hand also frees entry 10, and a
            // two-hander aimed at the left hand is refused outright. A one-hander in the right
            // hand frees entry 10 only when the two cannot be wielded together. An item aimed at
            // the left hand is refused when it cannot be wielded together with entry 9.
            if (WeaponInfo.IsTwoHanded(item.GetWeaponType()))
            {
                if (s1 == ITEM_SLOT.RIGHTHAND)
                {
                    if (heroEquips[10] != null) // weapon in offslot
                        effect.Add(heroEquips[10]);
                }
                if (s1 == ITEM_SLOT.LEFTHAND)
                {
                    return ITEM_SLOT.NONE; // Cannot equip twoHandedWeapon into offHand slot.
                }
            }
            else
            {
                if (s1 == ITEM_SLOT.RIGHTHAND)
                {
                    if (!WeaponInfo.CanWieldTogether(item, heroEquips[10]))
                    {
                        effect.Add(heroEquips[10]);
                    }
                }
                if (s1 == ITEM_SLOT.LEFTHAND)
                {
                    if (!WeaponInfo.CanWieldTogether(heroEquips[9], item))
                    {
                        return ITEM_SLOT.NONE;
                    }                    
                }
            }
            
            // The current occupant of the chosen slot is always added, even when null, so
            // effect.Count is at least 1 here.
            effect.Add(heroEquips[(int)s1]);

            // The open-space test asks for one fewer space than the entries collected. Example: a
            // two-hander into the right hand with both hands filled collects two entries and needs
            // 1 open space. With force set, the check and the warning are skipped entirely, which
            // is how GetDisplacedItems calls this.
            if ((ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().GetOpenSpaces() >= effect.Count - 1 || force))
            {
                return s1;
            }

            // Reaching this point means a valid slot was found, but the inventory is too full. The
            // warning is shown here, so callers don't show their own.
            PopUpUtil.ShowLocalizedWarning();
            return ITEM_SLOT.NONE;
        }

        /// <summary>
        /// Checks if inventory has space for equip.
        /// </summary>
        /// <param name="hero">
        /// A <see cref="Hero"/>
        /// </param>
        /// <param name="item">
        /// A <see cref="EquipableItem"/>
        /// </param>
        /// <returns>
        /// A <see cref="System.Boolean"/>
        /// </returns>
        public static bool HasSpaceToEquip(Hero hero, EquipableItem item)
        {
            // Reads the shared inventory's free count once and compares it against how many items
            // this equip would push out.
            int openspaces = ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().GetOpenSpaces();

            EquipableItem[] heroEquips = hero.GetEquippedItems();

            // When the item is the entry at index 9, freeing it may also free entry 10, so it
            // needs 2 spaces if entry 10 is occupied and 1 if not. Any other item needs 1.
            // Example: with entry 10 filled and 1 open space, this returns false and shows the
            // warning.
            if (heroEquips[9] == item)
            {
                if (heroEquips[10] != null && openspaces >= 2 || heroEquips[10] == null && openspaces >= 1)
                {
                    return true;
                }
            }
            else if (openspaces >= 1)
            {
                return true;
            }
            PopUpUtil.ShowLocalizedWarning();
            return false;
        }


        /// <summary>
        /// Index picks between the two slots of a paired type: 0 is the right side, 1 is the left.
        /// Single-slot types ignore index. Any index other than 0 or 1 for weapons or rings throws,
        /// as does any type not listed.
        /// </summary>
        public static ITEM_SLOT GetSlotForItemType(EQUIPABLE_ITEM_TYPE type, int index = 0)
        {
            switch (type)
            {
                case EQUIPABLE_ITEM_TYPE.HELMET:
                    return ITEM_SLOT.HEAD;
                case EQUIPABLE_ITEM_TYPE.NECKLACE:
                    return ITEM_SLOT.AMULET;
                case EQUIPABLE_ITEM_TYPE.CHEST:
                    return ITEM_SLOT.CHEST;
                case EQUIPABLE_ITEM_TYPE.GLOVES:
                    return ITEM_SLOT.HANDS;
                case EQUIPABLE_ITEM_TYPE.BELT:
                    return ITEM_SLOT.WAIST;
                case EQUIPABLE_ITEM_TYPE.BOOTS:
                    return ITEM_SLOT.FEET;
                case EQUIPABLE_ITEM_TYPE.WEAPON:
                    switch (index)
                    {
                        case 0:
                            return ITEM_SLOT.RIGHTHAND;
                        case 1:
                            return ITEM_SLOT.LEFTHAND;
                        default:
                            throw new NotImplementedException();
                    }
                case EQUIPABLE_ITEM_TYPE.OFFHAND:
                    return ITEM_SLOT.LEFTHAND;
                case EQUIPABLE_ITEM_TYPE.RING:
                    switch (index)
                    {
                        case 0:
                            return ITEM_SLOT.RIGHTRING;
                        case 1:
                            return ITEM_SLOT.LEFTRING;
                        default:
                            throw new NotImplementedException();
                    }
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reverse mapping by slot alone. The right hand always maps to WEAPON and the left hand to
        /// OFFHAND, so a weapon sitting in the left hand does not round-trip to WEAPON. Both ring
        /// slots map to RING. Unlisted slots, NONE included, throw.
        /// </summary>
        public static EQUIPABLE_ITEM_TYPE GetItemTypeForSlot(ITEM_SLOT s)
        {
            switch (s)
            {
                case ITEM_SLOT.HEAD:
                    return EQUIPABLE_ITEM_TYPE.HELMET;
                case ITEM_SLOT.AMULET:
                    return EQUIPABLE_ITEM_TYPE.NECKLACE;
                case ITEM_SLOT.CHEST:
                    return EQUIPABLE_ITEM_TYPE.CHEST;
                case ITEM_SLOT.HANDS:
                    return EQUIPABLE_ITEM_TYPE.GLOVES;
                case ITEM_SLOT.WAIST:
                    return EQUIPABLE_ITEM_TYPE.BELT;
                case ITEM_SLOT.FEET:
                    return EQUIPABLE_ITEM_TYPE.BOOTS;
                case ITEM_SLOT.RIGHTHAND:
                    return EQUIPABLE_ITEM_TYPE.WEAPON;
                case ITEM_SLOT.LEFTHAND:
                    return EQUIPABLE_ITEM_TYPE.OFFHAND;
                case ITEM_SLOT.RIGHTRING:
                    return EQUIPABLE_ITEM_TYPE.RING;
                case ITEM_SLOT.LEFTRING:
                    return EQUIPABLE_ITEM_TYPE.RING;
                default:
                    throw new NotImplementedException();
            }
        }


        /// <summary>
        /// Decides whether a type may use its second slot. Rings always may. Weapons may only for
        /// wand, axe, dagger, mace and sword. Every other type returns false, so those items never
        /// move off their first slot.
        /// </summary>
        public static bool IsDualWieldable(EquipableItem item)
        {
            switch (item.ItemEquipType())
            {
                case EQUIPABLE_ITEM_TYPE.RING:
                    return true;
                case EQUIPABLE_ITEM_TYPE.WEAPON:
                    switch (item.GetWeaponType())
                    {
                        case WEAPON_TYPE.WAND:
                        case WEAPON_TYPE.AXE:
                        case WEAPON_TYPE.DAGGER:
                        case WEAPON_TYPE.MACE:
                        case WEAPON_TYPE.SWORD:
                            return true;
                        default:
                            return false;
                    }
            }
            return false;            
        }


        /// <summary>
        /// Lists, in warrior, rogue, mage order, each class whose rule accepts the blueprint. The
        /// list is empty when none does.
        /// </summary>
        public static List<Class> GetClassesForRecipe(Village.Crafting.RecipeBlueprint blueprint)
        {
            List<Class> heroes = new List<Class>();
            if (CanWarETM(blueprint))
            {
                heroes.Add(Class.warrior);
            }
            if (CanRogueETM(blueprint))
            {
                heroes.Add(Class.rogue);
            }
            if (CanMageETM(blueprint))
            {
                heroes.Add(Class.mage);
            }
            return heroes;
        }

        /// <summary>
        /// Uses the blueprint of the item, not the item's own type fields, so these rules follow
        /// how the item was crafted. Classes other than the three listed throw.
        /// </summary>
        public static bool IsUsableByClass(Class heroClass, EquipableItem equipableItem)
        {
            Village.Crafting.RecipeBlueprint blueprint = equipableItem.ItemRecipeBlueprint();
            switch (heroClass)
            {
                case Class.warrior:
                    return CanWarETM(blueprint);
                case Class.rogue:
                    return CanRogueETM(blueprint);
                case Class.mage:
                    return CanMageETM(blueprint);
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Warriors are refused only staves, crossbows, bows, daggers and wands, plus jewelry
        /// recipes whose equip type is OFFHAND. This has no ARMOR case, so every armor recipe,
        /// offhand armor included, falls to the default and passes.
        /// </summary>
        private static bool CanWarETM(Village.Crafting.RecipeBlueprint blueprint)
        {
            switch (blueprint.type)
            {
                case Village.Crafting.RECIPE_TYPE.WEAPON:
                    switch (blueprint.weaponAttributes.weaponType)
                    {
                        case WEAPON_TYPE.STAFF:
                        case WEAPON_TYPE.CROSSBOW:
                        case WEAPON_TYPE.BOW:
                        case WEAPON_TYPE.DAGGER:
                        case WEAPON_TYPE.WAND:
                            return false;
                        default:
                            return true;
                    }
                case Village.Crafting.RECIPE_TYPE.JEWLERY:
                    switch (blueprint.equipableItemType)
                    {
                        case EQUIPABLE_ITEM_TYPE.OFFHAND:
                            return false;
                    }
                    return true;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Rogues are refused all the heavier melee weapons, staves and wands, jewelry of the MOJO
        /// kind, and armor recipes whose equip type is OFFHAND. Bows, crossbows and daggers pass
        /// through the default.
        /// </summary>
        private static bool CanRogueETM(Village.Crafting.RecipeBlueprint blueprint)
        {
            switch (blueprint.type)
            {
                case Village.Crafting.RECIPE_TYPE.WEAPON:
                    switch (blueprint.weaponAttributes.weaponType)
                    {
                        case WEAPON_TYPE.SWORD:
                        case WEAPON_TYPE.AXE:
                        case WEAPON_TYPE.MACE:
                        case WEAPON_TYPE.STAFF:
                        case WEAPON_TYPE.GREATSWORD:
                        case WEAPON_TYPE.GREATMACE:
                        case WEAPON_TYPE.GREATAXE:
                        case WEAPON_TYPE.WAND:
                            return false;
                        default:
                            return true;
                    }
                case Village.Crafting.RECIPE_TYPE.JEWLERY:
                    switch (blueprint.jewelryAttributes.jewelryType)
                    {
                        case JEWLERY_TYPE.MOJO:
                            return false;
                    }
                    return true;
                case Village.Crafting.RECIPE_TYPE.ARMOR:
                    switch (blueprint.equipableItemType)
                    {
                        case EQUIPABLE_ITEM_TYPE.OFFHAND:
                            return false;
                    }
                    return true;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Mages are refused every weapon type listed here, which leaves staves, wands and any
        /// unlisted type. They are also refused QUIVER jewelry and armor recipes whose equip type
        /// is OFFHAND. Recipe types other than weapon, jewelry and armor always pass.
        /// </summary>
        private static bool CanMageETM(Village.Crafting.RecipeBlueprint blueprint)
        {
            switch (blueprint.type)
            {
                case Village.Crafting.RECIPE_TYPE.WEAPON:
                    switch (blueprint.weaponAttributes.weaponType)
                    {
                        case WEAPON_TYPE.AXE:
                        case WEAPON_TYPE.MACE:
                        case WEAPON_TYPE.SWORD:
                        case WEAPON_TYPE.BOW:
                        case WEAPON_TYPE.DAGGER:
                        case WEAPON_TYPE.CROSSBOW:
                        case WEAPON_TYPE.GREATAXE:
                        case WEAPON_TYPE.GREATMACE:
                        case WEAPON_TYPE.GREATSWORD:
                            return false;
                        default:
                            return true;
                    }
                case Village.Crafting.RECIPE_TYPE.JEWLERY:
                    switch (blueprint.jewelryAttributes.jewelryType)
                    {
                        case JEWLERY_TYPE.QUIVER:
                            return false;
                    }
                    return true;
                case Village.Crafting.RECIPE_TYPE.ARMOR:
                    switch (blueprint.equipableItemType)
                    {
                        case EQUIPABLE_ITEM_TYPE.OFFHAND:
                            return false;
                    }
                    return true;
                default:
                    return true;            
            }
            
        }

    }
}
