/*
 * Hero enums: gender, the three core attributes, equipment slots, hero kinds and the two ways a
 * revive can be paid.
 */
using System;
using Common.Item;
using Common.ObjectManager;
using Common.EventManagement;
using Common.Social;
using Common.Stats;


namespace Common.Hero
{
    /// <summary>
    /// Gender of Hero
    /// </summary>
    public enum Gender
    {
        MALE,
        FEMALE
    }

    /// <summary>
    /// Attributes for a hero.
    /// </summary>
    public enum Attribute
    {
        STRENGTH,
        INTELLECT,
        DEXTERITY
    }

    public enum ITEM_SLOT
    {
        /// <summary>
        /// NONE sits at -1, outside the slot range; HEAD to CHEST run from 0 to 11, twelve slots in
        /// all.
        /// </summary>
        NONE = -1,
        HEAD,
        AMULET,
        SHOULDER,
        HANDS,
        WAIST,
        LEFTRING,
        RIGHTRING,
        LEGS,
        FEET,
        RIGHTHAND,
        LEFTHAND,
        CHEST
    }

    public enum HeroType

    {
        NORMAL,
        VIKING,
        VAMPIRE,
        WEREWOLF
    }

	public enum ReviveCostType
	{
		SOULS,
		SCROLL
	}
}
