using System.Collections.Generic;
using UnityEngine;

using Common.Item;
using Common.UI.Manager;

namespace Village.UI
{
    /// <summary>
    /// The two inventories of the stash screen: the village storage and the backpack
    /// (UIExtension.GetAllInventories), unless an opener hands others. The members are explicit,
    /// so callers go through IData&lt;List&lt;Inventory&gt;&gt;.
    /// </summary>
    public class StashData : MonoBehaviour, IData<List<Inventory>>
    {
        private List<Inventory> data;

        void IData<List<Inventory>>.SetData(List<Inventory> data)
        {
            this.data = data;
        }

        List<Inventory> IData<List<Inventory>>.GetData()
        {
            return data ?? (data = UIExtension.GetAllInventories());
        }
    }
}
