/*
 * Describes the equipment grid layout. SlotOrder gives the slot for each grid index,
 * GetGridPosition turns an index into a column and row, and GetPrefabType picks the kind of cell
 * built there. EquipmentViewModel walks all three together by index, so they must stay in
 * agreement. The label helpers turn a slot into text keys.
 */
using System.Collections.Generic;

using Common.Hero;
using Common.Item;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public static class EquipmentUITools
    {
        public enum PREFAB_TYPE
        {
            FLAG,
            RECEIVER,
            CENTERED_RECEIVER,
            PLACEHOLDER
        }

        /// <summary>
        /// Read in rows of three. The NONE entries at indices 0 and 2 sit where GetPrefabType
        /// returns FLAG, and the middle column holds HEAD, CHEST, WAIST and FEET.
        /// </summary>
        public static List<ITEM_SLOT> SlotOrder = new List<ITEM_SLOT>() {
                ITEM_SLOT.NONE,
                ITEM_SLOT.HEAD,
                ITEM_SLOT.NONE,
                ITEM_SLOT.HANDS,
				ITEM_SLOT.CHEST,
                ITEM_SLOT.AMULET,
				ITEM_SLOT.RIGHTRING,
                ITEM_SLOT.WAIST,
				ITEM_SLOT.LEFTRING,
                ITEM_SLOT.RIGHTHAND,
				ITEM_SLOT.FEET,
                ITEM_SLOT.LEFTHAND,
            };
        /// <summary>
        /// Lays indices out in blocks of 15, each block being three columns by five rows and
        /// shifted three columns right of the one before. Example: i = 7 gives a = 0, b = 1, c = 2,
        /// so (1, 2); i = 16 gives (4, 0).
        /// </summary>
        public static Vector2 GetGridPosition(int i)
        {
            int a = i / 15;
            int b = i % 3;
            int c = (i % 15) / 3;

            Vector2 pos = new Vector2((a * 3 + b), c);

            return pos;
        }

        /// <summary>
        /// Indices 0 and 2 are flags and indices past 11 are placeholders. Otherwise index % 3 ==
        /// 1, the middle column, gets a centered receiver: index 4 gives CENTERED_RECEIVER and
        /// index 5 gives RECEIVER.
        /// </summary>
        public static EquipmentUITools.PREFAB_TYPE GetPrefabType(int index)
        {
            switch (index)
            {
                case 0:
                case 2:
                    return PREFAB_TYPE.FLAG;
                default:
                    if (index > 11)
                        return PREFAB_TYPE.PLACEHOLDER;

                    if (index % 3 == 1)
                        return PREFAB_TYPE.CENTERED_RECEIVER;
                    else
                        return PREFAB_TYPE.RECEIVER;
            }
        }
        /// <summary>
        /// Both rings share one key, and any slot without a case, such as NONE, gets an empty
        /// string.
        /// </summary>
        public static string GetSlotLabel(ITEM_SLOT slot)
        {
            switch (slot)
            {
                default:
                    return string.Empty;
                case ITEM_SLOT.HEAD: return "itemSlotHead";
                case ITEM_SLOT.AMULET: return "itemSlotAMULET";
                case ITEM_SLOT.HANDS: return "itemSlotHands";
                case ITEM_SLOT.CHEST: return "itemSlotChest";
                case ITEM_SLOT.LEFTRING:
                case ITEM_SLOT.RIGHTRING:
                    return "itemSlotRing";
                case ITEM_SLOT.WAIST: return "itemSlotWaist";
                case ITEM_SLOT.LEFTHAND: return "itemSlotLefthand";
                case ITEM_SLOT.RIGHTHAND: return "itemSlotRighthand";
                case ITEM_SLOT.FEET: return "itemSlotFeet";
            }
        }

        public static string GetLocalizedSlotType(ITEM_SLOT slot)
        {
            // Resolves the slot's equipable item type through HeroEquipper before looking up the
            // text with LocaUtil.
            EQUIPABLE_ITEM_TYPE type = HeroEquipper.GetItemTypeForSlot(slot);
            return LocaUtil.GetText(string.Format("emptySlot", type.ToString().ToLower()));
        }
    }
}
