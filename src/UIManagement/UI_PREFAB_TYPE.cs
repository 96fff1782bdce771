/*
 * Kinds of UI prefab, numbered 0 to 6 in declaration order, so inserting a member renumbers those
 * after it.
 */
using UnityEngine;

namespace UIManagement
{
    public enum UI_PREFAB_TYPE
    {
        BIG_ITEM_RADIO_BUTTON,
        ANIMATED_QUANTITY_METER,
        ANIMATED_QUANTITY_METER_DOUBLE,
        DAMAGE_DISPLAY,
        DAMAGE_DISPLAY_LABEL,
        ANIMATED_QUANTITY_METER_DUNGEON_KEYS,
        ACHIEVEMENT_ANIMATION
    }
}
