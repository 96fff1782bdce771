/*
 * Event-type enums that tag what happened to buildings, damage, dialogs, friends, login, messages,
 * pickups, the shop, skills, slots, touch swipes, upgrade trees, UI meters and draggable UI
 * elements. Several of them hold a single member, so that event type has only one case.
 */
using Common.EventManagement;

namespace Common.EventManagement
{
    public enum AttachmentEventType
    {
        Processed
    }

    /// <summary>
    /// Members take values from 0 in declaration order, so appending a member keeps earlier numbers
    /// while inserting one shifts every later member's number.
    /// </summary>
    public enum BUILDING_EVENT
    {
        UPGRADE_SUCCEEDED,
        UPGRADE_FAILED
    }

    public enum DamageEventType
    {
        RECEIVED,
        DEALT
    }

    //Dialog
    public enum DialogEventType
    {
        Activated,
        Deactivated,
        Spawned,
        Destroyed,
        FullSize,
        SmallSize
    }

    public enum FriendEventType
    {
        Add,
        Remove,
        Update,
        FriendRequestSent,
        MaxFriendsReached
    }

    public enum LOGIN_EVENT_TYPE
    {
        LOGIN_DONE
    }

    //Message
    public enum MessageEventType
    {
        New,
        Updated,
        Processed,
        Deleted,
        MarkedRead
    }

    public enum PickupEventType
    {
        Item,
        UniqueItem,
    }

    public enum SHOP_EVENT_TYPE
    {
        UPDATE
    }

    public enum SKILL_EVENT_TYPE
    {
        UNLOCKED,
        UNLOCK_FAILED,
        UPGRADE
    }

    public enum SlotEventType
    {
        Add
    }
    public enum TouchJoystickEventType
    {
        ShortSwipe,
    }

    public enum TreeEventType
    {
        UpgradeSucceeded,
        UpgradeFailed,
        SpecialTraitAvailable,
        SpecialTraitUnlockSucceeded,
        SpecialTraitUnlockFailed
    }

    public enum UIMeterEventType
    {
        ShopRequested,
    }


    /// <summary>
    /// Kinds of UI element; DEFAULT is value 0, so a field of this type that is never set reads as
    /// DEFAULT.
    /// </summary>
    public enum UI_ELEMENT_TYPE
    {
        DEFAULT,
        ITEM,
        ITEM_RECEIVER,
        SKILL,
        SKILL_RECEIVER,
        RECIPE,
        BONUS_TRAIT,
        HERO_TRAIT,
        HERO_KEEP,
        TRAINING_PARTNER,
        ORB,
        ITEM_EQUIPABLE
    }
}
