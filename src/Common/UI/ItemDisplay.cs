/*
 * Shows one item as a 3D object under itemCenter. Each SetItem destroys the previous object and
 * builds a new one through ItemUtil. It then copies itemCenter's layer to the new object's
 * hierarchy, parents it and scales it by 354.
 */
using Common.Item;
using Common.Util;
using UnityEngine;

namespace Common.UI
{
    public class ItemDisplay : MonoBehaviour
    {
        public GameObject itemCenter;

        public GameObject itemGO;

        private Item.Item item;

        public void SetItem(Item.Item item)
        {
            this.item = item;
            UpdateItem();
        }

        private void UpdateItem()
        {
            if (itemGO != null)
            {
                Destroy(itemGO);
            }

            itemGO = ItemUtil.CreateItemObject(item);

            if(itemGO != null)
            {
                itemGO.GetComponent<ItemRoot>().SetItem( item );
                MeshUtil.SetLayerRecursively(itemGO.transform, itemCenter.layer);
                itemGO.transform.parent = itemCenter.transform;
                itemGO.transform.localScale = Vector3.one * 354f;
                // Assigning transform.parent keeps the world placement, so local x and y are
                // zeroed afterwards while z is kept.
                itemGO.transform.localPosition = new Vector3(0, 0, itemGO.transform.localPosition.z);
            }
        }
    }
}
