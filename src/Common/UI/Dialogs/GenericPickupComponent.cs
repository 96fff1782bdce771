/*
 * Holds the GenericPickupData given to a pickup object through IData and returns it unchanged from
 * GetData.
 */
using Common.UI.Manager;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class GenericPickupComponent : MonoBehaviour, IData<GenericPickupData>
    {
        private GenericPickupData data;

        public void SetData(GenericPickupData data)
        {
            this.data = data;
        }

        public GenericPickupData GetData()
        {
            return data;
        }
    }
}
