/*
 * Each time this object is enabled, it tells the family tree view model to show path traitPath.
 */
using UnityEngine;
using Village.Familytree;
using Common.EventManagement;
using Common.Util;

namespace Village.UI {
    public class TraitPathReference : MonoBehaviour{
        public int traitPath;
        public FamilyTreeViewModel vm;

        void OnEnable() {
            vm.SetPath(traitPath);
        }
    }
}
