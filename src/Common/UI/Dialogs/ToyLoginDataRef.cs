/*
 * Holds one ToyLoginData on a Unity object through IData: SetData stores the reference and GetData
 * returns it, which is null until it is first set.
 */
namespace Common.UI.Dialogs
{
    using Common.UI.Manager;
    using UnityEngine;

    public class ToyLoginDataRef : MonoBehaviour, IData<ToyLoginData>
    {
        public ToyLoginData data;

        public void SetData(ToyLoginData d)
        {
            data = d;
        }

        public ToyLoginData GetData()
        {
            return data;
        }
    }
}
