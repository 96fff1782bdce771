/*
 * Stores a Building behind an explicit IData<Building> implementation, so it can only be set and
 * read through a reference of that interface type.
 */
using UnityEngine;
using Common.Util;
using Common.UI.Manager;

using Village.Buildings;


using Village.Util;
using Common.ObjectManager;
using Village.UI;


namespace Village.UI
{
    public class BuildingRef : MonoBehaviour, IData<Building>
    {
        private Building data;
        
        void IData<Building>.SetData(Building data)
        {
            this.data = data;
        }
        
        Building IData<Building>.GetData()
        {
            return data;
        }
    } 
}
