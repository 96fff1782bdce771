/*
 * Defines three tracking enums: the dungeon run outcomes (enter, give up, continue, clear), the
 * reasons items are used, and the places gold is earned.
 */
using Common.Dungeon;
using Blueprint.Factory;

namespace Common.Tracking
{
    public enum DungeonClearType
    {
        Enter,
        GiveUp,
        Continue,
        Clear
    }

    public enum ItemUseReason
    {
        Dungeon,
        ActiveskillUpgrade,
        PassiveskillUpgrade,
        UltimateskillUpgrade,
        CraftAtWeaponsmith,
        CraftAtArmorsmith,
        CraftAtJewelry,
        UpgradeItemAtAlchemy,
        CubeVault,
        SoldItem
    }

    public enum EarnGoldPlace
    {
        OfferEvent, 
        Dungeon,
        SoldItem
    }
}
