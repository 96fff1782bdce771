using UnityEngine;

using Common.UI.Manager;

namespace Village.Crafting
{
    /// <summary>
    /// Holds the RECIPE_TYPE a crafting dialog was opened for. The members are explicit, so
    /// callers go through IData&lt;System.Enum&gt;.
    /// </summary>
    public class RecipeTypeData : MonoBehaviour, IData<System.Enum>
    {
        private System.Enum data;

        void IData<System.Enum>.SetData(System.Enum data)
        {
            this.data = data;
        }

        System.Enum IData<System.Enum>.GetData()
        {
            return data;
        }
    }
}
