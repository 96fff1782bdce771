/*
 * Holds a BundlePickupData on a component so the bundle pickup dialog can read it back through the
 * IData interface.
 */
namespace Common.UI.Dialogs
{
    using Common.UI.Manager;
    using UnityEngine;

    public class BundlePickupDataRef : MonoBehaviour, IData<BundlePickupData>
    {
        public BundlePickupData data;
        public void SetData(BundlePickupData d)
        {
            data = d;
        }
        public BundlePickupData GetData()
        {
            return data;
        }
    }
}
