/*
 * Tags an equipment grid cell with its slot and its SlotOrder index, both set by
 * EquipmentViewModel.Start.
 */
using Common;
using Common.Hero;
using Common.Item;
using Common.UI;
using Common.UI.Dialogs;
using Common.Util;
using UnityEngine;


namespace Common.UI.Dialogs
{
    public class ItemReceiver : MonoBehaviour
    {
        public ITEM_SLOT slot;
        public int index;
    }
}
