/*
 * Replaces the model under itemRoot while keeping its placement. SetItem removes every child and
 * remembers the rotation, position and scale of the last one removed. It gives these to the mesh
 * the new item creates, falling back to zero, zero and one when no child existed.
 */
using Common.Item;
using UnityEngine;

namespace Common.UI
{
    public class ItemRoot : MonoBehaviour
    {
        public GameObject itemRoot;

        /// <summary>
        /// Sets item, removing old ones if there are any.
        /// </summary>
        /// <param name="item"></param>
        public void SetItem(Item.Item item)
        {
            // Destroy existing item
            Vector3 angle = Vector3.zero;
            Vector3 pos = Vector3.zero;
            Vector3 scale = Vector3.one;
            while (itemRoot.transform.childCount > 0)
            {
                GameObject last = itemRoot.transform.GetChild(0).gameObject;
                angle = last.transform.localEulerAngles;
                pos = last.transform.localPosition;
                scale = last.transform.localScale;
                // Detached before Destroy because Unity destroys objects only at the end of the
                // frame; otherwise childCount never drops and the loop never ends.
                last.transform.parent = null;
                Destroy(last);
            }

            GameObject newTemplate = item.CreateMesh();
            if (newTemplate != null)
            {
                newTemplate.transform.parent = itemRoot.transform;
                newTemplate.transform.localPosition = pos;
                newTemplate.transform.localEulerAngles = angle;
                newTemplate.transform.localScale = scale;
            }
        }
    }
}
