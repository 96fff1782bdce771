/*
 * Feeds a scroll view with special trait cards. Set stores the traits and tree and sizes the view
 * to the trait count. ConfigureGameObject then binds each row GameObject's SpecialTraitReference
 * to the trait at its index.
 */
using System.Collections.Generic;
using Village.Familytree;
using Common.UI.Elements;
using Common.EventManagement;
using UnityEngine;

public class SpecialTraitsScrollView : WrapperScrollView {

    private FamilyTree tree;
    private List<SpecialTrait> specialTraits = new List<SpecialTrait>();
    private Dictionary<GameObject, SpecialTraitReference> cachedReferences = new Dictionary<GameObject, SpecialTraitReference>();

    public void Set(List<SpecialTrait> specialTraits, FamilyTree tree) {
        this.tree = tree;
        this.specialTraits = specialTraits;
        SetupSize(specialTraits.Count);
    }

    protected override void ProcessSelectedUIElement(SelectedUIEvent e) {

    }

    protected override void ConfigureGameObject(GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements) {
        // An index past the end of the list passes a null trait, which SetData ignores.
        if (specialTraits.Count > index) {
            GetCachedSpecialTraitReference(go).SetData(specialTraits[index], tree);
        } else {
            GetCachedSpecialTraitReference(go).SetData(null, tree);
        }
    }

    SpecialTraitReference GetCachedSpecialTraitReference(GameObject go) {
        SpecialTraitReference old;
        // The lookup is cached per row GameObject because the same rows are configured again. The
        // first SpecialTraitReference among the children, inactive ones included, is used.
        if (!cachedReferences.TryGetValue(go, out old)) {
            old = go.GetComponentsInChildren<SpecialTraitReference>(true)[0];
            cachedReferences[go] = old;
        }
        return old;
    }


}
